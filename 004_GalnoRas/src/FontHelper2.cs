/*
 * Copies Aspose.Cells font attributes from one font to another and compares two fonts, treating
 * them as equal only when Equals, Charset and ScriptOffset all agree.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Drawing.Texts;

internal sealed class FontHelper2
{
    internal static void CopyFontSettings(Font sourse, Font dest)
    {
        dest.Name = sourse.Name;
        dest.CapsType = sourse.CapsType;
        dest.Charset = sourse.Charset;
        dest.DoubleSize = sourse.DoubleSize;
        dest.IsBold = sourse.IsBold;
        dest.IsItalic = sourse.IsItalic;
        dest.IsNormalizeHeights = sourse.IsNormalizeHeights;
        dest.ScriptOffset = sourse.ScriptOffset;
        dest.StrikeType = sourse.StrikeType;
        dest.Underline = sourse.Underline;

        var theme = sourse.ThemeColor;
        dest.ThemeColor = theme;
        // The explicit color is copied only when the source has no theme color, or when it is
        // TextOptions with zero tint; otherwise dest keeps its own Color and the theme applies.
        if (theme == null || (sourse is TextOptions) && FloatComparer.IsEqual(theme.Tint, 0.0d))
        {
            dest.Color = sourse.Color;
        }
    }

    internal static bool AreFontsEqual(Font f1, Font f2)
    {
        if (ReferenceEquals(f1, f2)) return true;
        if (f1 == null || f2 == null)
            return false;
        if (!f1.Equals(f2))
            return false;
        if (f1.Charset != f2.Charset)
            return false;
        if (f1.ScriptOffset != f2.ScriptOffset)
            return false;
        return true;
    }
}
