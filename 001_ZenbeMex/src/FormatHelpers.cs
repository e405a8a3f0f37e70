/*
 * Rounds sums to int or short, adds Bold and Italic to a FontStyle from a font's weight and slant
 * axis values, and joins an optional suffix onto text through a format string, with the normalized
 * variant also escaping the result.
 */
using System;
using System.Drawing;

/// <summary>
/// Provides rounding, font style and text formatting helpers.
/// </summary>
internal static class FormatHelpers
{
    public static int AddRounded(int value, double offset)
    {
        // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        return (int)Math.Round(value + offset);
    }

    public static short AddRoundedShort(short value, double offset)
    {
        return RoundToShort(value + offset);
    }

    public static short RoundToShort(double value)
    {
        return (short)Math.Round(value);
    }

    public static FontStyle ApplyWeightAndSlant(FontStyle style, FontInfo2 font)
    {
        FontStyle result = style;
        int weightIndex = font.GetAxisIndices().GetWeightIndex();
        // A negative index means there is no weight axis; a value of 600 or more adds Bold, so 600
        // does and 599 does not.
        if (weightIndex >= 0 && font.GetAxes()[weightIndex].GetValue() >= 600.0)
        {
            result |= FontStyle.Bold;
        }
        int slantIndex = font.GetAxisIndices().GetSlantIndex();
        if (slantIndex >= 0 && font.GetAxes()[slantIndex].GetValue() > 0.0)
        {
            result |= FontStyle.Italic;
        }
        return result;
    }

    public static string AppendIfPresent(string text, string addition)
    {
        string stripped = StripSpaces(addition);
        // A suffix that is blank after StripSpaces leaves the text unchanged.
        if (!StringHelper.HasText(stripped))
        {
            return text;
        }
        return string.Format(StringTable.Get(1247081418), text, stripped);
    }

    public static string AppendIfPresentNormalized(string text, string addition)
    {
        string stripped = StripSpaces(addition);
        return CharEscaper.Escape(StringHelper.HasText(stripped) ? string.Format(StringTable.Get(1247147160), text, stripped) : text);
    }

    public static string StripSpaces(string text)
    {
        return text.Replace(StringTable.Get(1247148340), string.Empty).Trim(new char[]
        {
            ' '
        });
    }
}
