/*
 * Holds the six float components of a 2D affine transform, a 2×2 linear part plus an X/Y offset.
 * They are set once in the constructor and tagged through the base class as
 * ValueKind2.AffineTransform. The getters only return the stored values.
 */
using System;

internal sealed class AffineComponents : ResourceHolder
{
    private readonly float m11;

    private readonly float m12;

    private readonly float m21;

    private readonly float m22;

    private readonly float offsetX;

    private readonly float offsetY;

    public AffineComponents(float m11, float m12, float m21, float m22, float offsetX, float offsetY)
        : base(ValueKind2.AffineTransform)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public float GetOffsetX()
    {
        return this.offsetX;
    }

    public float GetM22()
    {
        return this.m22;
    }

    public float GetM21()
    {
        return this.m21;
    }

    public float GetM12()
    {
        return this.m12;
    }

    public float GetM11()
    {
        return this.m11;
    }

    public override string ToString()
    {
        // The six values fill format slots 0 to 5 in the order M11, M12, M21, M22, offsetX,
        // offsetY. They are formatted with the CssMeasure.dayp provider, not the current culture.
        return string.Format((IFormatProvider)CssMeasure.dayp, StringTable.GetString(1523001128), new object[6] { GetM11(), GetM12(), GetM21(), GetM22(), GetOffsetX(), GetOffsetY() });
    }
}
