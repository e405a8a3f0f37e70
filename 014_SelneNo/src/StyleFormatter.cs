using System;
using System.Globalization;

/// <summary>
/// Formatting helper for colors and fonts.
/// </summary>
internal static class StyleFormatter
{
    /// <summary>
    /// Formats a color to RGBA string.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>RGBA string.</returns>
    public static string FormatColor(ArgbColor color)
    {
        if (color == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312987924));

        // Opaque colours use the format without an alpha value.
        if (color.GetAlpha() == 255)
            return string.Format(StringDecoder.DecodeString(312987947), color.GetRed(), color.GetGreen(), color.GetBlue());

        // Alpha is scaled to 0..1 and rounded to two decimals: 128 gives 0.5. The invariant
        // culture keeps the decimal point a dot in every locale.
        double alpha = Math.Round(color.GetAlpha() / 255f, 2);
        return string.Format(StringDecoder.DecodeString(312678085), color.GetRed(), color.GetGreen(), color.GetBlue(), alpha.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts font parameters to CSS font string.
    /// </summary>
    /// <param name="fontStyle">The font style.</param>
    /// <returns>CSS font string.</returns>
    public static string FormatFont(FontSpec fontStyle)
    {
        if (fontStyle == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312987953));

        var style = fontStyle.IsItalic ? StringDecoder.DecodeString(312987844) : string.Empty;
        var weight = fontStyle.IsBold ? StringDecoder.DecodeString(312987862) : string.Empty;
        // A size of exactly 0 falls back to 16.
        var size = fontStyle.SizePoints == 0f ? 16f : fontStyle.SizePoints;
        return string.Format(StringDecoder.DecodeString(312987882), style, weight, size, fontStyle.FamilyName);
    }
}
