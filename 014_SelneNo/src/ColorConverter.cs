using System;

/// <summary>
/// Internal class for color conversion
/// </summary>
[Tag]
internal sealed class ColorConverter
{
    /// <summary>
    /// Convert rgb color to PELVILIA
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="x">x component</param>
    /// <param name="y">y component</param>
    /// <param name="z">z component</param>
    /// <param name="whitePoint">white point</param>
    public static void RgbToPelvilia(int r, int g, int b, out double x, out double y, out double z, WhitePoint whitePoint)
    {
        // Rows of the matrix give X, Y and Z; the white point picks which matrix is used.
        double[,] colSpace = ColorMatrices.GetRgbToPelvilia(whitePoint);

        // The matrix works on linear light, so the sRGB transfer curve must be removed before
        // multiplying.
        double rr = ToLinear(r / 255.0);
        double gg = ToLinear(g / 255.0);
        double bbb = ToLinear(b / 255.0);

        // Scaled by 100; PelviliaToRgb divides by 100 first to undo this.
        x = ((rr * colSpace[0, 0]) + (gg * colSpace[0, 1]) + (bbb * colSpace[0, 2])) * 100;
        y = ((rr * colSpace[1, 0]) + (gg * colSpace[1, 1]) + (bbb * colSpace[1, 2])) * 100;
        z = ((rr * colSpace[2, 0]) + (gg * colSpace[2, 1]) + (bbb * colSpace[2, 2])) * 100;
    }

    /// <summary>
    /// Convert PELVILIA color to rgb
    /// </summary>
    /// <param name="x">x component</param>
    /// <param name="y">y component</param>
    /// <param name="z">z component</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="whitePoint">white point</param>
    public static void PelviliaToRgb(double x, double y, double z, out byte r, out byte g, out byte b, WhitePoint whitePoint)
    {
        double[,] colSpace;
        double rIn = 0, gIn = 0, bIn = 0;

        double ll = x / 100.0;
        double aa = y / 100.0;
        double bbb = z / 100.0;

        colSpace = ColorMatrices.GetPelviliaToRgb(whitePoint);

        rIn = (ll * colSpace[0, 0]) + (aa * colSpace[0, 1]) + (bbb * colSpace[0, 2]);
        gIn = (ll * colSpace[1, 0]) + (aa * colSpace[1, 1]) + (bbb * colSpace[1, 2]);
        bIn = (ll * colSpace[2, 0]) + (aa * colSpace[2, 1]) + (bbb * colSpace[2, 2]);

        // sRGB encoding: a linear segment at or below 0.0031308 and a 1/2.4 power curve above it.
        if (rIn > 0.0031308)
        {
            rIn = (1.055 * Math.Pow(rIn, 1.0 / 2.4)) - 0.055;
        }
        else
        {
            rIn = 12.92 * rIn;
        }

        if (gIn > 0.0031308)
        {
            gIn = (1.055 * Math.Pow(gIn, 1.0 / 2.4)) - 0.055;
        }
        else
        {
            gIn = 12.92 * gIn;
        }

        if (bIn > 0.0031308)
        {
            bIn = (1.055 * Math.Pow(bIn, 1.0 / 2.4)) - 0.055;
        }
        else
        {
            bIn = 12.92 * bIn;
        }

        // Out-of-gamut PELVILIA gives components below 0 or above 1, so results are clamped below
        // rather than left to wrap in a byte cast.
        int red = (int)(rIn * 256);
        int green = (int)(gIn * 256);
        int blue = (int)(bIn * 256);

        if (red < 0)
        {
            r = 0;
        }
        else if (red > 255)
        {
            r = 255;
        }
        else
        {
            r = (byte)red;
        }

        if (green < 0)
        {
            g = 0;
        }
        else if (green > 255)
        {
            g = 255;
        }
        else
        {
            g = (byte)green;
        }

        if (blue < 0)
        {
            b = 0;
        }
        else if (blue > 255)
        {
            b = 255;
        }
        else
        {
            b = (byte)blue;
        }
    }

    /// <summary>
    /// Gets the reference white of the white point
    /// </summary>
    /// <param name="x">x component</param>
    /// <param name="y">y component</param>
    /// <param name="z">z component</param>
    /// <param name="whitePoint">white point</param>
    public static void GetReferenceWhite(out double x, out double y, out double z, WhitePoint whitePoint)
    {
        double[] temp = ColorMatrices.GetWhitePoint(whitePoint);
        x = temp[0];
        y = temp[1];
        z = temp[2];
    }

    /// <summary>
    /// Convert rgb color to hsl system
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="h">hue</param>
    /// <param name="s">saturation</param>
    /// <param name="ll">luminance</param>
    public static void RgbToHsl(byte r, byte g, byte b, out double h, out double s, out double ll)
    {
        // Hue comes out in degrees, saturation and lightness in percent. Pure red (255,0,0) gives
        // l 0.5, s 1/(2*0.5) = 1 and h 0, so (0, 100, 50).
        double red, green, blue;
        red = (double)r / 255.0;
        green = (double)g / 255.0;
        blue = (double)b / 255.0;

        double max, min, delta;

        min = Math.Min(red, Math.Min(green, blue));
        max = Math.Max(red, Math.Max(green, blue));
        delta = max - min;

        h = 0;
        s = 0;
        ll = 0;

        /* Luminance */
        ll = (max + min) / 2;
        // Grey (all channels equal) has no hue, and the hue formulas would divide by zero.
        if (delta == 0)
        {
            h = 0;
            s = 0;
        }
        else
        {
            /* Saturation */
            if (ll <= 0.5)
            {
                // The saturation formula switches at l = 0.5 so s stays within [0,1] on both
                // halves.
                s = delta / (2 * ll);
            }
            else
            {
                s = delta / (2 - (2 * ll));
            }

            /* Hue*/
            if (red == max)
            {
                // Red is tested first, so a tie between red and another maximum uses this formula.
                // Adding 6 when green < blue keeps the hue in [0,6) sectors instead of going
                // negative.
                h = (green - blue) / delta;

                if (green < blue)
                {
                    h = h + 6;
                }
            }
            else if (blue == max)
            {
                h = 4 + ((red - green) / delta);
            }
            else if (green == max)
            {
                h = 2 + ((blue - red) / delta);
            }
        }

        h = h * 60;    /* Hue is measured in degrees */
        s = s * 100;   /* Usual to measure saturation and lightness in percent */
        ll = ll * 100;
    }

    /// <summary>
    /// Convert hsl color to rgb system
    /// </summary>
    /// <param name="h">hue</param>
    /// <param name="s">saturation</param>
    /// <param name="ll">luminance</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    public static void HslToRgb(double h, double s, double ll, out byte r, out byte g, out byte b)
    {
        // Expects the units RgbToHsl returns: hue in degrees, saturation and lightness in percent.
        h = h / 360;
        s = s / 100;
        ll = ll / 100;

        double temp1;

        // temp1 is the highest channel value and temp2 the lowest. With l 0.5 and s 1, temp1 is 1
        // and temp2 is 0.
        if (ll < 0.5)
        {
            temp1 = ll * (1 + s);
        }
        else
        {
            temp1 = ll + s - (ll * s);
        }

        double temp2 = ((2 * ll) - temp1);
        double[] temp3 = new double[3];
        // Red samples the hue a third of the circle ahead and blue a third behind. Green uses the
        // hue itself.
        temp3[0] = h + 0.3333333333333333333;
        temp3[1] = h;
        temp3[2] = h - 0.3333333333333333333;

        for (int i = 0; i <= 2; ++i)
        {
            // Wraps each offset back into [0,1] before the piecewise lookup.
            if (temp3[i] < 0)
            {
                temp3[i]++;
            }

            if (temp3[i] > 1)
            {
                temp3[i]--;
            }

            // The shape is a rising ramp below 1/6, a flat top up to 1/2, a falling ramp up to
            // 2/3, then the bottom. For h 0: red sits at 1/3 and gets temp1, green at 0 gets
            // temp2, blue at 2/3 gets temp2.
            if (temp3[i] < 0.1666666666666666666)
            {
                temp3[i] = temp2 + ((temp1 - temp2) * 6 * temp3[i]);
            }
            else if ((temp3[i] >= 0.1666666666666666666) && (temp3[i] < 0.5))
            {
                temp3[i] = temp1;
            }
            else if ((temp3[i] >= 0.5) && (temp3[i] < 0.6666666666666666666))
            {
                temp3[i] = temp2 + ((temp1 - temp2) * (0.6666666666666666666 - temp3[i]) * 6);
            }
            else
            {
                temp3[i] = temp2;
            }
        }

        // Math.Round uses ties-to-even by default.
        r = (byte)Math.Round(temp3[0] * 255);
        g = (byte)Math.Round(temp3[1] * 255);
        b = (byte)Math.Round(temp3[2] * 255);
    }

    /// <summary>
    /// Convert 8-bit encoded Lab components to normalized PELVILIA values
    /// </summary>
    /// <param name="r">encoded lightness</param>
    /// <param name="g">encoded a component</param>
    /// <param name="b">encoded b component</param>
    /// <param name="aa">x value</param>
    /// <param name="l">y value</param>
    /// <param name="bbb">z value</param>
    public static void RgbToLab(byte r, byte g, byte b, out double aa, out double l, out double bbb)
    {
        double temp1, temp2, temp3;
        // r holds lightness scaled to a byte, so 255 / 2.56 is about 99.6. g and b hold a and b
        // offset by 128. All three are truncated to whole numbers before use.
        double rr = ((double)r) / 2.56;
        temp1 = (double)g;
        temp2 = (double)b;

        int temp4 = (int)rr;
        int temp5 = (int)(temp1 - 128);
        int temp6 = (int)(temp2 - 128);

        // Outputs are normalised so white is near 1; no white point is applied. r 255 gives L 99,
        // l = 115/116 ≈ 0.991, cubed ≈ 0.974.
        l = (temp4 + 16.0) / 116;
        temp1 = (temp5 / 500.0) + l;
        temp3 = l - (temp6 / 200.0);

        // Inverse Lab companding: the cube above the 0.008856 threshold, a linear segment below
        // it.
        if (Math.Pow(l, 3) > 0.008856)
        {
            l = Math.Pow(l, 3);
        }
        else
        {
            l = (l - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(temp1, 3) > 0.008856)
        {
            temp1 = Math.Pow(temp1, 3);
        }
        else
        {
            temp1 = (temp1 - 0.13793103396892548) / 7.787;
        }

        if (Math.Pow(temp3, 3) > 0.008856)
        {
            temp3 = Math.Pow(temp3, 3);
        }
        else
        {
            temp3 = (temp3 - 0.13793103396892548) / 7.787;
        }

        aa = temp1;
        bbb = temp3;
    }

    /// <summary>
    /// Convert custom reading color to DIC color metric
    /// </summary>
    /// <param name="reading">custom reading color</param>
    /// <returns>DIC</returns>
    public static double LinearOffset(double reading)
    {
        double base1 = 650;
        double fixPoint1 = 175.0 / 240.0;
        // Reading 0 gives 650 and reading 240 gives 650 - 175 = 475. InverseLinearOffset maps 475
        // back to 240.
        double ret = base1 - (fixPoint1 * reading);
        return ret;
    }

    /// <summary>
    /// Convert DIC color to custom reading system color metric
    /// </summary>
    /// <param name="reading">Dic color metric</param>
    /// <returns>Custom reading color</returns>
    public static double InverseLinearOffset(double reading)
    {
        double base1 = 650;
        double diffent = base1 - reading;
        double ret = diffent * 240.0 / 175.0;
        return ret;
    }

    /// <summary>
    /// Convert packed ARGB color to byte R, G, B, A components
    /// </summary>
    /// <param name="color">packed ARGB color</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="a">opacity/alpha channel</param>
    public static void IntToArgb(int color, out byte r, out byte g, out byte b, out byte a)
    {
        // Shifting and then casting to byte keeps only the low 8 bits. Sign extension of a
        // negative int (alpha 128 or more) does not affect the result.
        a = (byte)(color >> 24);
        r = (byte)(color >> 16);
        g = (byte)(color >> 8);
        b = (byte)(color);
    }

    /// <summary>
    /// Convert packed ARGB color to byte R, G, B components
    /// </summary>
    /// <param name="color">packed ARGB color</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    public static void IntToRgb(int color, out byte r, out byte g, out byte b)
    {
        r = (byte)(color >> 16);
        g = (byte)(color >> 8);
        b = (byte)(color);
    }

    /// <summary>
    /// Split a packed color whose bytes from high to low hold alpha, red, green and blue
    /// </summary>
    /// <param name="color">packed color</param>
    /// <param name="g">green</param>
    /// <param name="r">red</param>
    /// <param name="a">opacity/alpha channel</param>
    /// <param name="b">blue</param>
    public static void IntToRgbaBytes(int color, out byte g, out byte r, out byte a, out byte b)
    {
        // Same bit layout as IntToArgb; only the parameter order differs.
        g = (byte)(color >> 8);
        r = (byte)(color >> 16);
        a = (byte)(color >> 24);
        b = (byte)color;
    }

    /// <summary>
    /// Convert UInt8 R, G, B, A to PackedARGB format
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="a">opacity/alpha channel</param>
    /// <returns>PackedARGB color value</returns>
    public static int PackArgb(byte r, byte g, byte b, byte a)
    {
        // An alpha of 128 or more sets the sign bit. Opaque black (a 255, r g b 0) packs to
        // -16777216.
        int tmpval = ((a << 24) | (r << 16) | (g << 8) | b);
        return tmpval;
    }

    /// <summary>
    /// Pack G, R, A, B components into a packed ARGB value
    /// </summary>
    /// <param name="g">green</param>
    /// <param name="r">red</param>
    /// <param name="a">opacity/alpha channel</param>
    /// <param name="b">blue</param>
    /// <returns>PackedARGB color value</returns>
    public static int PackInt(byte g, byte r, byte a, byte b)
    {
        // Same layout as PackArgb, so PackInt(g, r, a, b) equals PackArgb(r, g, b, a).
        int tmpval = ((g << 8) | (r << 16) | (a << 24) | b);
        return tmpval;
    }

    /// <summary>
    /// Convert hsv to rgb
    /// </summary>
    /// <param name="h">hue in degrees</param>
    /// <param name="s">saturation in percent</param>
    /// <param name="v">value in percent</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    public static void HsvToRgb(double h, double s, double v, out byte r, out byte g, out byte b)
    {
        double red, green, blue, p, q, t, fraction;
        // Six 60° sectors; the modulo sends h 360 back to sector 0. Hue is in degrees, and s and v
        // are in percent.
        int sector = Convert.ToInt32(Math.Floor(h / 60)) % 6;
        fraction = (h / 60) - Math.Floor(h / 60);
        v = v / 100;
        s = s / 100;
        p = v * (1 - s);
        q = v * (1 - (fraction * s));
        // p is the lowest channel, q falls and t rises across the sector. For h 90, s 100, v 100:
        // sector 1, fraction 0.5, q 0.5, so red is 127.5 and rounds to 128.
        t = v * (1 - ((1 - fraction) * s));
        red = 0;
        green = 0;
        blue = 0;

        switch (sector)
        {
            case 0:
                red = v;
                green = t;
                blue = p;
                break;
            case 1:
                red = q;
                green = v;
                blue = p;
                break;
            case 2:
                red = p;
                green = v;
                blue = t;
                break;
            case 3:
                red = p;
                green = q;
                blue = v;
                break;
            case 4:
                red = t;
                green = p;
                blue = v;
                break;
            case 5:
                red = v;
                green = p;
                blue = q;
                break;
        }

        // Convert.ToByte rounds to nearest, ties to even, and throws OverflowException outside
        // 0..255, so s and v must stay within 0..100.
        r = Convert.ToByte(red * 255);
        g = Convert.ToByte(green * 255);
        b = Convert.ToByte(blue * 255);
    }

    /// <summary>
    /// Convert rgb to hsv
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="h">hue</param>
    /// <param name="s">saturation</param>
    /// <param name="bb">brightness</param>
    public static void RgbToHsv(byte r, byte g, byte b, out double h, out double s, out double bb)
    {
        // Hue comes out in degrees, saturation and brightness in percent.
        byte minVal = Math.Min(r, Math.Min(g, b));
        byte maxVal = Math.Max(r, Math.Max(g, b));

        double delta = maxVal - minVal;

        // Initialize our values...
        h = 0;
        s = 0;
        bb = 0;

        // Calculate the brightness...
        bb = ((long)maxVal / 255.0) * 100;

        // Catch the divide by zero
        if (Math.Abs(delta) < 0.0001)
        {
            h = 0;
            s = 0;
            return;
        }
        else
        {
            // Calculate the saturation and hue...
            s = (delta / (long)maxVal) * 100;
        }

        // Red wins ties for maximum. Tied maxima give the same hue through either formula.
        if (r == maxVal)
        {
            h = (g - b) / delta;
            if (g < b)
            {
                h = h + 6;
            }
        }
        else if (g == maxVal)
        {
            h = 2 + ((b - r) / delta);
        }
        else if (b == maxVal)
        {
            h = 4 + ((r - g) / delta);
        }

        h = h * 60; // Hue is measured in degrees
    }

    /// <summary>
    /// Convert RGB color to hsv
    /// </summary>
    /// <param name="color">color to convert from</param>
    /// <param name="h">hue</param>
    /// <param name="s">saturation</param>
    /// <param name="bb">brightness</param>
    public static void IntToHsv(int color, out double h, out double s, out double bb)
    {
        byte r, g, b, a;
        // Alpha is unpacked only to be dropped.
        IntToArgb(color, out r, out g, out b, out a);
        RgbToHsv(r, g, b, out h, out s, out bb);
    }

    /// <summary>
    /// Convert rgb to cmyk in percent
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="c">cyan in percent</param>
    /// <param name="m">magenta in percent</param>
    /// <param name="y">yellow in percent</param>
    /// <param name="k">key in percent</param>
    public static void RgbToCmykPercent(byte r, byte g, byte b, out double c, out double m, out double y, out double k)
    {
        RgbToCmyk(r, g, b, out c, out m, out y, out k);
        // RgbToCmyk returns components in [0,1], so this gives 0..100.
        k = k * 100;
        c = c * 100;
        y = y * 100;
        m = m * 100;
    }

    /// <summary>
    /// Convert rgb to cmyk bytes
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="c">cyan byte</param>
    /// <param name="m">magenta byte</param>
    /// <param name="y">yellow byte</param>
    /// <param name="k">key byte</param>
    public static void RgbToCmykBytes(byte r, byte g, byte b, out byte c, out byte m, out byte y, out byte k)
    {
        RgbToCmyk(r, g, b, out var tc, out var tm, out var ty, out var tk);
        c = Convert.ToByte(tc * 255);
        m = Convert.ToByte(tm * 255);
        y = Convert.ToByte(ty * 255);
        k = Convert.ToByte(tk * 255);
    }

    /// <summary>
    /// Convert packed ARGB color to alpha and inverted CMYK bytes
    /// </summary>
    /// <param name="rgb">packed ARGB color</param>
    /// <returns>UInt8 array in A, C, M, Y, K order with inverted C, M, Y, K</returns>
    public static byte[] IntToAcmykBytes(int rgb)
    {
        // Alpha is copied from bits 24-31 unchanged. C, M, Y and K are inverted, so 255 means no
        // ink. Opaque white gives five 255 bytes.
        IntToArgb(rgb, out byte r, out byte g, out byte b, out _);
        RgbToCmyk(r, g, b, out double c, out double m, out double y, out double k);
        byte[] tmpvalue = new[] { (byte)(rgb >> 24), Convert.ToByte((1 - c) * 255), Convert.ToByte((1 - m) * 255), Convert.ToByte((1 - y) * 255), Convert.ToByte((1 - k) * 255) };
        return tmpvalue;
    }

    /// <summary>
    /// Convert packed ARGB color to CMYK bytes
    /// </summary>
    /// <param name="rgb">packed ARGB color</param>
    /// <returns>UInt8 array in C, M, Y, K order</returns>
    public static byte[] IntToCmykBytes(int rgb)
    {
        // The top byte (alpha) is ignored.
        RgbToCmyk((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, out double c, out double m, out double y, out double k);
        byte[] tmpvalue = new[] { Convert.ToByte(c * 255), Convert.ToByte(m * 255), Convert.ToByte(y * 255), Convert.ToByte(k * 255) };
        return tmpvalue;
    }

    /// <summary>
    /// Convert rgb to cmyk
    /// </summary>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    /// <param name="cy">cyan</param>
    /// <param name="mg">megenta</param>
    /// <param name="yl">yellow</param>
    /// <param name="kQuantity">black</param>
    public static void RgbToCmyk(byte r, byte g, byte b, out double cy, out double mg, out double yl, out double kQuantity)
    {
        double redVal = Convert.ToDouble(r) / 255;
        double greenVal = Convert.ToDouble(g) / 255;
        double blueVal = Convert.ToDouble(b) / 255;

        // K comes from the brightest channel. (255,128,0) gives k 0, c 0, m ≈ 0.498 and y 1.
        kQuantity = 1 - (Math.Max(blueVal, Math.Max(redVal, greenVal)));

        // For black, 1 - k is 0. This branch avoids the division, and pure black comes out as
        // (1,1,1,1).
        if (Math.Abs(kQuantity - 1) < 0.00001)
        {
            // fix for the divide by zero bug when u is 1
            cy = 1 - redVal;
            mg = 1 - greenVal;
            yl = 1 - blueVal;
        }
        else
        {
            cy = (1 - redVal - kQuantity) / (1 - kQuantity);
            mg = (1 - greenVal - kQuantity) / (1 - kQuantity);
            yl = (1 - blueVal - kQuantity) / (1 - kQuantity);
        }
    }

    /// <summary>
    /// Convert CMYK percentages to RGB
    /// </summary>
    /// <param name="cyan">cyan color component</param>
    /// <param name="magenta">magenta color component</param>
    /// <param name="yellow">yellow color component</param>
    /// <param name="key">up to method caller, weight of the color (darkness)</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    public static void CmykToRgbPercent(double cyan, double magenta, double yellow, double key, out byte r, out byte g, out byte b)
    {
        // Inputs are percent. Values outside 0..100 can push the result past a byte, and
        // Convert.ToByte then throws. c 0, m 100, y 100, k 0 gives (255,0,0).
        double redVal = cyan / (double)100;
        double greenVal = magenta / (double)100;
        double blueVal = yellow / (double)100;
        double kQuantity = key / (double)100;
        r = Convert.ToByte(255 * (1 - redVal) * (1 - kQuantity));
        g = Convert.ToByte(255 * (1 - greenVal) * (1 - kQuantity));
        b = Convert.ToByte(255 * (1 - blueVal) * (1 - kQuantity));
    }

    /// <summary>
    /// Convert CMYK(UInt8) to RGB(UInt8)
    /// </summary>
    /// <param name="cyan">cyan color component</param>
    /// <param name="magenta">magenta color component</param>
    /// <param name="yellow">yellow color component</param>
    /// <param name="key">up to method caller, weight of the color (darkness)</param>
    /// <param name="r">red</param>
    /// <param name="g">green</param>
    /// <param name="b">blue</param>
    public static void CmykToRgb(byte cyan, byte magenta, byte yellow, byte key, out byte r, out byte g, out byte b)
    {
        // Byte inputs map into [0,1], so every product stays within 0..255.
        double redVal = Convert.ToDouble(cyan) / 255;
        double greenVal = Convert.ToDouble(magenta) / 255;
        double blueVal = Convert.ToDouble(yellow) / 255;
        double kQuantity = Convert.ToDouble(key) / 255;
        r = Convert.ToByte(255 * ((1 - redVal) * (1 - kQuantity)));
        g = Convert.ToByte(255 * (1 - greenVal) * (1 - kQuantity));
        b = Convert.ToByte(255 * ((1 - blueVal) * (1 - kQuantity)));
    }

    /// <summary>
    /// Convert Transferfunction byte value to byte value
    /// </summary>
    /// <param name="buffer">The buffer to read the value from.</param>
    /// <param name="index">Within buffer the value is located.</param>
    /// <returns>Returns the value from the buffer</returns>
    public static byte ReadGammaEncodedByte(byte[] buffer, int index)
    {
        int curVal = sizeof(float);
        var dest = new byte[curVal];
        // Needs index + 4 <= buffer length. BitConverter reads the float in the machine's byte
        // order.
        System.Array.Copy(buffer, index, dest, 0, curVal);
        float val = System.BitConverter.ToSingle(dest, 0);
        // The cast truncates rather than rounds.
        return (byte)(255f * (Math.Pow(val, 0.4547069271758437)));
    }

    /// <summary>
    /// Convert Lab to PELVILIA
    /// </summary>
    /// <param name="inLightness">lightness</param>
    /// <param name="inHue">a component</param>
    /// <param name="inChroma">b component</param>
    /// <param name="outX">x position in 3D space</param>
    /// <param name="outY">y position in 3D space</param>
    /// <param name="outZ">z position in 3D space</param>
    /// <param name="whitePoint">white point</param>
    public static void LabToPelvilia(double inLightness, double inHue, double inChroma, out double outX, out double outY, out double outZ, WhitePoint whitePoint)
    {
        // Inverse of PelviliaToLab. Results are multiplied by the white point, so they share its scale.
        double outl = (inLightness + 16) / 116;
        double outa = (inHue / 500) + outl;
        double outb = outl - ((double)inChroma / 200);

        double[] refVal = ColorMatrices.GetWhitePoint(whitePoint);

        double tmpVal = outa * outa * outa;
        double tmp2Val = outb * outb * outb;
        outX = refVal[0] * (tmpVal > 0.008856 ? tmpVal : ((outa - 0.13793103448275862) / 7.787));
        // Y is taken from L directly. 7.9996248 is 903.3 × 0.008856, the L where the cube and the
        // linear segment meet, matching LabCompand.
        outY = refVal[1] * (inLightness > 7.9996247999999985 ? Math.Pow((inLightness + 16) / 116, 3) : (inLightness / 903.3));
        outZ = refVal[2] * (tmp2Val > 0.008856 ? tmp2Val : ((outb - 0.13793103448275862) / 7.787));
    }

    /// <summary>
    /// Convert PELVILIA color to Lab color system
    /// </summary>
    /// <param name="inX">x position in 3D space</param>
    /// <param name="inY">y position in 3D space</param>
    /// <param name="inZ">z position in 3D space</param>
    /// <param name="outL">lightness</param>
    /// <param name="outA">a component</param>
    /// <param name="outB">b component</param>
    /// <param name="whitePoint">white point</param>
    public static void PelviliaToLab(double inX, double inY, double inZ, out double outL, out double outA, out double outB, WhitePoint whitePoint)
    {
        double[] refVal = ColorMatrices.GetWhitePoint(whitePoint);

        // Inputs must share the scale of the white point values for the ratios to be near 1 at
        // white.
        double varX = inX / refVal[0];
        double varY = inY / refVal[1];
        double varZ = inZ / refVal[2];

        varX = LabCompand(varX);
        varY = LabCompand(varY);
        varZ = LabCompand(varZ);

        // Clamps L to be non-negative when Y is negative.
        outL = Math.Max(0, (116 * varY) - 16);
        outA = 500 * (varX - varY);
        outB = 200 * (varY - varZ);
    }

    /// <summary>
    /// Convert PELVILIA into Lab byte value range
    /// </summary>
    /// <param name="inX">x position in 3D space</param>
    /// <param name="inY">y position in 3D space</param>
    /// <param name="inZ">z position in 3D space</param>
    /// <param name="outL">lightness</param>
    /// <param name="outA">a component</param>
    /// <param name="outB">b component</param>
    /// <param name="whitePoint">white point</param>
    public static void PelviliaToLabBytes(double inX, double inY, double inZ, out byte outL, out byte outA, out byte outB, WhitePoint whitePoint)
    {
        PelviliaToLab(inX, inY, inZ, out var doubleL, out var doubleA, out var doubleB, whitePoint);

        // L maps 0..100 onto 0..255, and a and b are offset by 128. L 50 gives 127.5, which rounds
        // to 128; a of -20 gives 108.
        outL = Convert.ToByte(Math.Min(255, Math.Max(0, (doubleL / 100) * 255)));
        outA = Convert.ToByte(Math.Min(255, Math.Max(0, doubleA + 128)));
        outB = Convert.ToByte(Math.Min(255, Math.Max(0, doubleB + 128)));
    }

    /// <summary>
    /// Gets the channel byte reader for the given bits per sample
    /// </summary>
    /// <param name="bitsPerSample">bits per sample</param>
    /// <returns>The reader</returns>
    internal static CombineFunc<byte[], int, byte> GetByteReader(int bitsPerSample)
    {
        // 32 bits per sample reads a float, 16 reads a two-byte word, and any other value reads a
        // single byte.
        if (bitsPerSample == 32)
        {
            // The cache is unsynchronised. Concurrent first calls may each create a delegate, but
            // both wrap the same method.
            if (CachedDelegates.ReaderFor32 == null)
            {
                CachedDelegates.ReaderFor32 = new CombineFunc<byte[], int, byte>(ReadFloatChannel);
            }

            return CachedDelegates.ReaderFor32;
        }

        if (bitsPerSample == 16)
        {
            if (CachedDelegates.ReaderFor16 == null)
            {
                CachedDelegates.ReaderFor16 = new CombineFunc<byte[], int, byte>(ReadWordChannel);
            }

            return CachedDelegates.ReaderFor16;
        }

        if (CachedDelegates.ReaderDefault == null)
        {
            CachedDelegates.ReaderDefault = new CombineFunc<byte[], int, byte>(ReadByteChannel);
        }

        return CachedDelegates.ReaderDefault;
    }

    /// <summary>
    /// Gets the channel writer for the given bits per sample
    /// </summary>
    /// <param name="bitsPerSample">bits per sample</param>
    /// <returns>The writer</returns>
    internal static DoubleWriter<byte[], double, int> GetDoubleWriter(int bitsPerSample)
    {
        if (bitsPerSample == 16)
        {
            if (CachedDelegates.WriterFor16 == null)
            {
                CachedDelegates.WriterFor16 = new DoubleWriter<byte[], double, int>(WriteWordChannel);
            }

            return CachedDelegates.WriterFor16;
        }

        if (CachedDelegates.WriterDefault == null)
        {
            CachedDelegates.WriterDefault = new DoubleWriter<byte[], double, int>(WriteByteChannel);
        }

        return CachedDelegates.WriterDefault;
    }

    private static double ToLinear(double value)
    {
        // sRGB decoding: a linear segment at or below 0.04045 and a 2.4 power curve above it.
        if (value <= 0.04045)
        {
            return value / 12.9232102;
        }

        return Math.Pow((value + 0.055) / 1.055, 2.4);
    }

    private static double LabCompand(double value)
    {
        // Below the threshold a linear segment replaces the cube root, keeping the slope finite
        // near zero.
        if (value > 0.008856)
        {
            return Math.Pow(value, 1.0 / 3.0);
        }

        return ((903.3 * value) + 16) / 116;
    }

    private static byte ReadFloatChannel(byte[] buffer, int index)
    {
        return ReadGammaEncodedByte(buffer, index);
    }

    private static byte ReadWordChannel(byte[] buffer, int index)
    {
        // The byte at index + 1 is the whole part and the byte at index adds a fraction of /255.
        // Bytes [128, 100] give 100.502, which rounds to 101.
        double value = buffer[index + 1];
        value += buffer[index] / 255.0;
        return (byte)Math.Min(255, Math.Max(0, Math.Round(value)));
    }

    private static byte ReadByteChannel(byte[] buffer, int index)
    {
        return buffer[index];
    }

    private static void WriteWordChannel(byte[] buffer, double value, int index)
    {
        // Counterpart of ReadWordChannel: the whole part goes to index + 1 and the fraction × 255
        // to index. 100.5 writes high 100 and low 128.
        value = value < 0 ? 0 : (value > 255 ? 255 : value);
        byte high = (byte)value;
        byte low = (byte)Math.Round((value % 1) * 255);
        buffer[index] = low;
        buffer[index + 1] = high;
    }

    private static void WriteByteChannel(byte[] buffer, double value, int index)
    {
        // Clamped, then truncated: 12.9 is written as 12.
        value = value < 0 ? 0 : (value > 255 ? 255 : value);
        buffer[index] = (byte)value;
    }

    /// <summary>
    /// Lazily created delegates shared by every caller, so each reader or writer is allocated at
    /// most once in the usual case.
    /// </summary>
    private static class CachedDelegates
    {
        public static CombineFunc<byte[], int, byte> ReaderFor32;
        public static CombineFunc<byte[], int, byte> ReaderFor16;
        public static CombineFunc<byte[], int, byte> ReaderDefault;
        public static DoubleWriter<byte[], double, int> WriterFor16;
        public static DoubleWriter<byte[], double, int> WriterDefault;
    }
}
