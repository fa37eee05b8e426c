/*
 * Pairs two float bounds, min and max, as public fields; nothing here keeps min at or below max.
 */
using UnityEngine;

public struct RangeFloat
{
    public float min;
    public float max;
}
