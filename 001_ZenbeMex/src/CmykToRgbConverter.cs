/*
 * Turns four CMYK components into an RGBA vector with alpha 1. A quick estimate sets each channel
 * to 1 − min(1, colour + black); only a pure white estimate is returned as is, and every other
 * input is converted by kux.clfg from the raw values.
 */
using System;
using System.Numerics;

internal sealed class CmykToRgbConverter : ArrayMapper
{
    private static readonly Vector4 White = new Vector4(1f, 1f, 1f, 1f);

    internal CmykToRgbConverter(int count, NodeGroup group) : base(CodecKind2.dxew, count, group)
    {
    }

    internal override Vector4 ToVector(ArraySlice<float> values)
    {
        float num = 1f - Math.Min(1f, values[0] + values[3]);
        float num2 = 1f - Math.Min(1f, values[1] + values[3]);
        float num3 = 1f - Math.Min(1f, values[2] + values[3]);
        Vector4 result = new Vector4(num, num2, num3, 1f);
        // Example: C 0.2 with K 0.1 gives red 0.7, which is not white, so clfg produces the
        // result.
        if (result != White)
        {
            result = kux.clfg((ReadOnlyBuffer<float>)values);
        }
        return result;
    }
}
