/*
 * Converts between a color record of big-endian 16-bit words and a SelneNo.Color. DecodeColor
 * reads the color-space word at offset 0 and hands the bytes to the matching private decoder. That
 * decoder reads components from offset 2 onward, through ReadScaled or signed 16-bit reads, and
 * DecodeColor wraps the result with its space in a ColorSettings. EncodeColor goes the other way,
 * writing components into a fresh 8-byte buffer from offset 0. HSB, CMYK and Lab pass through
 * ColorConverter. The class keeps no fields, so its methods can be called in any order.
 */
using System;

[Tag]
internal sealed class ColorSpaceCodec
    : ChannelInfoBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetFormatCode()
    {
        return 1010;
    }
    public PsdResource DecodeColor(byte[] data)
    {
        // The first word picks the decoder; data must also hold every component that decoder
        // reads, up to 10 bytes in all for CMYK.
        ColorModel2 colorSpace = (ColorModel2)ByteOrderConverter.ReadUInt16BigEndian(data, 0);
        SelneNo.Color color;
        switch (colorSpace)
        {
            case ColorModel2.RGB:
                {
                    color = DecodeRgb(data);
                    break;
                }
            case ColorModel2.HSB:
                {
                    color = DecodeHsb(data);
                    break;
                }
            case ColorModel2.CMYK:
                {
                    color = DecodeCmyk(data);
                    break;
                }
            case ColorModel2.Lab:
                {
                    color = DecodeLab(data);
                    break;
                }
            case ColorModel2.GrayScale:
                {
                    color = DecodeGray(data);
                    break;
                }
            default:
                {
                    // Any space other than the five handled ones throws, with
                    // colorSpace.ToString() appended to the message.
                    throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312871928), StringDecoder.DecodeString(312871817) + colorSpace.ToString());
                }
        }

        // The result keeps the space that was read alongside the color, so the source model is not
        // lost even though the color is already RGB.
        ColorSettings settings = new ColorSettings();
        settings.ColorSpace = colorSpace;
        settings.Color = color;
        return settings;
    }
    internal static byte[] EncodeColor(ColorModel2 colorSpace, SelneNo.Color color)
    {
        // Eight bytes give four 16-bit slots: CMYK fills all four, RGB, HSB and Lab three, and
        // gray one; unwritten slots stay zero. Unlike DecodeColor's input, no color-space word is
        // stored here.
        byte[] buffer = new byte[8];
        // The body runs once: each case's break leaves only the switch, and the break after the
        // switch leaves the loop.
        while (true)
        {
            switch (colorSpace)
            {
                case ColorModel2.RGB:
                    {
                        EncodeRgb(buffer, color);
                        break;
                    }
                case ColorModel2.HSB:
                    {
                        EncodeHsb(buffer, color);
                        break;
                    }
                case ColorModel2.CMYK:
                    {
                        EncodeCmyk(buffer, color);
                        break;
                    }
                case ColorModel2.Lab:
                    {
                        EncodeLab(buffer, color);
                        break;
                    }
                case ColorModel2.GrayScale:
                    {
                        EncodeGray(buffer, color);
                        break;
                    }
                default:
                    {
                        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312871755), StringDecoder.DecodeString(312871817) + colorSpace.ToString());
                    }
            }

            break;
        }

        return buffer;
    }
    private static SelneNo.Color DecodeRgb(byte[] data)
    {
        double green, blue;
        // Each component is scaled to 0–255 by ReadScaled and truncated by the int cast; e.g.
        // 32768 gives 127.50 after rounding, so red becomes 127.
        double red = ReadScaled(data, 2, 255);
        double greenValue = ReadScaled(data, 4, 255);
        green = greenValue;
        double blueValue = ReadScaled(data, 6, 255);
        blue = blueValue;
        SelneNo.Color color = SelneNo.Color.FromArgb((int)red, (int)green, (int)blue);
        return color;
    }
    private static SelneNo.Color DecodeHsb(byte[] data)
    {
        double saturation, brightness;
        // Hue is scaled to 0–360 and saturation and brightness to 0–100 before HsvToRgb turns them
        // into bytes.
        double hue = ReadScaled(data, 2, 360);
        double saturationValue = ReadScaled(data, 4, 100);
        saturation = saturationValue;
        double brightnessValue = ReadScaled(data, 6, 100);
        brightness = brightnessValue;
        byte red;
        byte green;
        byte blue;
        ColorConverter.HsvToRgb(hue, saturation, brightness, out red, out green, out blue);
        SelneNo.Color color = SelneNo.Color.FromArgb((int)red, (int)green, (int)blue);
        return color;
    }
    private static SelneNo.Color DecodeCmyk(byte[] data)
    {
        double magenta, yellow, black;
        double cyanValue = ReadScaled(data, 2, 100);
        double magentaValue = ReadScaled(data, 4, 100);
        // Stored components are inverted, so each percentage is taken from 100; a stored 65535
        // reads as 100 and becomes 0. Cyan gets the same step inline in the call below.
        double magentaInverted = 100.0d - magentaValue;
        magenta = magentaInverted;
        double yellowValue = ReadScaled(data, 6, 100);
        double yellowInverted = 100.0d - yellowValue;
        yellow = yellowInverted;
        // Black sits at offset 8, so CMYK data needs at least 10 bytes.
        double blackValue = ReadScaled(data, 8, 100);
        double blackInverted = 100.0d - blackValue;
        black = blackInverted;
        byte red;
        byte green;
        byte blue;
        ColorConverter.CmykToRgbPercent(100.0d - cyanValue, magenta, yellow, black, out red, out green, out blue);
        SelneNo.Color color = SelneNo.Color.FromArgb((int)red, (int)green, (int)blue);
        return color;
    }
    private static SelneNo.Color DecodeLab(byte[] data)
    {
        double a, b;
        // Lab components are signed 16-bit values in hundredths, read without ReadScaled; e.g.
        // 5000 gives 50.0 and -1250 gives -12.5.
        double lightnessValue = ByteOrderConverter.ReadInt16BigEndian(data, 2);
        double lightness = lightnessValue / 100.0d;
        double aValue = ByteOrderConverter.ReadInt16BigEndian(data, 4);
        double aScaled = aValue / 100.0d;
        a = aScaled;
        double bValue = ByteOrderConverter.ReadInt16BigEndian(data, 6);
        double bScaled = bValue / 100.0d;
        b = bScaled;
        double x;
        double y;
        double z;
        // Lab goes to Pelvilia x, y, z and then to RGB, both steps using the D65 white point so
        // they agree.
        ColorConverter.LabToPelvilia(lightness, a, b, out x, out y, out z, WhitePoint.D65);
        byte red;
        byte green;
        byte blue;
        ColorConverter.PelviliaToRgb(x, y, z, out red, out green, out blue, WhitePoint.D65);
        SelneNo.Color color = SelneNo.Color.FromArgb((int)red, (int)green, (int)blue);
        return color;
    }
    private static SelneNo.Color DecodeGray(byte[] data)
    {
        double gray;
        // A scale of 65535 makes ReadScaled return the raw word; dividing by 10000 and multiplying
        // by 255 maps 0–10000 onto 0–255. For example, 5000 gives 0.5, then 127.5, which is
        // truncated to 127.
        double value = ReadScaled(data, 2, 65535);
        gray = value / 10000.0d;
        gray *= 255.0d;
        SelneNo.Color color = SelneNo.Color.FromArgb((int)gray, (int)gray, (int)gray);
        return color;
    }
    private static void EncodeRgb(byte[] buffer, SelneNo.Color color)
    {
        // Each byte is stretched to 0–65535 by a factor of 257; e.g. 128 gives 32896.
        double red = color.R / 255.0d * 65535.0d;
        double green = color.G / 255.0d * 65535.0d;
        double blue = color.B / 255.0d * 65535.0d;
        // Casting through ushort and then unchecked to short keeps the 16-bit pattern for values
        // above 32767; e.g. 65535 is written as -1, whose bytes are 0xFFFF.
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)red), buffer, 0);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)green), buffer, 2);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)blue), buffer, 4);
    }
    private static void EncodeHsb(byte[] buffer, SelneNo.Color color)
    {
        double hue, saturation, brightness;
        ColorConverter.IntToHsv(color.ToArgb(), out hue, out saturation, out brightness);
        // Components are rounded to whole degrees and percents first and then scaled to 0–65535;
        // e.g. hue 180 gives 32767.5, which the cast truncates to 32767.
        hue = System.Math.Round(hue);
        saturation = System.Math.Round(saturation);
        brightness = System.Math.Round(brightness);
        hue = hue / 360.0d * 65535.0d;
        saturation = saturation / 100.0d * 65535.0d;
        brightness = brightness / 100.0d * 65535.0d;
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)hue), buffer, 0);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)saturation), buffer, 2);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)brightness), buffer, 4);
    }
    private static void EncodeCmyk(byte[] buffer, SelneNo.Color color)
    {
        double cyan, magenta, yellow, black;
        ColorConverter.RgbToCmyk(color.R, color.G, color.B, out cyan, out magenta, out yellow, out black);
        // Each component is stored inverted as (1 - value) × 65535, matching the inverted storage
        // DecodeCmyk reads; a component of 0 is written as 65535.
        cyan = (1 - cyan) * 65535.0d;
        magenta = (1 - magenta) * 65535.0d;
        yellow = (1 - yellow) * 65535.0d;
        black = (1 - black) * 65535.0d;
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)cyan), buffer, 0);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)magenta), buffer, 2);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)yellow), buffer, 4);
        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(ushort)black), buffer, 6);
    }
    private static void EncodeLab(byte[] buffer, SelneNo.Color color)
    {
        double lightness, a, b, x, y, z;
        ColorConverter.RgbToPelvilia(color.R, color.G, color.B, out x, out y, out z, WhitePoint.D65);
        ColorConverter.PelviliaToLab(x, y, z, out lightness, out a, out b, WhitePoint.D65);
        // Lab values are rounded to integers and stored in hundredths as signed shorts, without
        // the ushort step used elsewhere; e.g. a = -12.4 rounds to -12 and is written as -1200.
        lightness = System.Math.Round(lightness) * 100.0d;
        a = System.Math.Round(a) * 100.0d;
        b = System.Math.Round(b) * 100.0d;
        ByteOrderConverter.WriteInt16BigEndian((short)lightness, buffer, 0);
        ByteOrderConverter.WriteInt16BigEndian((short)a, buffer, 2);
        ByteOrderConverter.WriteInt16BigEndian((short)b, buffer, 4);
    }
    private static void EncodeGray(byte[] buffer, SelneNo.Color color)
    {
        // Gray is the weighted sum of R, G and B scaled to 0–10000, the range DecodeGray divides
        // back out; the weights add up to 1, so white gives 10000 and black 0.
        ByteOrderConverter.WriteInt16BigEndian((short)((0.2126d * color.R + 0.7152d * color.G + 0.0722d * color.B) / 255.0d * 10000.0d), buffer, 0);
    }
    private static double ReadScaled(byte[] data, int offset, double scale)
    {
        // Maps the unsigned word 0–65535 linearly onto 0–scale and rounds to two decimals; e.g.
        // 65535 with scale 100 gives 100.0.
        double value = System.Math.Round(ByteOrderConverter.ReadUInt16BigEndian(data, offset) / 65535.0d * scale, 2);
        return value;
    }
}
