/*
 * Turns packed pixels of a numbered palette type into four-byte output pixels. ConvertToBgra32
 * maps the palette type to a ColorModels value with GetColorModel. GetConverter then picks a
 * ColorConverter delegate that decodes one pixel's bytes into three integers by position. Each
 * output pixel is those three values in reverse order, followed by 255. The only shared state is
 * the lookup table that the CMYK255 converter loads on first use.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;

internal sealed partial class ColorConversion3
{
    /// <summary>
    /// Values 1 to 12 map to a model, and 10 and 11 both give YIQ255. Any other value, including 0
    /// and negatives, returns Invalid, which GetConverter rejects.
    /// </summary>
    public static ColorModels GetColorModel(int value)
    {
        switch (value)
        {
            case 0x00000001:
                return ColorModels.Pantone;
            case 0x00000002:
                return ColorModels.CMYK;
            case 0x00000003:
                return ColorModels.CMYK255;
            case 0x00000004:
                return ColorModels.CMY;
            case 0x00000005:
                return ColorModels.RGB;
            case 0x00000006:
                return ColorModels.HSB;
            case 0x00000007:
                return ColorModels.HLS;
            case 0x00000008:
                return ColorModels.BW;
            case 0x00000009:
                return ColorModels.Gray;
            case 0x0000000A:
            case 0x0000000B:
                return ColorModels.YIQ255;
            case 0x0000000C:
                return ColorModels.LAB;
        }
        return ColorModels.Invalid;
    }

    /// <summary>
    /// Writes count pixels of four bytes each into dst from dstIndex, so dst needs 4 * count bytes
    /// there, and src must hold the bytes that each converter reads.
    /// </summary>
    public static unsafe void ConvertToBgra32(byte[] src, int index, int count, int bits, int paletteType, byte* dst, int dstIndex)
    {
        // Palette type 1 at 24 bits never reaches a converter: the three source bytes are copied
        // in stored order and 255 is appended.
        if ((paletteType == 1) && (bits == 24))
        {
            while (count-- > 0)
            {
                dst[dstIndex++] = src[index++];
                dst[dstIndex++] = src[index++];
                dst[dstIndex++] = src[index++];
                dst[dstIndex++] = 0xFF;
            }
            return;
        }

        // Only whole-byte depths of 8 or more pass; 4 or 12 throws, while 24 or 32 are accepted.
        if ((bits < 8) || ((bits % 8) > 0))
        {
            throw new System.NotSupportedException("Bit Depth : " + bits);
        }

        // The index advances by size whatever the converter reads, so at 32 bits an RGB converter
        // reads three bytes and skips the fourth.
        int size = bits / 8;
        var converter = GetConverter(GetColorModel(paletteType));
        while (count-- > 0)
        {
            int A, B, C;
            // The first out value lands in the pixel's third byte and the third out value in its
            // first, whatever the converter names them.
            converter(src, index, out A, out B, out C);
            // The byte casts keep only the low eight bits, so results outside 0..255 wrap rather
            // than saturate.
            dst[dstIndex++] = (byte)C; //B
            dst[dstIndex++] = (byte)B; //G
            dst[dstIndex++] = (byte)A; //R
            dst[dstIndex++] = 0xFF; //A
            index += size;
        }
    }

    /// <summary>
    /// LAB255 and BGR can only be reached through a direct call, because GetColorModel never
    /// returns them.
    /// </summary>
    public static ColorConverter GetConverter(ColorModels mode)
    {
        switch (mode)
        {
            case ColorModels.Pantone:
                return Pantone2Rgb32;
            case ColorModels.CMYK:
                return Cmyk2Rgb32;
            case ColorModels.CMYK255:
                return Cmyk255ToRgb;
            case ColorModels.CMY:
                return Cmy2Rgb32;
            case ColorModels.RGB:
                return Rgb2Rgb32;
            case ColorModels.HSB:
                return Hsb2Rgb;
            case ColorModels.HLS:
                return Hls2Rgb;
            case ColorModels.BW:
            case ColorModels.Gray:
                return Gray2Rgb32;
            case ColorModels.YIQ255:
                return YIQ2Rgb;
            case ColorModels.LAB:
                return LAB2Rgb;
            case ColorModels.LAB255:
                return LAB2255Rgb;
            case ColorModels.BGR:
                return Bgr2Rgb32;
            default:
                throw new System.NotSupportedException(string.Format("Color Model : {0} is not supported.", mode));
        }
    }

    #region Quavalior
    private static void Pantone2Rgb32(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        throw new System.NotSupportedException("Pantone is not supported.");
    }

    private static void Cmyk2Rgb32(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        // Channels are on a 0..100 scale and inverted. With C=50 and K=0, c=50 and k=100, giving
        // 50*100*255/10000 = 127 after integer division. K=100 zeroes all three values, and bytes
        // above 100 give negative terms.
        const int MaxValue = 100;
        int c = MaxValue - pcSrc[offsetSrc];
        int m = MaxValue - pcSrc[offsetSrc + 1];
        int y = MaxValue - pcSrc[offsetSrc + 2];
        int k = MaxValue - pcSrc[offsetSrc + 3];
        B32 = c * k * 255 / (MaxValue * MaxValue);
        G32 = m * k * 255 / (MaxValue * MaxValue);
        R32 = y * k * 255 / (MaxValue * MaxValue);
    }

    private static void Cmyk255ToRgb(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32)
    {
        // The table is created and loaded on first use and then reused for every later pixel.
        if (_colorConverter == null)
        {
            _colorConverter = new PantoneTable();
            _colorConverter.Load();
        }
        byte[] rgb = _colorConverter.Lookup(new byte[] { pcSrc[offsetSrc], pcSrc[offsetSrc + 1], pcSrc[offsetSrc + 2], pcSrc[offsetSrc + 3] });
        R32 = rgb[0];
        G32 = rgb[1];
        B32 = rgb[2];
    }

    private static void Cmy2Rgb32(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        const int MaxValue = 255;

        B32 = MaxValue - pcSrc[offsetSrc];
        G32 = MaxValue - pcSrc[offsetSrc + 1];
        R32 = MaxValue - pcSrc[offsetSrc + 2];
    }

    private static void Rgb2Rgb32(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        B32 = pcSrc[offsetSrc];
        G32 = pcSrc[offsetSrc + 1];
        R32 = pcSrc[offsetSrc + 2];
    }

    private static void Bgr2Rgb32(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32)
    {
        R32 = pcSrc[offsetSrc + 2];
        G32 = pcSrc[offsetSrc + 1];
        B32 = pcSrc[offsetSrc];
    }

    private static void Hsb2Rgb(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        //H:0~65535, S和B:0L~255L
        const double colorBase = 255d;
        // The hue is read as 16 bits from the first two bytes in the machine's byte order.
        ushort hue = System.BitConverter.ToUInt16(pcSrc, offsetSrc);
        byte sat = pcSrc[offsetSrc + 2];
        byte bright = pcSrc[offsetSrc + 3];

        // s is the chroma and l is the minimum channel level. With sat and bright both 255, s=1
        // and l=0, which gives a fully saturated hue.
        var s = sat * bright / colorBase / colorBase;
        var l = bright / colorBase - s;
        ConvertHueToRgb(hue, s, l, out B32, out G32, out R32);
    }

    private static void Hls2Rgb(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        const double colorBase = 255d;
        ushort hue = System.BitConverter.ToUInt16(pcSrc, offsetSrc);
        byte lightness = pcSrc[offsetSrc + 2];
        byte satuation = pcSrc[offsetSrc + 3];

        // Chroma is (1 - |2L - 1|) times saturation, and the offset is L minus half the chroma.
        // For L=128 and S=255 these come to about 0.996 and 0.004.
        var s = (1 - Math.Abs(2 * lightness / colorBase - 1)) * satuation / colorBase;
        var l = lightness / colorBase - s / 2;
        ConvertHueToRgb(hue, s, l, out B32, out G32, out R32);
    }

    /// <summary>
    /// Compares h as degrees over six 60-degree sectors, so any hue of 300 or more falls into the
    /// last sector. c goes on the dominant channel and X on the second, then m is added to all
    /// three before scaling by 255.
    /// </summary>
    private static void ConvertHueToRgb(ushort h, double c, double m, out int R32, out int G32, out int B32)
    {
        // For h=90, (90/60) % 2 = 1.5, so X = c * 0.5, and the 60..120 branch sets g=c and r=X.
        double X = (double)(c * (1 - Math.Abs(((h / 60.0) % 2) - 1)));
        double r = 0, g = 0, b = 0;

        if (h < 60)
        {
            r = (double)c;
            g = (double)X;
        }
        else if (h < 120)
        {
            g = (double)c;
            r = (double)X;
        }
        else if (h < 180)
        {
            g = (double)c;
            b = (double)X;
        }
        else if (h < 240)
        {
            b = (double)c;
            g = (double)X;
        }
        else if (h < 300)
        {
            b = (double)c;
            r = (double)X;
        }
        else
        {
            r = (double)c;
            b = (double)X;
        }
        // Results leave by position as red, green, blue, so a caller's first out holds red even
        // when that caller names it B32.
        R32 = (int)((r + m) * 255);
        G32 = (int)((g + m) * 255);
        B32 = (int)((b + m) * 255);
    }

    private static void Gray2Rgb32(byte[] pcSrc, int offsetSrc, out int B32, out int G32, out int R32)
    {
        B32 = G32 = R32 = pcSrc[offsetSrc];
    }

    private static void YIQ2Rgb(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32)
    {
        var byteRange = DoubleRange.CreateByteRange();
        var unitRange = DoubleRange.CreateUnitRange();
        var r0 = DoubleRange.Remap(pcSrc[offsetSrc], byteRange, unitRange);
        var iy = DoubleRange.Remap(pcSrc[offsetSrc + 1], byteRange, new DoubleRange(-0.5957, 0.5957));
        var qq = DoubleRange.Remap(pcSrc[offsetSrc + 2], byteRange, new DoubleRange(-0.5226, 0.5226));
        // These are the YIQ-to-RGB coefficients. Each result is clamped to the unit range before
        // it is remapped to bytes, so out-of-range colours saturate.
        var r = r0 + 0.956 * iy + 0.619 * qq;
        var g = r0 - 0.272 * iy - 0.647 * qq;
        var b = r0 - 1.106 * iy + 1.703 * qq;
        R32 = (int)DoubleRange.Remap(unitRange.Clamp(r), unitRange, byteRange);
        G32 = (int)DoubleRange.Remap(unitRange.Clamp(g), unitRange, byteRange);
        B32 = (int)DoubleRange.Remap(unitRange.Clamp(b), unitRange, byteRange);
    }

    private static void LAB2Rgb(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32)
    {
        // L is used as the raw byte with no scaling, while a and b are read as signed values.
        var l = (uint)pcSrc[offsetSrc];
        sbyte a = (sbyte)pcSrc[offsetSrc + 1];
        sbyte b = (sbyte)pcSrc[offsetSrc + 2];
        // Inverts the CIE Lab encoding to XYZ against the D65 white point, then applies the linear
        // sRGB matrix.
        double FY = ((l + 16.0) / 116.0);
        double FX = a / 500.0 + FY;
        double FZ = FY - b / 200.0;
        double XR = InverseG(FX) * 95.047 / 100.0;
        FY = InverseG(FY);
        FZ = InverseG(FZ) * 108.883 / 100.0;
        var rr = XR * 3.2406 + FY * -1.5372 + FZ * -0.4986;
        var gg = XR * -0.9689 + FY * 1.8758 + FZ * 0.0415;
        var bb = XR * 0.0557 + FY * -0.2040 + FZ * 1.0570;
        // With L=100 and a=b=0, XYZ is about (0.950, 1, 1.089) and each channel comes out near
        // 1.0, so the result is white 255. Clamping catches values below 0 and above 255.
        rr = EncodeNonlinearRGB(rr) * 255.0;
        gg = EncodeNonlinearRGB(gg) * 255.0;
        bb = EncodeNonlinearRGB(bb) * 255.0;
        var lookupTable = DoubleRange.CreateByteRange();
        R32 = (int)lookupTable.Clamp(rr);
        G32 = (int)lookupTable.Clamp(gg);
        B32 = (int)lookupTable.Clamp(bb);
    }

    private static void LAB2255Rgb(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32)
    {
        // L is scaled by 0.392 and truncated, so 255 becomes 99. a and b are read as signed
        // -128..127, as in LAB2Rgb.
        var l = (byte)(pcSrc[offsetSrc] * 0.392);
        sbyte a = (sbyte)pcSrc[offsetSrc + 1];
        sbyte b = (sbyte)pcSrc[offsetSrc + 2];
        double FY = ((l + 16.0) / 116.0);
        double FX = a / 500.0 + FY;
        double FZ = FY - b / 200.0;
        double XR = InverseG(FX) * 95.047 / 100.0;
        FY = InverseG(FY);
        FZ = InverseG(FZ) * 108.883 / 100.0;
        var rr = XR * 3.2406 + FY * -1.5372 + FZ * -0.4986;
        var gg = XR * -0.9689 + FY * 1.8758 + FZ * 0.0415;
        var bb = XR * 0.0557 + FY * -0.2040 + FZ * 1.0570;
        rr = EncodeNonlinearRGB(rr) * 255.0;
        gg = EncodeNonlinearRGB(gg) * 255.0;
        bb = EncodeNonlinearRGB(bb) * 255.0;
        var lookupTable = DoubleRange.CreateByteRange();
        R32 = (int)lookupTable.Clamp(rr);
        G32 = (int)lookupTable.Clamp(gg);
        B32 = (int)lookupTable.Clamp(bb);
    }

    /// <summary>
    /// Cubes y above the 0.008856 threshold and uses the linear segment below it, so y = 16/116
    /// returns 0.
    /// </summary>
    private static double InverseG(double y)
    {
        var x = y * y * y;
        if (x > 0.008856)
        {
            return x;
        }
        else
        {
            return (y - 16.0 / 116.0) / 7.787;
        }
    }

    /// <summary>
    /// This is the sRGB transfer curve: x=1 gives 1.055 - 0.055 = 1, and negative x stays negative
    /// until clamped.
    /// </summary>
    private static double EncodeNonlinearRGB(double x)
    {
        if (x > 0.0031308)
        {
            return 1.055 * Math.Pow(x, 1.0 / 2.4) - 0.055;
        }
        else
        {
            return 12.92 * x;
        }
    }
    #endregion

    public delegate void ColorConverter(byte[] pcSrc, int offsetSrc, out int R32, out int G32, out int B32);
}
