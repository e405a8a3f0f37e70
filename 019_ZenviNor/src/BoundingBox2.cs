/*
 * An immutable box given by Min and Max corners. It exposes the extent along each axis, the
 * midpoint, and a radius derived from the largest extent.
 */
using System;

[Serializable]
public struct BoundingBox2
{
    public readonly Vector33 Min;
    public readonly Vector33 Max;

    public BoundingBox2(Vector33 min, Vector33 max)
    {
        Min = min;
        Max = max;
    }

    public float GetDeltaX() => Max.cakg - Min.cakg;

    public float GetDeltaY() => Max.cakh - Min.cakh;

    public float GetDeltaZ() => Max.caki - Min.caki;

    public Vector33 GetCenter() => new Vector33((Min.cakg + Max.cakg) / 2f, (Min.cakh + Max.cakh) / 2f, (Min.caki + Max.caki) / 2f);

    /// <summary>
    /// The radius is half the largest extent, not half the diagonal: a box measuring 4 by 2 by 1
    /// gives 2.
    /// </summary>
    public float GetRadius() => (float)(((double)Math.Max(Math.Max(GetDeltaX(), GetDeltaY()), GetDeltaZ())) * 0.5);
}
