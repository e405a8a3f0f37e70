/*
 * Static colour conversions between packed 32-bit pixels, RGB, HSL, HSV, CMYK, a Lab model and a
 * matrix-based space whose matrices and white point ColorSpaceMatrices supplies per ColorProfile2.
 * Per-sample bit-depth conversion over ChunkedByteArray buffers is included too. Most public
 * methods normalise bytes to 0..1, transform them, then rescale. The Pelvilia and Lab routines
 * share the CIE Lab threshold constants and a white point fetched per profile. PackPixels and
 * UnpackPixels pick a reader or writer delegate once by bit depth, then walk the buffer one sample
 * at a time. The class holds no fields.
 */
using System;
using Aspose.PSD.FileFormats.Psd;

internal sealed class ColorConverter2
{
    public ColorConverter2()
    {
    }

    /// <summary>
    /// Each channel is scaled to 0..1, linearised by LinearizeChannel, multiplied by the profile's
    /// 3x3 matrix row by row, and scaled by 100. So white (255,255,255) yields 100 times each
    /// matrix row sum.
    /// </summary>
    public static void RgbToPelvilia(int r, int g, int b, out double x, out double y, out double z, ColorProfile2 ev)
    {
        double[,] mat = ColorSpaceMatrices.GetRgbToPelviliaMatrix(ev);
        double d = LinearizeChannel(r / 255.0);
        double e = LinearizeChannel(g / 255.0);
        double f = LinearizeChannel(b / 255.0);
        x = (d * mat[0, 0] + e * mat[0, 1] + f * mat[0, 2]) * 100;
        y = (d * mat[1, 0] + e * mat[1, 1] + f * mat[1, 2]) * 100;
        z = (d * mat[2, 0] + e * mat[2, 1] + f * mat[2, 2]) * 100;
    }

    /// <summary>
    /// Inputs are divided by 100 and multiplied by the matrix GetPelviliaToRgbMatrix returns for
    /// the profile. Each result is then gamma-encoded, scaled by 256, truncated and clamped to
    /// 0..255.
    /// </summary>
    public static void PelviliaToRgb(double l, double a, double b_, out byte r, out byte g, out byte b, ColorProfile2 ev)
    {
        double[,] mat;
        double d, e, f;
        double L = l / 100.0;
        double A = a / 100.0;
        double B = b_ / 100.0;
        mat = ColorSpaceMatrices.GetPelviliaToRgbMatrix(ev);
        d = L * mat[0, 0] + A * mat[0, 1] + B * mat[0, 2];
        e = L * mat[1, 0] + A * mat[1, 1] + B * mat[1, 2];
        f = L * mat[2, 0] + A * mat[2, 1] + B * mat[2, 2];
        // This is sRGB encoding: linear values up to 0.0031308 use the straight 12.92 slope, and
        // larger ones use the 1/2.4 power curve. For example, 0.5 becomes about 0.735.
        if (d > 0.0031308)
        {
            d = 1.055 * Math.Pow(d, 1.0 / 2.4) - 0.055;
        }
        else
        {
            d = 12.92 * d;
        }

        if (e > 0.0031308)
        {
            e = 1.055 * Math.Pow(e, 1.0 / 2.4) - 0.055;
        }
        else
        {
            e = 12.92 * e;
        }

        if (f > 0.0031308)
        {
            f = 1.055 * Math.Pow(f, 1.0 / 2.4) - 0.055;
        }
        else
        {
            f = 12.92 * f;
        }

        // Scaling by 256 with truncation means encoded values from 255/256 upward reach 255 only
        // through the clamp below. For example, 0.735 gives 188.
        var R = (int)(256 * d);
        var G = (int)(256 * e);
        var B_ = (int)(256 * f);
        // Negative results clamp to 0 and values above 255 clamp to 255, so the byte casts below
        // cannot wrap.
        if (R < 0)
        {
            r = 0;
        }
        else if (R > 255)
        {
            r = 255;
        }
        else
        {
            r = (byte)R;
        }

        if (G < 0)
        {
            g = 0;
        }
        else if (G > 255)
        {
            g = 255;
        }
        else
        {
            g = (byte)G;
        }

        if (B_ < 0)
        {
            b = 0;
        }
        else if (B_ > 255)
        {
            b = 255;
        }
        else
        {
            b = (byte)B_;
        }
    }

    /// <summary>
    /// Copies the three components of the profile's white point array, in order, into the outputs.
    /// </summary>
    public static void GetWhitePointValues(out double l, out double a, out double b, ColorProfile2 ev)
    {
        double[] wp = ColorSpaceMatrices.GetWhitePoint(ev);
        l = wp[0];
        a = wp[1];
        b = wp[2];
    }

    /// <summary>
    /// Returns hue in degrees 0..360, and saturation and lightness in 0..100. For (255,0,0): max 1,
    /// min 0, lightness 0.5, saturation 1/(2*0.5) = 1, hue 0, giving (0, 100, 50).
    /// </summary>
    public static void RgbToHsl(byte r, byte g, byte b, out double h, out double s, out double l)
    {
        double R = r / 255.0;
        double G = g / 255.0;
        double B = b / 255.0;
        l = 0;
        s = 0;
        h = 0;
        double var_Min = Math.Min(R, Math.Min(G, B));
        double var_Max = Math.Max(R, Math.Max(G, B));
        double del_Max = var_Max - var_Min;
        l = (var_Max + var_Min) / 2;
        // Equal channels mean there is no chroma. This branch also keeps lightness 0 or 1, where
        // the saturation denominators would be zero, away from the division.
        if (del_Max == 0)
        {
            h = 0;
            s = 0;
        }
        else
        {
            if (l <= 0.5)
            {
                s = del_Max / (2 * l);
            }
            else
            {
                s = del_Max / (2 - 2 * l);
            }

            if (R == var_Max)
            {
                h = (G - B) / del_Max;
                // When blue exceeds green, the red-sector hue is negative, so 6 is added to wrap
                // it into 0..6 before the scaling by 60.
                if (G < B)
                {
                    h += 6;
                }
            }
            else if (B == var_Max)
            {
                h = 4 + ((R - G) / del_Max);
            }
            else if (G == var_Max)
            {
                h = 2 + ((B - R) / del_Max);
            }
        }

        h *= 60;
        s *= 100;
        l *= 100;
    }

    /// <summary>
    /// Expects hue in degrees and saturation and lightness in percent, the ranges RgbToHsl returns.
    /// t1 and t2 are the upper and lower channel levels. Each channel's hue, offset by a third for
    /// red and blue, is mapped onto the piecewise ramp. Example: (0, 100, 50) gives t1 = 1 and t2 =
    /// 0. Red at 1/3 takes t1, green at 0 takes t2, and blue wraps to 2/3 and takes t2, so the
    /// result is (255, 0, 0).
    /// </summary>
    public static void HslToRgb(double h, double s, double l, out byte red, out byte green, out byte blue)
    {
        h /= 360;
        s /= 100;
        l /= 100;
        double t1;
        if (l < 0.5)
        {
            t1 = l * (1 + s);
        }
        else
        {
            t1 = l + s - l * s;
        }

        double t2 = 2 * l - t1;
        double[] vt = new double[3];
        vt[0] = h + (1 / 3.0);
        vt[1] = h;
        vt[2] = h - (1 / 3.0);
        int i;
        for (i = 0; i < 3; i++)
        {
            // A single wrap is enough because, for hue in 0..360, the offsets lie between -1/3 and
            // 4/3.
            if (vt[i] < 0)
            {
                vt[i] = vt[i] + 1;
            }

            if (vt[i] > 1)
            {
                vt[i] = vt[i] - 1;
            }

            if (vt[i] < 1 / 6.0)
            {
                vt[i] = t2 + ((t1 - t2) * 6 * vt[i]);
            }
            else if (vt[i] >= 1 / 6.0 && vt[i] < 0.5)
            {
                vt[i] = t1;
            }
            else if (vt[i] >= 0.5 && vt[i] < 2 / 3.0)
            {
                vt[i] = t2 + (t1 - t2) * (2 / 3.0 - vt[i]) * 6;
            }
            else
            {
                vt[i] = t2;
            }
        }

        red = (byte)Math.Round(vt[0] * 255);
        green = (byte)Math.Round(vt[1] * 255);
        blue = (byte)Math.Round(vt[2] * 255);
    }

    /// <summary>
    /// Treats r as lightness times 2.56, and g and b as a and b values offset by 128, then undoes
    /// the Lab cube-root pivot. The outputs are filled by role, not by name: a receives the
    /// lightness term, l adds the g term, and bi subtracts the b term. All three are relative to a
    /// unit white point. Example: (0,128,128) gives a base of 16/116, whose cube falls under
    /// 0.008856, so each output becomes 0.
    /// </summary>
    public static void DecodeLabBytes(byte r, byte g, byte b, out double l, out double a, out double bi)
    {
        double var_r = r;
        double var_g = g;
        double var_b = b;
        int var_X = (int)(var_r / 2.56);
        int var_Y = (int)(var_g / 1.0 - 128);
        int var_Z = (int)(var_b / 1.0 - 128);
        a = (var_X + 16) / 116.0;
        l = var_Y / 500.0 + a;
        bi = a - var_Z / 200.0;
        if (Math.Pow(a, 3) > 0.008856)
        {
            a = Math.Pow(a, 3);
        }
        else
        {
            // 0.13793103448275862 equals 16/116, so this branch inverts the linear segment of the
            // Lab pivot.
            a = (a - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(l, 3) > 0.008856)
        {
            l = Math.Pow(l, 3);
        }
        else
        {
            l = (l - 0.13793103448275862) / 7.787;
        }

        if (Math.Pow(bi, 3) > 0.008856)
        {
            bi = Math.Pow(bi, 3);
        }
        else
        {
            bi = (bi - 0.13793103448275862) / 7.787;
        }
    }

    /// <summary>
    /// Maps hue 0..240 linearly onto 650..475, so 240 gives 475. WavelengthToHue below is its
    /// algebraic inverse.
    /// </summary>
    public static double HueToWavelength(double z)
    {
        return 650 - 175.0 / 240.0 * z;
    }

    public static double WavelengthToHue(double z)
    {
        return (650 - z) * 240 / 175;
    }

    /// <summary>
    /// Reads red, green and blue from an ARGB integer and ignores the top alpha byte. The byte
    /// casts keep only the low eight bits of each shifted value.
    /// </summary>
    public static void UnpackRgb(int color32Bpp, out byte r, out byte g, out byte b)
    {
        r = (byte)(color32Bpp >> 16);
        g = (byte)(color32Bpp >> 8);
        b = (byte)color32Bpp;
    }

    public static void UnpackArgb(int color32Bpp, out byte r, out byte g, out byte b, out byte a)
    {
        r = (byte)(color32Bpp >> 16);
        g = (byte)(color32Bpp >> 8);
        b = (byte)color32Bpp;
        a = (byte)(color32Bpp >> 24);
    }

    public static void RgbToCmykPercent(byte r255, byte g255, byte b255, out double c, out double m, out double y, out double k)
    {
        RgbToCmyk(r255, g255, b255, out c, out m, out y, out k);
        k = k * 100;
        c = c * 100;
        m = m * 100;
        y = y * 100;
    }

    /// <summary>
    /// Convert.ToByte rounds to the nearest integer rather than truncating the 0..255 products.
    /// </summary>
    public static void RgbToCmykBytes(byte r255, byte g255, byte b255, out byte c, out byte m, out byte y, out byte k)
    {
        double cd, md, yd, kd;
        RgbToCmyk(r255, g255, b255, out cd, out md, out yd, out kd);
        c = Convert.ToByte(cd * 255);
        m = Convert.ToByte(md * 255);
        y = Convert.ToByte(yd * 255);
        k = Convert.ToByte(kd * 255);
    }

    /// <summary>
    /// Returns five bytes: alpha first, then cyan, magenta, yellow and black. Each ink is stored
    /// inverted as 255 times (1 - value), so white gives 255 in all four ink bytes.
    /// </summary>
    public static byte[] ArgbToCmykWithAlpha(int color32Bpp)
    {
        byte a = (byte)(color32Bpp >> 24);
        byte r = (byte)(color32Bpp >> 16);
        byte g = (byte)(color32Bpp >> 8);
        byte b = (byte)color32Bpp;
        double c, m, y, k;
        RgbToCmyk(r, g, b, out c, out m, out y, out k);
        double max = 255;
        byte[] px = new byte[5];
        px[0] = a;
        px[1] = Convert.ToByte((1 - c) * max);
        px[2] = Convert.ToByte((1 - m) * max);
        px[3] = Convert.ToByte((1 - y) * max);
        px[4] = Convert.ToByte((1 - k) * max);
        return px;
    }

    public static byte[] RgbIntToCmykBytes(int colorArgb)
    {
        byte R = (byte)(colorArgb >> 16);
        byte G = (byte)(colorArgb >> 8);
        byte B = (byte)colorArgb;
        double cyan;
        double magenta;
        double yellow;
        double black;
        RgbToCmyk(R, G, B, out cyan, out magenta, out yellow, out black);
        byte[] px = new byte[4];
        px[0] = Convert.ToByte(cyan * 255);
        px[1] = Convert.ToByte(magenta * 255);
        px[2] = Convert.ToByte(yellow * 255);
        px[3] = Convert.ToByte(black * 255);
        return px;
    }

    /// <summary>
    /// Black is 1 minus the largest channel, and the other inks are rescaled by 1 - k. Example:
    /// (255,0,0) gives k 0, c 0, m 1, y 1. For pure black, k is 1, the division by 1 - k is
    /// skipped, and c, m and y each come out as 1.
    /// </summary>
    public static void RgbToCmyk(byte r255, byte g255, byte b255, out double c, out double m, out double y, out double k)
    {
        double var_R = r255 / 255.0;
        double var_G = g255 / 255.0;
        double var_B = b255 / 255.0;
        k = 1 - Math.Max(var_B, Math.Max(var_R, var_G));
        if (Math.Abs(k - 1) < 0.00001)
        {
            c = 1 - var_R;
            m = 1 - var_G;
            y = 1 - var_B;
        }
        else
        {
            c = (1 - var_R - k) / (1 - k);
            m = (1 - var_G - k) / (1 - k);
            y = (1 - var_B - k) / (1 - k);
        }
    }

    /// <summary>
    /// Inputs are percentages. Values outside 0..100 can push a product past the byte range; for
    /// example, c = -100 gives 510, and Convert.ToByte then throws OverflowException.
    /// </summary>
    public static void CmykPercentToRgb(double c, double m, double y, double k, out byte r, out byte g, out byte b)
    {
        double cD = c / 100;
        double mD = m / 100;
        double yD = y / 100;
        double kD = k / 100;
        r = Convert.ToByte(255 * (1 - cD) * (1 - kD));
        g = Convert.ToByte(255 * (1 - mD) * (1 - kD));
        b = Convert.ToByte(255 * (1 - yD) * (1 - kD));
    }

    /// <summary>
    /// Uses the same formula on 0..255 ink bytes. Every product stays within 0..255, so
    /// Convert.ToByte cannot overflow here.
    /// </summary>
    public static void CmykToRgb(byte csb, byte msb, byte ysb, byte ksb, out byte r, out byte g, out byte b)
    {
        double cD = csb / 255.0;
        double mD = msb / 255.0;
        double yD = ysb / 255.0;
        double kD = ksb / 255.0;
        r = Convert.ToByte(255 * ((1 - cD) * (1 - kD)));
        g = Convert.ToByte(255 * (1 - mD) * (1 - kD));
        b = Convert.ToByte(255 * ((1 - yD) * (1 - kD)));
    }

    /// <summary>
    /// The layout is reversed relative to UnpackArgb: alpha is in the low byte, then red, then
    /// green, with blue in the top byte. PackBgra below builds the same layout.
    /// </summary>
    public static void UnpackBgra(int color32Bpp, out byte r, out byte g, out byte b, out byte a)
    {
        r = (byte)(color32Bpp >> 8);
        g = (byte)(color32Bpp >> 16);
        b = (byte)(color32Bpp >> 24);
        a = (byte)color32Bpp;
    }

    public static int PackArgb(byte r1, byte g1, byte b1, byte a)
    {
        // The byte operands are promoted to int before shifting, so an alpha of 128 or more
        // produces a negative packed value.
        return a << 24 | r1 << 16 | g1 << 8 | b1;
    }

    public static int PackBgra(byte r1, byte g1, byte b1, byte a)
    {
        return r1 << 8 | g1 << 16 | b1 << 24 | a;
    }

    /// <summary>
    /// Hue in degrees selects one of six 60-degree sectors, and f is the position inside that
    /// sector. q falls, t rises and p is the floor level. Example: (120, 100, 100) gives sector 2,
    /// f 0, p 0 and t 0, so (0, 255, 0). A negative hue gives a negative remainder, matches no case
    /// and yields black; 360 wraps to sector 0.
    /// </summary>
    public static void HsvToRgb(double h, double s, double v, out byte red, out byte green, out byte blue)
    {
        double r, g, b, p, q, t, f;
        var h_i = Convert.ToInt32(Math.Floor(h / 60)) % 6;
        f = h / 60 - Math.Floor(h / 60);
        v = v / 100;
        s /= 100;
        p = v * (1 - s);
        q = v * (1 - f * s);
        t = v * (1 - (1 - f) * s);
        r = 0;
        g = 0;
        b = 0;
        switch (h_i)
        {
            case 0:
                r = v;
                g = t;
                b = p;
                break;
            case 1:
                r = q;
                g = v;
                b = p;
                break;
            case 2:
                r = p;
                g = v;
                b = t;
                break;
            case 3:
                r = p;
                g = q;
                b = v;
                break;
            case 4:
                r = t;
                g = p;
                b = v;
                break;
            case 5:
                r = v;
                g = p;
                b = q;
                break;
            default:
                break;
        }

        red = Convert.ToByte(r * 255);
        green = Convert.ToByte(g * 255);
        blue = Convert.ToByte(b * 255);
    }

    /// <summary>
    /// Returns hue in degrees, and saturation and value in percent. The channel spread is held as a
    /// double, so the hue quotients divide in floating point. Example: (0, 0, 255) gives value 100,
    /// saturation 100 and hue 4 times 60 = 240.
    /// </summary>
    public static void RgbToHsv(byte r, byte g, byte b, out double h, out double s, out double v)
    {
        byte min = Math.Min(r, Math.Min(g, b));
        byte max = Math.Max(r, Math.Max(g, b));
        double val = max - min;
        h = 0;
        s = 0;
        v = 0;
        v = (max / 255.0) * 100;
        // Equal channels, including black where max is 0, return here before saturation divides by
        // max.
        if (Math.Abs(val) < 0.0001)
        {
            h = 0;
            s = 0;
            return;
        }

        s = (val / max) * 100;
        if (r == max)
        {
            h = (g - b) / val;
            if (g < b)
            {
                h = h + 6;
            }
        }
        else if (g == max)
        {
            h = 2 + (b - r) / val;
        }
        else if (b == max)
        {
            h = 4 + (r - g) / val;
        }

        h = h * 60;
    }

    public static void ArgbToHsv(int color32Bpp, out double h, out double s, out double v)
    {
        byte r = (byte)(color32Bpp >> 16);
        byte g = (byte)(color32Bpp >> 8);
        byte b = (byte)color32Bpp;
        RgbToHsv(r, g, b, out h, out s, out v);
    }

    /// <summary>
    /// Reads four bytes from start as a float in the platform's byte order. It raises the float to
    /// 0.4547069271758437, the reciprocal of the 2.19921875 exponent Write32BitSample applies, then
    /// scales by 255. Inputs in 0..1 map to 0..255.
    /// </summary>
    public static byte ReadFloatAsByte(byte[] bytes, int start)
    {
        int numBytes = 4;
        byte[] data = new byte[numBytes];
        Array.Copy(bytes, start, data, 0, numBytes);
        float numFloat = BitConverter.ToSingle(data, 0);
        byte num = (byte)(255 * Math.Pow(numFloat, 0.4547069271758437));
        return num;
    }

    /// <summary>
    /// Lab inversion scaled by the profile's white point. The y term compares lightness with
    /// 0.008856 times 903.3, about 8, instead of testing a cube. Example: (100, 0, 0) makes every
    /// intermediate 1, so the output is the white point itself.
    /// </summary>
    public static void LabToPelvilia(double lCie, double aCie, double bCie, out double x, out double y, out double z, ColorProfile2 illuminant)
    {
        double var_Y = (lCie + 16) / 116.0;
        double var_X = aCie / 500.0 + var_Y;
        double var_Z = var_Y - bCie / 200.0;
        double[] wp = ColorSpaceMatrices.GetWhitePoint(illuminant);
        double var_X_3 = var_X * var_X * var_X;
        double var_Z_3 = var_Z * var_Z * var_Z;
        x = wp[0] * (var_X_3 > 0.008856 ? var_X_3 : ((var_X - 16 / 116.0) / 7.787));
        y = wp[1] * (lCie > 0.008856 * 903.3 ? Math.Pow((lCie + 16) / 116.0, 3) : lCie / 903.3);
        z = wp[2] * (var_Z_3 > 0.008856 ? var_Z_3 : ((var_Z - 16 / 116.0) / 7.787));
    }

    /// <summary>
    /// Divides by the white point, applies LabPivot, then forms lightness, a and b, with lightness
    /// floored at 0. The white point itself maps to (100, 0, 0).
    /// </summary>
    public static void PelviliaToLab(double x, double y, double z, out double l, out double a, out double b, ColorProfile2 illuminant)
    {
        double[] wp = ColorSpaceMatrices.GetWhitePoint(illuminant);
        double x1 = LabPivot(x / wp[0]);
        double y1 = LabPivot(y / wp[1]);
        double z1 = LabPivot(z / wp[2]);
        l = Math.Max(0, 116 * y1 - 16);
        a = 500d * (x1 - y1);
        b = 200 * (y1 - z1);
    }

    /// <summary>
    /// Lightness 0..100 is stretched to 0..255, and a and b are offset by 128. Each value is
    /// clamped before Convert.ToByte rounds it, so (100, 0, 0) becomes (255, 128, 128).
    /// </summary>
    public static void PelviliaToLabBytes(double x, double y, double z, out byte l, out byte a, out byte b, ColorProfile2 illuminant)
    {
        double lC;
        double aC;
        double bC;
        PelviliaToLab(x, y, z, out lC, out aC, out bC, illuminant);
        l = Convert.ToByte(Math.Min(255, Math.Max(0, lC / 100 * 255)));
        a = Convert.ToByte(Math.Min(255, Math.Max(0, aC + 128)));
        b = Convert.ToByte(Math.Min(255, Math.Max(0, bC + 128)));
    }

    /// <summary>
    /// Returns a reader that turns the sample at an offset into one byte. A depth of 32 selects the
    /// float reader, 16 the two-byte reader, and every other depth the single-byte reader.
    /// </summary>
    internal static BinaryFunc<ChunkedByteArray, int, byte> GetPixelConverter(int bitDepth)
    {
        if (bitDepth == 32)
        {
            return ReadFloatSample;
        }

        if (bitDepth == 16)
        {
            return Read16BitSample;
        }

        return Read8BitSample;
    }

    /// <summary>
    /// Returns a writer that stores a 0..255 value as one sample at an offset. CMYK changes the
    /// 16-bit writer and is refused at 32 bits. Depths other than 16 and 32 use the 8-bit writer.
    /// </summary>
    internal static TripleCallback<ChunkedByteArray, double, int> GetComponentWriter(int bitDepth, ColorModes colorMode)
    {
        if (bitDepth == 16)
        {
            if (colorMode == ColorModes.Cmyk)
            {
                return Write16BitCmykSample;
            }

            return Write16BitSample;
        }

        if (bitDepth == 32)
        {
            if (colorMode == ColorModes.Cmyk)
            {
                throw new Exception(StringTable.DecodeString(2109610582));
            }

            return Write32BitSample;
        }

        return Write8BitSample;
    }

    /// <summary>
    /// Reduces a buffer of bitDepth samples to one byte per sample. The result length is the source
    /// length divided by the sample size, and byte n of the source feeds result index n/size.
    /// Example: 6 bytes of 16-bit data yield 3 bytes.
    /// </summary>
    internal static ChunkedByteArray PackPixels(ChunkedByteArray source, int bitDepth)
    {
        var converter = GetPixelConverter(bitDepth);
        int bytesPerSample = PsdStringIO.GetBytesPerSample(bitDepth);
        var result = new ChunkedByteArray(source.GetLength() / bytesPerSample);
        for (int n = 0; n < source.GetLength(); n += bytesPerSample)
        {
            int i = n / bytesPerSample;
            result[i] = converter.Invoke(source, n);
        }

        return result;
    }

    /// <summary>
    /// Expands byte samples to bitDepth samples using the RGB writer, so the CMYK 16-bit writer is
    /// never reached here. The result is bytesPerSample times longer, and byte n receives source
    /// sample n/size.
    /// </summary>
    internal static ChunkedByteArray UnpackPixels(ChunkedByteArray source, int bitDepth)
    {
        var writer = GetComponentWriter(bitDepth, ColorModes.Rgb);
        int bytesPerSample = PsdStringIO.GetBytesPerSample(bitDepth);
        var result = new ChunkedByteArray(source.GetLength() * bytesPerSample);
        for (int n = 0; n < result.GetLength(); n += bytesPerSample)
        {
            int f = n / bytesPerSample;
            writer.Invoke(result, source[f], n);
        }

        return result;
    }

    /// <summary>
    /// Linearises each channel, weights them with the sRGB luminance coefficients, which sum to 1,
    /// and re-encodes the result as a truncated 0..255 level.
    /// </summary>
    internal static int RgbToLuminanceLevel(byte r, byte g, byte b)
    {
        return LinearToSrgbLevel(0.212655 * SrgbToLinear(r) + 0.715158 * SrgbToLinear(g) + 0.072187 * SrgbToLinear(b));
    }

    /// <summary>
    /// sRGB decoding; unlike SrgbToLinear, its linear segment divides by 12.9232102 instead of
    /// 12.92.
    /// </summary>
    private static double LinearizeChannel(double val)
    {
        if (val <= 0.04045)
        {
            return val / 12.9232102;
        }

        return Math.Pow((val + 0.055) / 1.055, 2.4);
    }

    /// <summary>
    /// Forward Lab pivot: cube root above 0.008856, otherwise the linear segment (903.3 v + 16) /
    /// 116. LabToPelvilia undoes this form.
    /// </summary>
    private static double LabPivot(double val)
    {
        if (val > 0.008856)
        {
            return Math.Pow(val, 1.0 / 3.0);
        }

        return (903.3 * val + 16) / 116;
    }

    /// <summary>
    /// Delegates to ValueScaler over the range 0 to 2.19921875, the same constant Write32BitSample
    /// uses as its exponent.
    /// </summary>
    private static byte ReadFloatSample(ChunkedByteArray data, int offset)
    {
        float value = data.ReadSingle(offset);
        return ValueScaler.ScaleToByte(value, 0d, 2.19921875);
    }

    /// <summary>
    /// The byte at offset + 1 supplies the whole level, and the byte at offset adds a fraction of
    /// at most 1. Adding 0.5 makes the cast round, and the result is capped at 255. Example: bytes
    /// 255 and 200 give 200 + 1 + 0.5 = 201.5, so 201.
    /// </summary>
    private static byte Read16BitSample(ChunkedByteArray data, int offset)
    {
        double value = data[offset + 1];
        value += data[offset] / 255d;
        value += 0.5;
        value = value > 255.0 ? 255.0 : value;
        return (byte)value;
    }

    private static byte Read8BitSample(ChunkedByteArray data, int offset)
    {
        return data[offset];
    }

    /// <summary>
    /// Clamps to 0..255 and multiplies by 257, so 255 maps exactly to 65535 and 0 to 0.
    /// </summary>
    private static void Write16BitSample(ChunkedByteArray data, double val, int offset)
    {
        val = val < 0 ? 0 : val > 255 ? 255 : val;
        var sample = (ushort)(val * 257);
        BigEndianConverter.WriteBytes(sample, data, offset);
    }

    /// <summary>
    /// Normalises the clamped value to 0..1, raises it to 2.19921875, and copies the float's four
    /// bytes in BitConverter's platform byte order.
    /// </summary>
    private static void Write32BitSample(ChunkedByteArray data, double val, int offset)
    {
        val = val < 0 ? 0 : val > 255 ? 255 : val;
        var sample = (float)Math.Pow(val / 255.0, 2.19921875);
        ChunkedByteArray.CopyFromArray(BitConverter.GetBytes(sample), 0, data, offset, 4);
    }

    /// <summary>
    /// Writes the clamped, truncated byte into both bytes of the sample, so 128 becomes 0x8080, the
    /// same as 128 times 257.
    /// </summary>
    private static void Write16BitCmykSample(ChunkedByteArray data, double val, int offset)
    {
        byte num = (byte)(val < 0 ? 0 : val > 255 ? 255 : val);
        data[offset] = num;
        data[offset + 1] = num;
    }

    /// <summary>
    /// The cast truncates, so 254.9 is stored as 254.
    /// </summary>
    private static void Write8BitSample(ChunkedByteArray data, double val, int offset)
    {
        val = val < 0 ? 0 : val > 255 ? 255 : val;
        data[offset] = (byte)val;
    }

    private static double SrgbToLinear(byte a)
    {
        double value = a / 255.0;
        if (value <= 0.04045)
        {
            return value / 12.92;
        }

        return Math.Pow((value + 0.055) / 1.055, 2.4);
    }

    /// <summary>
    /// Applies sRGB encoding to a linear value, then scales by 255 and truncates; 1.0 gives 255.
    /// </summary>
    private static int LinearToSrgbLevel(double a)
    {
        if (a <= 0.0031308)
        {
            a *= 12.92;
        }
        else
        {
            a = 1.055 * Math.Pow(a, 1.0 / 2.4) - 0.055;
        }

        return (int)(a * 255);
    }
}
