/*
 * Sizes text watermarks. GetScaleFactor scales the watermark font size by the smaller of two
 * per-axis ratios drawn from the base class. MeasureTextSize measures a string with GDI+ at a
 * fixed 96 DPI and pads the result with the given thickness. MeasureText builds the Font and
 * delegates to MeasureTextSize.
 */
using GalnoRas.Watermark.Watermarks;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using Font = GalnoRas.Watermark.Watermarks.Font;
using FontStyle = GalnoRas.Watermark.Watermarks.FontStyle;

/// <summary>
/// Represents the measuring logic for a text watermark.
/// </summary>
internal sealed class TextWatermarkMetrics : WatermarkBase2
{
    private readonly TextWatermark watermark;

    public TextWatermarkMetrics(TextWatermark watermark, PageMarginsBase parent)
        : base(watermark, parent)
    {
        this.watermark = watermark;
    }

    /// <summary>
    /// Computes the scaled font size for the watermark.
    /// </summary>
    /// <returns>Computed font size.</returns>
    public float GetScaleFactor()
    {
        double num = bnyf().GetY() / bnyh().GetY();
        double num2 = bnyf().GetX() / bnyh().GetX();
        double size = watermark.Font.Size;
        // The smaller of the Y and X ratios is applied. Example: a Y ratio of 0.5, an X ratio of
        // 0.8 and a size of 20 give 20 * 0.5 = 10.
        double num3 = (num < num2) ? num : num2;
        return (float)(size * num3);
    }

    public static DoublePoint MeasureTextSize(string text, Font font, Thickness thickness)
    {
        // The 1x1 bitmap exists only to provide a Graphics object; its fixed 96 DPI keeps
        // measurements independent of the machine's display settings.
        using (Bitmap bitmap = new Bitmap(1, 1))
        {
            bitmap.SetResolution(96f, 96f);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // The style is cast directly to System.Drawing.FontStyle, so the two enums'
                // numeric values must match.
                using (System.Drawing.Font font2 = new System.Drawing.Font(font.FamilyName, font.Size, (System.Drawing.FontStyle)font.Style))
                using (StringFormat stringFormat = new StringFormat())
                {
                    // MeasureString ignores trailing spaces unless MeasureTrailingSpaces is set.
                    // Example: "Draft  " is measured with its spaces, while "Draft" is not
                    // affected.
                    if (HasTrailingWhitespace(text))
                    {
                        stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                    }
                    SizeF sizeF = graphics.MeasureString(text, font2, new PointF(), stringFormat);
                    // Thickness pads both sides of each axis. Example: a width of 100 with Left 5
                    // and Right 5 gives 110.
                    return new DoublePoint(sizeF.Width + thickness.Left + thickness.Right, sizeF.Height + thickness.Top + thickness.Bottom);
                }
            }
        }
    }

    public static DoublePoint MeasureText(string text, string familyName, float size, FontStyle style,
        Thickness thickness)
    {
        return MeasureTextSize(text, new Font(familyName, size, style), thickness);
    }

    private static bool HasTrailingWhitespace(string text)
    {
        // With Multiline, '$' also matches before each '\n', so "A \r\nB" matches even though its
        // last line has no trailing whitespace. A match taking longer than 100 ms throws
        // RegexMatchTimeoutException.
        return Regex.IsMatch(text, "[ \\f\\t\\v]+[ \\r]*$", RegexOptions.Multiline, TimeSpan.FromMilliseconds(100.0));
    }
}
