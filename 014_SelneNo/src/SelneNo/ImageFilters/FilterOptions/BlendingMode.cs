/*
 * Modes for combining a layer's colours with the colours beneath it; Normal is 0, so it is the
 * default value of this type.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
    public enum BlendingMode
    {
        Normal = 0,
        Multiply = 1,
        Screen = 2,
        Overlay = 3,
        Darken = 4,
        Lighten = 5,
        ColorDodge = 6,
        ColorBurn = 7,
        HardLight = 8,
        SoftLight = 9,
        Difference = 10,
        Exclusion = 11,
        Hue = 12,
        Saturation = 13,
        Color = 14,
        Luminosity = 15
    }
}
