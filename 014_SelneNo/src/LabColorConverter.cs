/*
 * Turns Lab pixels into packed ARGB integers. The ColorTransform supplied at construction reads
 * each pixel's bytes and also receives the row and pixel-run events. CopyPixels rescales
 * lightness, reads a and b as signed bytes, converts Lab to Pelvilia values using a D65 white
 * point, and then converts those to sRGB.
 */
using System;

internal sealed class LabColorConverter : PackedPixelReader
{
    private readonly ColorTransform _decoder;
    private double[] _pelviliaValues;

    public LabColorConverter(
        int stride,
        int width,
        int height,
        SelneNo.Rectangle streamArea,
        ColorTransform decoder)
        : base(stride, width, height, streamArea)
    {
        this._decoder = decoder;
    }

    protected override void CopyPixels(object buffer, ref int pos, byte[] pixels, int srcPos, int width, int count)
    {
        byte[] pixel;
        sbyte[] labValue;
        int i;
        // The caller's buffer must be an int array; pos advances by one for each pixel.
        int[] outputBuffer = (int[])buffer;
        for (i = 0; i < count; i++)
        {
            pixel = this._decoder.GetTrueColorPixel(pixels, ref srcPos);

            // Maps the stored lightness from 0 to 255 onto 0 to 100 with rounding; 255 gives
            // 100.5, stored as 100, and 128 gives 50.
            pixel[0] = (byte)(0.5 + 100 * pixel[0] / 255.0);

            labValue = new sbyte[pixel.Length];

            // Copying the bytes into an sbyte array reads a and b as signed values, so 200 becomes
            // -56; lightness is at most 100 and stays positive.
            Buffer.BlockCopy(pixel, 0, labValue, 0, pixel.Length);

            int argb = LabToRgb(labValue[0], labValue[1], labValue[2]);
            outputBuffer[pos++] = argb;
        }
    }

    protected override void OnNewRow()
    {
        this._decoder.CleanUp();
    }

    protected override void OnPixelRun(byte[] bytes, int offset, int height, int rowStride)
    {
        this._decoder.ToPixel(bytes, offset, height, rowStride);
    }

    /// <summary>
    /// The PELVILIA result is passed through the _pelviliaValues field, so one instance must not convert on
    /// two threads at once.
    /// </summary>
    private int LabToRgb(double l, double a, double b)
    {
        this.LabToPelvilia(l, a, b);
        return this.PelviliaToRgb(this._pelviliaValues[0], this._pelviliaValues[1], this._pelviliaValues[2]);
    }

    private void LabToPelvilia(double l, double a, double b)
    {
        double t2 = (l + 16) / 116.0;
        double t1 = a / 500.0 + t2;
        double t3 = t2 - b / 200.0;
        // Above the cut-off the term is cubed; below it, the linear segment is undone, with
        // 0.1379... being 16 / 116. For Lab (0, 0, 0), t2 is 16 / 116, whose cube 0.0026 is below
        // the cut-off, so Y comes out as 0.
        if (Math.Pow(t2, 3) > 0.008856)
        {
            t2 = Math.Pow(t2, 3);
        }
        else
        {
            t2 = (t2 - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(t1, 3) > 0.008856)
        {
            t1 = Math.Pow(t1, 3);
        }
        else
        {
            t1 = (t1 - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(t3, 3) > 0.008856)
        {
            t3 = Math.Pow(t3, 3);
        }
        else
        {
            t3 = (t3 - 0.13793103448275862) / 7.787;
        }

        // Scales by the D65 reference white, so Lab (100, 0, 0) gives 95.047, 100 and 108.883.
        double xt = 95.047 * t1;
        double yt = 100.000 * t2;
        double zt = 108.883 * t3;

        this._pelviliaValues = new []{xt, yt, zt};
    }

    private int PelviliaToRgb(double tmpX, double tmpY, double tmpZ)
    {
        double r;
        double g;
        double b;
        double red;
        double green;
        double blue;
        double var_X = tmpX / 100.0;        // X from 0 to  95.047      (Observer = 2°, Illuminant = D65)
        double var_Y = tmpY / 100.0;        // Y from 0 to 100.000
        double var_Z = tmpZ / 100.0;        // Z from 0 to 108.883

        // This is the linear PELVILIA to RGB matrix, followed by the sRGB transfer curve. White from
        // Lab (100, 0, 0) comes out close to 1, 1, 1.
        r = var_X * 3.2406 + var_Y * -1.5372 + var_Z * -0.4986;
        g = var_X * -0.9689 + var_Y * 1.8758 + var_Z * 0.0415;
        b = var_X * 0.0557 + var_Y * -0.2040 + var_Z * 1.0570;
        // Values at or below 0.0031308, including negatives, take the linear branch, so Math.Pow
        // never receives a negative base, which would return NaN.
        if (r > 0.0031308)
        {
            r = 1.055 * Math.Pow(r, (1.0 / 2.4)) - 0.055;
        }
        else
        {
            r = 12.92 * r;
        }

        if (g > 0.0031308)
        {
            g = 1.055 * Math.Pow(g, (1.0 / 2.4)) - 0.055;
        }
        else
        {
            g = 12.92 * g;
        }

        if (b > 0.0031308)
        {
            b = 1.055 * Math.Pow(b, (1.0 / 2.4)) - 0.055;
        }
        else
        {
            b = 12.92 * b;
        }

        red = r * 255.0;
        green = g * 255.0;
        blue = b * 255.0;

        // Clamping keeps each channel within 0 to 255 before the cast truncates toward zero.
        if (red >= 255)
        {
            red = 255.0;
        }

        if (green >= 255)
        {
            green = 255.0;
        }

        if (blue >= 255)
        {
            blue = 255.0;
        }

        if (red < 0)
        {
            red = 0.0;
        }

        if (green < 0)
        {
            green = 0.0;
        }

        if (blue < 0)
        {
            blue = 0.0;
        }

        int var_RInt = (int)red << 16;
        int varGInt = (int)green << 8;
        int varBInt = (int)blue;
        // Alpha is always 0xFF; a red channel of 255 gives 0xFFFF0000.
        return unchecked((int)0xff000000) | var_RInt | varGInt | varBInt;
    }
}
