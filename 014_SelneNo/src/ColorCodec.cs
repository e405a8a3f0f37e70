/*
 * Converts between Color values and a big-endian color record. ReadChunk reads an unsigned 16-bit
 * color model id at offset 0, decodes the components that follow from offset 2 into an RGB Color,
 * and wraps both in a ColorPaletteRecord2. EncodeColor writes only the components, starting at
 * offset 0, into a new 8-byte array. An unknown model throws ArgumentOutOfRangeException in either
 * direction. Most components use the full 0–65535 range, while Lab and the grayscale writer use
 * fixed scales of 100 and 10000.
 */
using System;
using SelneNo;

[LabelAttribute]
internal sealed class ColorCodec : IChunkReader2
{
    public ColorCodec() {}

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        return 1010;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        ColorModel colorSpace = (ColorModel)(BigEndianConverter.ReadBigEndianUInt16(data, 0));
        Color color;
        switch (colorSpace)
        {
            case ColorModel.RGB:
                color = ReadRgb(data);
                break;

            case ColorModel.HSB:
                color = ReadHsb(data);
                break;

            case ColorModel.CMYK:
                color = ReadCmyk(data);
                break;

            case ColorModel.Lab:
                color = ReadLab(data);
                break;

            case ColorModel.GrayScale:
                color = ReadGrayscale(data);
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522748684), StringTable.GetString(1522748927) + colorSpace.ToString());
        }
        ColorPaletteRecord2 record = new ColorPaletteRecord2();
        record.ColorMode = colorSpace;
        record.FillColor = color;
        return record;
    }

    internal static byte[] EncodeColor(
        ColorModel colorSpace,
        Color color)
    {
        byte[] data = new byte[8];
        switch (colorSpace)
        {
            case ColorModel.RGB:
                WriteRgb(data, color);
                break;

            case ColorModel.HSB:
                WriteHsb(data, color);
                break;

            case ColorModel.CMYK:
                WriteCmyk(data, color);
                break;

            case ColorModel.Lab:
                WriteLab(data, color);
                break;

            case ColorModel.GrayScale:
                WriteGrayscale(data, color);
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522748861), StringTable.GetString(1522748927) + colorSpace.ToString());
        }
        return data;
    }

    private static Color ReadRgb(byte[] data)
    {
        // Example: a stored 0x8000 (32768) gives 32768 / 65535 * 255 = 127.50 after rounding, and
        // the int cast truncates it to 127.
        double r = ReadComponent(data, 2, 255.0);
        double g = ReadComponent(data, 4, 255.0);
        double b = ReadComponent(data, 6, 255.0);
        return Color.FromArgb(((int)(r)), ((int)(g)), ((int)(b)));
    }

    private static Color ReadHsb(byte[] data)
    {
        double h = ReadComponent(data, 2, 360.0);
        double s = ReadComponent(data, 4, 100.0);
        double b = ReadComponent(data, 6, 100.0);
        byte r;
        byte g;
        byte bb;
        ColorConverter.HsvToRgb(h, s, b, out r, out g, out bb);
        return Color.FromArgb(((int)(r)), ((int)(g)), ((int)(bb)));
    }

    private static Color ReadCmyk(byte[] data)
    {
        // The stored values are inverted: a stored 65535 gives 100 - 100 = 0, and a stored 0 gives
        // 100. The four components sit at offsets 2 to 9, so this path reads ten bytes.
        double c = 100.0 - ReadComponent(data, 2, 100.0);
        double m = 100.0 - ReadComponent(data, 4, 100.0);
        double yy = 100.0 - ReadComponent(data, 6, 100.0);
        double k = 100.0 - ReadComponent(data, 8, 100.0);
        byte r;
        byte g;
        byte b;
        ColorConverter.CmykToRgb(c, m, yy, k, out r, out g, out b);
        return Color.FromArgb(((int)(r)), ((int)(g)), ((int)(b)));
    }

    private static Color ReadLab(byte[] data)
    {
        // Lab components are signed and stored as hundredths, so 5000 becomes 50.0 and -2000
        // becomes -20.0. They are converted to RGB through the D65 white point.
        double l = BigEndianConverter.ReadBigEndianInt16(data, 2) / 100.0;
        double a = BigEndianConverter.ReadBigEndianInt16(data, 4) / 100.0;
        double b = BigEndianConverter.ReadBigEndianInt16(data, 6) / 100.0;
        double x;
        double yy;
        double z;
        ColorConverter.LabToPelvilia(l, a, b, out x, out yy, out z, WhitePoint.D65);
        byte r;
        byte g;
        byte bb;
        ColorConverter.PelviliaToRgb(x, yy, z, out r, out g, out bb, WhitePoint.D65);
        return Color.FromArgb(((int)(r)), ((int)(g)), ((int)(bb)));
    }

    private static Color ReadGrayscale(byte[] data)
    {
        // With max 65535, ReadComponent returns the raw value, which is then read on a 0–10000
        // scale: 10000 gives 255, and 5000 gives 127.5, truncated to 127.
        double value = ReadComponent(data, 2, ushort.MaxValue) / 10000;
        value *= 255;
        return Color.FromArgb(((int)(value)), ((int)(value)), ((int)(value)));
    }

    private static void WriteRgb(byte[] data, Color color)
    {
        // Scaling by 65535 / 255 = 257 maps 128 to 32896. The unchecked short cast keeps the bit
        // pattern, so values above 32767 are still written as the intended unsigned bytes; for
        // example, 65535 is written as FF FF.
        double r = color.R / 255.0 * ushort.MaxValue;
        double g = color.G / 255.0 * ushort.MaxValue;
        double bb = color.B / 255.0 * ushort.MaxValue;
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(r)), data, 0);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(g)), data, 2);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(bb)), data, 4);
    }

    private static void WriteHsb(byte[] data, Color color)
    {
        double h;

        double s;

        double v;
        ColorConverter.RgbIntToHsv(color.ToArgb(), out h, out s, out v);
        // Rounding to whole degrees and percent happens before scaling, so a hue of 360 writes
        // 65535 and a hue of 180 writes 32767.
        h = Math.Round(h);
        s = Math.Round(s);
        v = Math.Round(v);
        h = h / 360.0 * ushort.MaxValue;
        s = s / 100.0 * ushort.MaxValue;
        v = v / 100.0 * ushort.MaxValue;
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(h)), data, 0);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(s)), data, 2);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(v)), data, 4);
    }

    private static void WriteCmyk(byte[] data, Color color)
    {
        double c;

        double m;

        double yy;

        double k;
        ColorConverter.RgbToCmykNormalized(color.R, color.G, color.B, out c, out m, out yy, out k);
        // Written inverted, matching ReadCmyk: a component of 0 writes 65535 and a component of 1
        // writes 0.
        c = (1 - c) * ushort.MaxValue;
        m = (1 - m) * ushort.MaxValue;
        yy = (1 - yy) * ushort.MaxValue;
        k = (1 - k) * ushort.MaxValue;
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(c)), data, 0);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(m)), data, 2);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(yy)), data, 4);
        BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(ushort)(k)), data, 6);
    }

    private static void WriteLab(byte[] data, Color color)
    {
        double l;

        double x;

        double y;

        double z;

        double a;

        double bb;
        // The first call's outputs land in z, a and bb, and PelviliaToLab then fills l, x and y,
        // so x and y hold the second and third Lab components.
        ColorConverter.RgbToPelvilia(color.R, color.G, color.B, out z, out a, out bb, WhitePoint.D65);
        ColorConverter.PelviliaToLab(z, a, bb, out l, out x, out y, WhitePoint.D65);
        // Each value is rounded to whole units and multiplied by 100, the inverse of the division
        // in ReadLab: 53.4 is stored as 5300.
        l = Math.Round(l) * 100;
        x = Math.Round(x) * 100;
        y = Math.Round(y) * 100;
        BigEndianConverter.WriteBytesBigEndianInt16(((short)(l)), data, 0);
        BigEndianConverter.WriteBytesBigEndianInt16(((short)(x)), data, 2);
        BigEndianConverter.WriteBytesBigEndianInt16(((short)(y)), data, 4);
    }

    private static void WriteGrayscale(byte[] data, Color color)
    {
        // Luma is scaled to 0–10000, the scale ReadGrayscale expects. White gives 10000 and reads
        // back as 255, while (128, 128, 128) gives 5019 and reads back as 127.
        BigEndianConverter.WriteBytesBigEndianInt16(((short)(((0.2126 * color.R) + ((0.7152 * color.G) + (0.0722 * color.B))) / 255.0 * 10000)), data, 0);
    }

    private static double ReadComponent(
        byte[] data,
        int index,
        double max)
    {
        return Math.Round((BigEndianConverter.ReadBigEndianUInt16(data, index) / (double)ushort.MaxValue) * max, 2);
    }
}
