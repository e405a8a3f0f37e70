/*
 * Holds a float array by reference and reports the kind byte 87, the code of 'W'.
 */
using System;

internal sealed class FloatArrayRecord2 : StyledElement
{
    private float[] values;

    internal float[] GetValues()
    {
        return this.values;
    }

    internal void SetValues(float[] a)
    {
        this.values = a;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('W');
    }
}
