/*
 * Abstract base for color spaces that report a name, a component count and per-color component
 * values, with shared singleton instances handed out by static lookups. FormatComponents joins a
 * color's components as formatted numbers separated by single spaces. FromKind maps one of four
 * kinds to a singleton, and FromColor picks gray or CMYK by a test on the color.
 */
using System.Text;

#pragma warning disable CS1591

internal abstract class ColorSpace3
{
    internal abstract string GetName();

    internal abstract int GetComponentCount();

    internal abstract string GetShortName();

    internal abstract string GetAlternateName();

    internal abstract float[] GetComponents(ColorValue color);

    protected ColorSpace3()
    {
    }

    private static readonly ColorSpace3 cmykSpace = new CmykColorSpace();
    private static readonly ColorSpace3 graySpace = new GrayColorSpace();
    private static readonly ColorSpace3 calibratedSpace = new CalibratedColorSpace();
    private static readonly ColorSpace3 rgbSpace = new EmptyDescriptor();
    private static readonly ColorSpace3 labSpace = new LabColorSpace();

    internal string FormatComponents(ColorValue color)
    {
        StringBuilder builder = new StringBuilder();
        foreach (float val in GetComponents(color))
        {
            builder.Append(FloatFormatter.ayfh(val));
            builder.Append(' ');
        }

        // Drops the trailing space, so two components give two formatted values with one space
        // between; an empty component array would set the length to -1, which StringBuilder
        // rejects with an exception.
        builder.Length = builder.Length - 1;
        return builder.ToString();
    }

    internal static ColorSpace3 FromKind(ColorSpaceKind2 kind)
    {
        switch (kind)
        {
            case ColorSpaceKind2.Gray:
                return GetGray();
            case ColorSpaceKind2.Rgb:
                return GetRgb();
            case ColorSpaceKind2.Cmyk:
                return GetCmyk();
            case ColorSpaceKind2.Calibrated:
                return GetCalibrated();
            default:
                // Kinds other than these four throw, and the Lab singleton is reachable only
                // through GetLab.
                throw new System.InvalidOperationException(StringTable.cgza(1247090779));
        }
    }

    internal static ColorSpace3 FromColor(ColorValue color)
    {
        // When azhe() is false the gray space is chosen, otherwise CMYK.
        if (!color.azhe())
            return GetGray();

        return GetCmyk();
    }

    internal static ColorSpace3 GetCmyk()
    {
        return cmykSpace;
    }

    internal static ColorSpace3 GetGray()
    {
        return graySpace;
    }

    public static ColorSpace3 GetCalibrated()
    {
        return calibratedSpace;
    }

    internal static ColorSpace3 GetRgb()
    {
        return rgbSpace;
    }

    internal static ColorSpace3 GetLab()
    {
        return labSpace;
    }
}
