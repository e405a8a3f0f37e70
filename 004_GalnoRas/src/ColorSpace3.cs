/*
 * Defines an abstract description of a color space and a set of shared singleton instances. Static
 * lookups hand out the same instance on every call: by ColorSpaceKind, by whether a color is gray,
 * or by direct getters. Callers compare or reuse these instances and never construct their own.
 * The alpha instance is reachable only through GetAlphaSpace, because FromColorSpaceType has no
 * case that returns it.
 */
using System;

internal abstract class ColorSpace3
{
    internal abstract string GetName();

    internal abstract int GetBitDepth();

    internal abstract string GetDescription();

    internal abstract string GetColorModel();

    internal abstract string GetNameFor(ArgbColor3 color);

    private static readonly ColorSpace3 IndexedInstance = new IndexedColorSpace();

    private static readonly ColorSpace3 GrayscaleInstance = new RgbColorSpace();

    private static readonly ColorSpace3 RgbInstance = new DeviceCmykColorSpace();

    private static readonly ColorSpace3 CmykInstance = new IndexedSuffixProvider();

    private static readonly ColorSpace3 AlphaInstance = new PatternPartDescriptor();

    /// <summary>
    /// Any ColorSpaceKind value without a case below, including an undefined numeric value, throws
    /// InvalidOperationException rather than falling back to a default space.
    /// </summary>
    internal static ColorSpace3 FromColorSpaceType(ColorSpaceKind type)
    {
        switch (type)
        {
            case ColorSpaceKind.Grayscale:
                return GetGrayscaleSpace();
            case ColorSpaceKind.Cmyk:
                return GetCmykSpace();
            case ColorSpaceKind.Indexed:
                return GetIndexedSpace();
            case ColorSpaceKind.Rgb:
                return GetRgbSpace();
            default:
                throw new InvalidOperationException("Unknown bitmap color space.");
        }
    }

    /// <summary>
    /// A gray color maps to the indexed instance. Every other color maps to the grayscale instance,
    /// whatever its channel values.
    /// </summary>
    internal static ColorSpace3 FromImageInfo(ArgbColor3 color)
    {
        if (color.IsGray)
        {
            return GetIndexedSpace();
        }
        return GetGrayscaleSpace();
    }

    internal static ColorSpace3 GetIndexedSpace()
    {
        return IndexedInstance;
    }

    internal static ColorSpace3 GetGrayscaleSpace()
    {
        return GrayscaleInstance;
    }

    public static ColorSpace3 GetRgbSpace()
    {
        return RgbInstance;
    }

    internal static ColorSpace3 GetCmykSpace()
    {
        return CmykInstance;
    }

    internal static ColorSpace3 GetAlphaSpace()
    {
        return AlphaInstance;
    }
}
