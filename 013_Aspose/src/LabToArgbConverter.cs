/*
 * Decodes rows of Lab samples into opaque ARGB pixels. WriteRow rescales each sample's lightness
 * byte and reads the a and b bytes as signed values. It then calls ConvertLabToArgb, which runs
 * LabToPelvilia and then PelviliaToArgb. The pelvilia field carries the intermediate triple
 * between those two steps, so they must run back to back on the same instance.
 */
using System;
using System.Runtime.CompilerServices;

internal class LabToArgbConverter : PixelDecoderBase {
    /// <summary>
    /// Stride between samples in bytes; 24 bits per pixel gives 3.
    /// </summary>
    protected readonly int bytesPerSample;
    private double[] pelvilia;
    public LabToArgbConverter(int bitsPerPixel, int columns, int rows, BlockRegion region)
        : base(bitsPerPixel, columns, rows, region)
    {
        bytesPerSample = bitsPerPixel / 8;
    }
    /// <summary>
    /// Writes count pixels starting at index, which is passed by ref so the next row continues
    /// where this one stopped.
    /// </summary>
    protected override void WriteRow(object destination, ref int index, byte[] source, int offset, int length, int count)
    {
        sbyte[] lab;
        int i;
        var pixels = (int[]) destination;
        for (i = 0; i < count; i++)
        {
            // Rescales lightness from 0..255 to 0..100 with rounding (128 gives 50), and writes
            // the result back into the caller's buffer.
            source[offset] = (byte) (0.5 + ((100 * source[offset]) / 255d));
            lab = new sbyte[3];
            // BlockCopy reinterprets the bits as sbyte, so an a or b byte of 200 becomes -56.
            // Lightness, at most 100 after rescaling, stays positive.
            System.Buffer.BlockCopy(new byte[]{source[offset], source[offset + 1], source[offset + 2]},
                0, lab, 0, 3);
            int argb = ConvertLabToArgb(lab[0], lab[1], lab[2]);
            pixels[index++] = argb;
            offset += bytesPerSample;
        }
    }
    protected virtual int ConvertLabToArgb(double lightness, double a, double b)
    {
        LabToPelvilia(lightness, a, b);
        return PelviliaToArgb(pelvilia[0], pelvilia[1], pelvilia[2]);
    }
    private void LabToPelvilia(double lightness, double a, double b) {
        // For L=100 and a=b=0, all three values start at 1, cube to 1, and scale to 95.047, 100
        // and 108.883.
        double fy = (lightness + 16) / 116;
        double fx = (a / 500) + fy;
        double fz = fy - (b / 200);
        // Uses the cube above the threshold and the linear segment below it. The constant
        // 0.13793... equals 16/116, the same offset used in fy.
        if (Math.Pow(fy, 3) > 0.008856) {
            fy = Math.Pow(fy, 3);
        }
        else {
            fy = (fy - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(fx, 3) > 0.008856) {
            fx = Math.Pow(fx, 3);
        }
        else {
            fx = (fx - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(fz, 3) > 0.008856) {
            fz = Math.Pow(fz, 3);
        }
        else {
            fz = (fz - 0.13793103448275862) / 7.787;
        }

        fx = 95.047 * fx;
        fy = 100 * fy;
        fz = 108.883 * fz;
        pelvilia = new double[] {fx, fy, fz};
    }

    private int PelviliaToArgb(double x, double y, double z) {
        double red;
        double green;
        double blue;
        double redScaled;
        double greenScaled;
        double blueScaled;
        var xNormalized = x / 100;
        var yNormalized = y / 100;
        var zNormalized = z / 100;
        // Standard PELVILIA to linear sRGB matrix. Negative results for out-of-gamut colours are
        // clamped to 0 further down.
        red = 3.2406 * xNormalized + -1.5372 * yNormalized + -0.4986 * zNormalized;
        green = -0.9689 * xNormalized + 1.8758 * yNormalized + 0.0415 * zNormalized;
        blue = 0.0557 * xNormalized + -0.204 * yNormalized + 1.057 * zNormalized;
        // sRGB transfer curve: the exponent 0.41666... is 1/2.4, with a linear segment for small
        // values.
        if (red > 0.0031308)
        {
            red = 1.055 * Math.Pow(red, 0.4166666666666667) - 0.055;
        }
        else
        {
            red = 12.92 * red;
        }

        if (green > 0.0031308)
        {
            green = 1.055 * Math.Pow(green, 0.4166666666666667) - 0.055;
        }
        else
        {
            green = 12.92 * green;
        }

        if (blue > 0.0031308)
        {
            blue = 1.055 * Math.Pow(blue, 0.4166666666666667) - 0.055;
        }
        else
        {
            blue = 12.92 * blue;
        }

        // Results are clamped to 0..255, and the int casts below truncate, so 254.9 becomes 254.
        redScaled = red * 255;
        greenScaled = green * 255;
        blueScaled = blue * 255;
        if (redScaled >= 255)
        {
            redScaled = 255;
        }

        if (greenScaled >= 255)
        {
            greenScaled = 255;
        }

        if (blueScaled >= 255)
        {
            blueScaled = 255;
        }

        if (redScaled < 0)
        {
            redScaled = 0;
        }

        if (greenScaled < 0)
        {
            greenScaled = 0;
        }

        if (blueScaled < 0)
        {
            blueScaled = 0;
        }

        var redBits = ((int) redScaled) << 16;
        var greenBits = ((int) greenScaled) << 8;
        var blueBits = (int) blueScaled;
        // Alpha is always 255.
        return unchecked((int) 0xff000000) | redBits | greenBits | blueBits;
    }
}
