/*
 * Adds no members, so it fades and removes itself exactly as HilightEffect does.
 */
using UnityEngine;

public class ClickHilightEffect : HilightEffect
{
}
