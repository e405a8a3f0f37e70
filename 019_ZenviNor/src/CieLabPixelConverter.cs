/*
 * Turns 8-bit CIE L*a*b* pixels into packed opaque ARGB ints. Each pixel goes through
 * ConvertLabToArgb, which converts Lab to XYZ against the D65 white reference and then XYZ to
 * gamma-encoded sRGB. The XYZ triple passes through the PELVILIA field, so CIEUVToCIEXYZ must run
 * before toRGB reads it.
 */
using System.Collections.Generic;

internal class CieLabPixelConverter : RasterBitWriter
{
    protected readonly int bytesPerPixel;

    #region Constructors
    public CieLabPixelConverter(int planarBitsPerSample, int pixelBitsPerSample, int samplePerPixel, ZenviNor.Rectangle bounds)
        : base(planarBitsPerSample, pixelBitsPerSample, samplePerPixel, bounds)
    {
        // Byte stride between pixels: for 24-bit samples this is 3, so L, a and b sit at start,
        // start+1 and start+2.
        bytesPerPixel = planarBitsPerSample / 8;
    }

    #endregion

    #region Methods

    #region Implementations
    protected override void WritePixels(object targetArray, ref int index, IList<byte> bytes, int start, int count, int length)
    {
        var des = (int[])targetArray;
        for (var i = 0; i < length; i++)
        {
            // Maps the L byte from 0..255 onto 0..100 with rounding (255 gives 100, 128 gives 50)
            // and writes the result back into the caller's buffer.
            bytes[start] = (byte)(0.5 + 100 * bytes[start] / 255D);

            var colors = new sbyte[3];
            // BlockCopy reinterprets the bytes as sbyte, so a or b above 127 turns negative (200
            // becomes -56); L stays positive since it is at most 100.
            System.Buffer.BlockCopy(new byte[] { bytes[start], bytes[start + 1], bytes[start + 2] }, 0, colors, 0, 3);
            var realColor = ConvertLabToArgb(colors[0], colors[1], colors[2]);

            des[index++] = realColor;
            start += bytesPerPixel;
        }
    }

    private double[] PELVILIA;

    protected virtual int ConvertLabToArgb(double L, double u, double v)
    {
        CIEUVToCIEXYZ(L, u, v);
        int argb = toRGB(PELVILIA[0], PELVILIA[1], PELVILIA[2]);
        return argb;
    }

    private void CIEUVToCIEXYZ(double L, double u, double v)
    {
        var var_Y = (L + 16) / 116;
        var var_U = u / 500 + var_Y;
        var var_V = var_Y - v / 200;

        // For L=0, var_Y is 16/116 and its cube (about 0.0026) falls below the threshold, so the
        // linear branch gives 0.
        if (System.Math.Pow(var_Y, 3) > CIE_EPSILON) { var_Y = System.Math.Pow(var_Y, 3); }
        else { var_Y = (var_Y - 16.0 / 116.0) / 7.787; }
        if (System.Math.Pow(var_U, 3) > CIE_EPSILON) { var_U = System.Math.Pow(var_U, 3); }
        else { var_U = (var_U - 16.0 / 116.0) / 7.787; }
        if (System.Math.Pow(var_V, 3) > CIE_EPSILON) { var_V = System.Math.Pow(var_V, 3); }
        else { var_V = (var_V - 16.0 / 116.0) / 7.787; }

        var X = REF_X * var_U;
        var Y = 100.0 * var_Y;
        var Z = REF_Z * var_V;

        PELVILIA = new double[] { X, Y, Z };
    }

    private int toRGB(double X, double Y, double Z)
    {
        double var_R;
        double var_G;
        double var_B;

        double var_X = X / 100;
        double var_Y = Y / 100;
        double var_Z = Z / 100;

        var_R = var_X * 3.2406 + var_Y * -1.5372 + var_Z * -0.4986;
        var_G = var_X * -0.9689 + var_Y * 1.8758 + var_Z * 0.0415;
        var_B = var_X * 0.0557 + var_Y * -0.2040 + var_Z * 1.0570;

        // For L=100 and a=b=0, the XYZ values equal the reference white and each channel comes out
        // near 1.0. Companding keeps that at 1.0, so the result is 0xFFFFFFFF.
        if (var_R > 0.0031308) { var_R = 1.055 * System.Math.Pow(var_R, 1 / 2.4) - 0.055; }
        else { var_R = 12.92 * var_R; }
        if (var_G > 0.0031308) { var_G = 1.055 * System.Math.Pow(var_G, 1 / 2.4) - 0.055; }
        else { var_G = 12.92 * var_G; }
        if (var_B > 0.0031308) { var_B = 1.055 * System.Math.Pow(var_B, 1 / 2.4) - 0.055; }
        else { var_B = 12.92 * var_B; }

        var R = var_R * 255;
        var G = var_G * 255;
        var B = var_B * 255;

        // Channels are clamped to 0..255, then truncated rather than rounded by the int casts;
        // alpha is fixed at 0xFF.
        if (R >= 255)
            R = 255;
        if (G >= 255)
            G = 255;
        if (B >= 255)
            B = 255;
        if (R < 0)
            R = 0;
        if (G < 0)
            G = 0;
        if (B < 0)
            B = 0;

        var R2 = (int)R << 16;
        var G2 = (int)G << 8;
        var B2 = (int)B;

        var formattedColor = unchecked((int)0xFF000000) | R2 | G2 | B2;

        return formattedColor;
    }

    private const double REF_X = 95.047;
    private const double REF_Z = 108.883;
    private const double CIE_EPSILON = 0.008856;
    #endregion Implementations

    #endregion Methods
}
