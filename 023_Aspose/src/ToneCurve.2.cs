/*
 * Reads a curve tag and maps values in the range 0 to 1 through it. ReadHeader must run first. It
 * reads the signature into dre and rejects any signature other than ColorSpaceSignature.Curve,
 * then reads drf, then reads a count and that many entries into gas. With no entries the curve
 * passes values through, with one entry it applies a power, and with more it interpolates linearly
 * between evenly spaced entries.
 */
using System;
using System.Data;

internal sealed class ToneCurve : CurveTagData
{
    public ToneCurve()
    {
    }

    public override void ReadHeader(ByteReader reader)
    {
        dre = (ColorSpaceSignature)(int)reader.kmq();
        ValidateHeader();
        drf = reader.kmq();
        uint count = reader.kmq();
        // Counts above int.MaxValue are rejected so the cast to int cannot give a negative length.
        if (count > int.MaxValue)
        {
            throw new DataException();
        }
        gas = reader.v((int)count);
    }

    /// <summary>
    /// With gas = {0, 0.5, 1} and value 0.25, lastIndex is 2, index is 0 and fraction is 0.5, so
    /// the result is 0.25. A value of 1 reaches the last index and returns that entry directly.
    /// </summary>
    public override float ApplyCurve(float value)
    {
        value = ColorMath2.Clamp01(value);
        int count = gas.Length;
        if (count == 0)
        {
            return value;
        }
        if (count == 1)
        {
            // The exponent is the entry times 255.99609375, so an entry of 1/255.99609375 leaves
            // values unchanged.
            return (float)Math.Pow(value, gas[0] * 255.99609375);
        }
        float[] array = gas;
        int lastIndex = count - 1;
        int index = (int)(value * lastIndex);
        if (index != lastIndex)
        {
            float fraction = value * lastIndex - index;
            float start = array[index];
            float result = start + (array[index + 1] - start) * fraction;
            if (result > 1f)
            {
                result = 1f;
            }
            return result;
        }
        return array[index];
    }

    public override bool IsIdentityCurve()
    {
        if (this.d().Length == 0)
        {
            return true;
        }
        if (this.d().Length == 1)
        {
            return ColorMath2.IsOne(gas[0] * 255.9961f);
        }
        // Each entry must lie within 1e-7 of i / lastIndex, the straight line on which
        // interpolation returns its input unchanged.
        float lastIndex = gas.Length - 1;
        for (int i = 0; i < gas.Length; i++)
        {
            if (Math.Abs(gas[i] - i / lastIndex) > 1e-07f)
            {
                return false;
            }
        }
        return true;
    }

    protected override void ValidateHeader()
    {
        if (dre != ColorSpaceSignature.Curve)
        {
            throw new DataException();
        }
    }
}
