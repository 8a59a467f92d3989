using UnityEngine;

/**
 * A SurfaceComponent that indicates the player has found a plot with a mine.
 * Is currently identical to a normal flag.
 */
public class MineFlag : Flag
{
}
