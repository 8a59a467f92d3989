using UnityEngine;

/**
 * A lure placed on a plot with a mine.
 * Is currently identical to a normal lure.
 */
public class MineLure : Lure
{
}
