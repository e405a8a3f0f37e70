/// <summary>
/// Turns color components from a document color space into a packed 32-bit ARGB integer.
/// ConvertColor dispatches on the color space type. Indexed, separation and DeviceN spaces first
/// map their input through the handler to output values, while gray, RGB, CMYK and ICC spaces use
/// the components directly. With no color space, the component count alone picks gray, RGB or CMYK.
/// The conversions end in FromGrayByte, FromRgbBytes or FromCmykBytes, and fractional values pass
/// through ToByte, which scales 0..1 to 0..255 with clamping; unrecognized types or counts yield 0.
/// </summary>
internal sealed class ColorConverter3
{
    public ColorConverter3()
    {
    }

    internal static int ConvertColor(ColorSpaceHandler colorSpace, double[] components)
    {
        // With no color space, ConvertComponents infers gray, RGB or CMYK from the array length
        // alone.
        if (colorSpace == null)
        {
            return ConvertComponents(components);
        }
        global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType type = colorSpace.GetColorSpaceType();
        switch (type)
        {
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Indexed:
            {
                // Only the first component is used, truncated to an integer palette index, so 3.7
                // selects entry 3.
                return ConvertIndexedColor(colorSpace, (int)components[0]);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Separation:
            {
                // Only the first component is used as the tint, and the handler expands it to
                // output values.
                return ConvertSeparationColor(colorSpace, components[0]);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.DeviceN:
            {
                return ConvertDeviceNColor(colorSpace, components);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.DeviceGray:
            {
                // FromGrayValue truncates instead of rounding, so 0.5 gives 127 here while
                // ToByte(0.5) gives 128.
                return FromGrayValue(components[0]);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.ICCBased:
            {
                // ICC-based, RGB and CMYK share one path that takes the channel layout from the
                // handler's component count rather than from the array length.
                return ConvertColorComponents(colorSpace, components);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.DeviceRGB:
            {
                return ConvertColorComponents(colorSpace, components);
            }
            case global::Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.DeviceCMYK:
            {
                return ConvertColorComponents(colorSpace, components);
            }
            default:
            {
                // A result of 0 has every bit clear, alpha included.
                return 0;
            }
        }
    }

    internal static int ConvertColorComponents(ColorSpaceHandler colorSpace, double[] components)
    {
        // Counts of 1, 3 and 4 are read as gray, RGB and CMYK, so the array must hold at least
        // that many values.
        int count = colorSpace.GetComponentCount();
        if (count == 1)
        {
            return FromGrayByte(ToByte((float)components[0]));
        }
        if (count == 3)
        {
            return FromRgbBytes(ToByte((float)components[0]), ToByte((float)components[1]), ToByte((float)components[2]));
        }
        if (count == 4)
        {
            return FromCmykBytes(ToByte((float)components[0]), ToByte((float)components[1]), ToByte((float)components[2]), ToByte((float)components[3]));
        }
        return 0;
    }

    internal static int ConvertIndexedColor(ColorSpaceHandler colorSpace, int index)
    {
        int count = colorSpace.GetOutputCount();
        // Palette values are cast straight to byte without the 0..1 scaling that ToByte applies,
        // so they are expected to lie in 0..255 already.
        double[] values = colorSpace.GetIndexedColor(index);
        if (count == 1)
        {
            return FromGrayByte((byte)values[0]);
        }
        if (count == 3)
        {
            return FromRgbBytes((byte)values[0], (byte)values[1], (byte)values[2]);
        }
        if (count == 4)
        {
            return FromCmykBytes((byte)values[0], (byte)values[1], (byte)values[2], (byte)values[3]);
        }
        // For any other output count the palette index itself becomes the result.
        return index;
    }

    internal static int ConvertSeparationColor(ColorSpaceHandler colorSpace, double tint)
    {
        int count = colorSpace.GetOutputCount();
        // The tint is narrowed to float and mapped through the handler; the output count decides
        // how many of the returned values are read.
        double[] values = colorSpace.InterpolateTint((float)tint);
        if (count == 1)
        {
            return FromGrayByte(ToByte((float)values[0]));
        }
        if (count == 3)
        {
            return FromRgbBytes(ToByte((float)values[0]), ToByte((float)values[1]), ToByte((float)values[2]));
        }
        if (count == 4)
        {
            return FromCmykBytes(ToByte((float)values[0]), ToByte((float)values[1]), ToByte((float)values[2]), ToByte((float)values[3]));
        }
        return 0;
    }

    private static int ConvertDeviceNColor(ColorSpaceHandler colorSpace, double[] components)
    {
        int count = colorSpace.GetOutputCount();
        // All input components go through the handler's tint function together, unlike the
        // separation case, which uses just one.
        double[] values = colorSpace.EvaluateTintFunction(components);
        if (count == 1)
        {
            return FromGrayByte(ToByte((float)values[0]));
        }
        if (count == 3)
        {
            return FromRgbBytes(ToByte((float)values[0]), ToByte((float)values[1]), ToByte((float)values[2]));
        }
        if (count == 4)
        {
            return FromCmykBytes(ToByte((float)values[0]), ToByte((float)values[1]), ToByte((float)values[2]), ToByte((float)values[3]));
        }
        return 0;
    }

    private static int ConvertComponents(double[] components)
    {
        if (components.Length == 1)
        {
            return FromGrayByte(ToByte((float)components[0]));
        }
        if (components.Length == 3)
        {
            return FromRgbBytes(ToByte((float)components[0]), ToByte((float)components[1]), ToByte((float)components[2]));
        }
        if (components.Length == 4)
        {
            return FromCmykBytes(ToByte((float)components[0]), ToByte((float)components[1]), ToByte((float)components[2]), ToByte((float)components[3]));
        }
        return 0;
    }

    internal static int ToArgbFromComponents(ScalarFilterBase red, ScalarFilterBase green, ScalarFilterBase blue)
    {
        // Reads each channel from its filter and scales it with ToByte before packing it as RGB.
        return FromRgbBytes(GetComponentByte(red), GetComponentByte(green), GetComponentByte(blue));
    }

    internal static int FromRgbBytes(byte red, byte green, byte blue)
    {
        return global::Aspose.PSD.Color.FromArgb(red, green, blue).ToArgb();
    }

    internal static int ToArgbFromCmykComponents(ScalarFilterBase cyan, ScalarFilterBase magenta, ScalarFilterBase yellow, ScalarFilterBase black)
    {
        return FromCmykBytes(GetComponentByte(cyan), GetComponentByte(magenta), GetComponentByte(yellow), GetComponentByte(black));
    }

    internal static int FromCmykBytes(byte cyan, byte magenta, byte yellow, byte black)
    {
        // The CMYK bytes are first packed into one integer, then converted to ARGB by the library
        // helper.
        int packed = global::Aspose.PSD.CmykColorHelper.FromComponents(cyan, magenta, yellow, black);
        return FromCmykPacked(packed);
    }

    internal static int FromCmykPacked(int cmyk)
    {
        return global::Aspose.PSD.CmykColorHelper.ToArgb(cmyk).ToArgb();
    }

    internal static int ToArgbFromComponent(ScalarFilterBase gray)
    {
        return FromGrayByte(GetComponentByte(gray));
    }

    internal static int FromGrayByte(byte gray)
    {
        // Gray is expressed as equal red, green and blue.
        return FromRgbBytes(gray, gray, gray);
    }

    internal static int FromGrayValue(double gray)
    {
        byte value = (byte)(gray * 255);
        return FromRgbBytes(value, value, value);
    }

    internal static byte GetComponentByte(ScalarFilterBase component)
    {
        float value = component.GetValue();
        return ToByte(value);
    }

    internal static byte ToByte(float value)
    {
        // Scales a 0..1 value to 0..255, rounds with Math.Round's default ties-to-even rule, then
        // clamps: 0.5 gives 127.5, rounded to 128; 1.2 gives 306, clamped to 255; -0.1 gives 0.
        byte result = (byte)global::System.Math.Min(255, global::System.Math.Max(0, global::System.Math.Round(255 * value)));
        return result;
    }
}
