/*
 * Adjusts packed pixels in place by tint, shift and gamma, whose values are read from a
 * GammaPaletteSource found among the color items. The constructor must find that source, or it
 * disposes itself and throws. TransformPixels unpacks each pixel into four bytes and runs the
 * first three through tint, then shift, then gamma, leaving the fourth unchanged. The setters
 * check ranges before storing.
 */
using System;
using ZenviNor;

internal sealed class GammaColorPalette : ColorBalanceBase
{
    internal GammaColorPalette(ImageSource source, ColorItem[] colorItems) : base(source, null, colorItems)
    {

        bkyn(colorItems);
        FindPaletteSource(colorItems);
    }

    public float GetTint()
    {
        var tint = bcnm.cdvz();

        return tint;
    }

    public void SetTint(float value)
    {
        if (value < -20.0f || value > 20.0f)
        {
            // Tint must lie in [-20, 20]; out-of-range values throw before anything is stored.
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933794993));
        }

        bcnm.cdwa(value);
    }

    public float GetShift()
    {
        var shift = bcnm.cdwb();

        return shift;
    }

    public void SetShift(float value)
    {
        if (value < -0.5f || value > 0.5f)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933795064));
        }

        bcnm.cdwc(value);
    }

    public float GetGamma()
    {
        float gamma = bcnm.cdwd();

        return gamma;
    }

    public void SetGamma(float value)
    {
        if (value < 0.01f || value > 9.99f)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933794871));
        }

        bcnm.cdwe(value);
    }

    internal override ProcessResult<int[],Rectangle> TransformPixels(Rectangle clippingRect, int[] pixels, Point target, Point source)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            byte[] bytes = new byte[4];
            CmykConverter.chft(pixels[i], out bytes[0], out bytes[1], out bytes[2], out bytes[3]);


            double a = GetTintBase();

            // The divisor is recomputed for every pixel from the current tint. For tint 0 it is e
            // / 1.2^-1 ≈ 3.26; for tint 1 it is e / 1.2^0 ≈ 2.72.
            this.bcnn = System.Math.E / System.Math.Pow(a, this.GetTint() - 1);

            // Only bytes 0 to 2 are changed; byte 3 is written back as unpacked.
            for (var j = 0; j < 3; j++)
            {
                var colorBytes = this.ApplyTint(bytes[j]);
                colorBytes = this.ApplyShift(colorBytes);
                bytes[j] = this.ApplyGamma(colorBytes);
            }

            pixels[i] = CmykConverter.chga(bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        return new ProcessResult<int[],Rectangle>(pixels,clippingRect);
    }

    byte ApplyGamma(byte color)
    {
        // For example, color 64 with gamma 2 gives 255 * sqrt(0.251) + 0.5 ≈ 128.
        int cal = (int)(255.0d * System.Math.Pow(color / 255.0d, 1.0d / GetGamma()) + 0.5d);

        byte byteVal = (byte)System.Math.Min(255, cal);

        return byteVal;
    }

    double GetTintBase()
    {
        if (this.GetTint() >= 0)
        {
            return 1.2;
        }
        else
        {
            return 1.162;
        }
    }

    byte ApplyShift(byte color)
    {
        var diff = System.Math.Abs(GetShift());

        // A negative shift mirrors into 0.5 - |shift|, so a shift of -0.5 or 0 gives diff 0 and
        // leaves the color untouched.
        if (this.GetShift() < 0)
        {
            diff = 0.5f - diff;
        }

        if (diff < 0.00001)
        {
            return color;
        }

        double newColor = System.Math.Sqrt(diff) + 0.029;

        newColor = newColor * 255;

        if (GetShift() < 0)
        {
            newColor = newColor + color - 255;
        }
        double colorData = 0.00166388 - 0.000629144 * System.Math.Log(diff);
        newColor = newColor + color * color * colorData;
        var result = System.Convert.ToByte(System.Math.Max(0d, System.Math.Min(255d, newColor)));
        return result;
    }

    byte ApplyTint(byte color)
    {
        if (bcnn == 0)
        {
            return color;
        }
        // With tint 0 the added term is zero. With tint 1, color 100 becomes 100 + 100 / 2.72 ≈
        // 137 after clamping to [0, 255].
        double result = System.Math.Max(0d, System.Math.Min(255d, color + color / bcnn * GetTint()));
        return System.Convert.ToByte(result);
    }

    void FindPaletteSource(ColorItem[] colorItems)
    {
        // The loop does not break, so the last matching item in the array wins.
        foreach (ColorItem image in colorItems)
        {
            if (image is GammaPaletteSource s)
            {
                bcnm = s;
            }
        }

        if (bcnm == null)
        {
            // The partly built instance is disposed because the caller never receives it once the
            // constructor throws.
            Dispose();

            throw new ColorModeException(StringTable.GetString(-933794941));
        }
    }
}
