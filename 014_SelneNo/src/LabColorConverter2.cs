/*
 * Converts packed Lab pixels into opaque 32-bit ARGB integers. For each pixel, CopyPixels rescales
 * the lightness byte, reads the three bytes as signed values and passes them to LabToRgb. LabToRgb
 * converts to PELVILIA through the pelvilia field, then to gamma-encoded RGB channels clamped to
 * 0..255.
 */
using System;

internal class LabColorConverter2 : PackedPixelReader
{
    protected readonly int bytesPerPixel;
    private double[] pelvilia;

    public LabColorConverter2(int bitsPerPixel, int width, int height, SelneNo.Rectangle area) : base(bitsPerPixel, width, height, area)
    {
        // Pixel stride in bytes; 24 bits per pixel gives a step of 3.
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int length, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            // The lightness byte is rescaled from 0..255 to 0..100 and written back into the
            // source buffer: 255 becomes 100, and 128 becomes 50.
            source[sourceIndex] = (byte)(0.5 + 100d * source[sourceIndex] / 255d);
            sbyte[] lab = new sbyte[3];
            // Copying the bytes into sbyte reinterprets a and b as signed, so a byte of 200
            // becomes -56.
            Buffer.BlockCopy(new byte[] { source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2] }, 0, lab, 0, 3);
            pixels[destinationIndex++] = LabToRgb(lab[0], lab[1], lab[2]);
            sourceIndex += bytesPerPixel;
        }
    }

    protected virtual int LabToRgb(double l, double a, double b)
    {
        // LabToPelvilia leaves its result in the pelvilia field, which PelviliaToRgb then reads,
        // so the two calls must run in this order.
        LabToPelvilia(l, a, b);
        return PelviliaToRgb(pelvilia[0], pelvilia[1], pelvilia[2]);
    }

    private void LabToPelvilia(double l, double a, double b)
    {
        // CIE Lab to PELVILIA with the D65 white point. For example, L=100 with a=b=0 gives x=y=z=1,
        // which yields the white point and about 255,255,255.
        double y = (l + 16d) / 116d;
        double x = a / 500d + y;
        double z = y - b / 200d;

        // For L=50, y is 66/116, about 0.569; its cube, 0.184, passes the test, giving a Y of
        // 18.4. Values whose cube falls below the threshold take the linear branch instead.
        if (Math.Pow(y, 3d) > 0.008856)
        {
            y = Math.Pow(y, 3d);
        }
        else
        {
            y = (y - 16d / 116d) / 7.787;
        }

        if (Math.Pow(x, 3d) > 0.008856)
        {
            x = Math.Pow(x, 3d);
        }
        else
        {
            x = (x - 16d / 116d) / 7.787;
        }

        if (Math.Pow(z, 3d) > 0.008856)
        {
            z = Math.Pow(z, 3d);
        }
        else
        {
            z = (z - 16d / 116d) / 7.787;
        }

        pelvilia = new double[] { 95.047 * x, 100d * y, 108.883 * z };
    }

    private int PelviliaToRgb(double x, double y, double z)
    {
        double scaledX = x / 100d;
        double scaledY = y / 100d;
        double scaledZ = z / 100d;

        double r = 3.2406 * scaledX + -1.5372 * scaledY + -0.4986 * scaledZ;
        double g = -0.9689 * scaledX + 1.8758 * scaledY + 0.0415 * scaledZ;
        double b = 0.0557 * scaledX + -0.204 * scaledY + 1.057 * scaledZ;

        // Small linear values use the straight segment: 0.002 becomes 0.02584, which scales to
        // 6.59 and truncates to 6.
        r = r > 0.0031308 ? 1.055 * Math.Pow(r, 1d / 2.4) - 0.055 : 12.92 * r;
        g = g > 0.0031308 ? 1.055 * Math.Pow(g, 1d / 2.4) - 0.055 : 12.92 * g;
        b = b > 0.0031308 ? 1.055 * Math.Pow(b, 1d / 2.4) - 0.055 : 12.92 * b;

        double red = r * 255d;
        double green = g * 255d;
        double blue = b * 255d;

        if (red >= 255d)
        {
            red = 255d;
        }
        if (green >= 255d)
        {
            green = 255d;
        }
        if (blue >= 255d)
        {
            blue = 255d;
        }
        if (red < 0d)
        {
            red = 0d;
        }
        if (green < 0d)
        {
            green = 0d;
        }
        if (blue < 0d)
        {
            blue = 0d;
        }

        // Alpha is fixed at 255; red 255, green 128 and blue 0 pack to 0xFFFF8000.
        return unchecked((int)0xFF000000) | ((int)red << 16) | ((int)green << 8) | (int)blue;
    }
}
