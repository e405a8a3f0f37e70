/*
 * Builds display strings for a color and for a text style.
 */
using ZenviNor;
using System;

internal static class ColorStringFormatter
{
    public static string FormatColor(ArgbColor3 color)
    {
        if (color == null)
            throw new System.ArgumentNullException("color");

        // An opaque color (alpha 255) leaves out the transparency part. Otherwise alpha is scaled
        // to 0..1 and rounded to two places, so alpha 128 gives 0.5.
        return color.Alpha() == byte.MaxValue
            ? string.Format("ACI {0}, Color {1}, RGB {2}", color.Red2(), color.Green2(), color.Blue2())
            : string.Format("ACI {0}, Color {1}, RGB {2}, Transparency {3}", color.Red2(), color.Green2(), color.Blue2(),
                Math.Round((double)(color.Alpha() / (float)byte.MaxValue), 2));
    }

    public static string FormatTextStyle(TextFont2 description)
    {
        if (description == null)
            throw new System.ArgumentNullException("description");

        // IsItalic picks the first word and IsBold picks the second. The font name fills the
        // Rotation Angle slot.
        string slantString = description.IsItalic() ? "Oblique" : string.Empty;
        string uprightSlantString = description.IsBold() ? "Italic" : string.Empty;
        // A size of zero falls back to 16, so a font with no size still prints a cell size.
        float size = description.GetSize() == 0.0f ? 16f : description.GetSize();
        string result = string.Format("Font {0} {1}, Cell width | height {2}, Rotation Angle {3}", slantString,
            uprightSlantString, size, description.GetFontName());

        return result;
    }
}
