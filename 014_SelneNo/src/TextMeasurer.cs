/*
 * Measures text in points with a private Graphics object backed by a 1x1 bitmap. It wraps strings
 * into runs by adding one character at a time until the measured width reaches the limit.
 * Subclasses supply line breaking and line text. The TextFont overload builds a GDI+ font for each
 * call and disposes its cleaner afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

internal abstract class TextMeasurer
{
    private readonly Graphics graphics;

    public abstract TextRun[] BreakText(string text, float maxWidth, ArgbColor color, TextFont font);

    public abstract string GetLineText(TextRun run, float maxWidth);

    protected TextMeasurer()
    {
        // The Graphics object belongs to this instance and is reused by every measurement.
        graphics = Graphics.FromImage(new Bitmap(1, 1));
        graphics.Clear(Color.White);
    }

    public SizeF MeasureText(string text, Font font)
    {
        graphics.PageUnit = GraphicsUnit.Point;
        graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
        // The page unit, hint and typographic format are reset on every call, so each measurement
        // uses the same settings. The layout width is capped at 1000 points.
        return graphics.MeasureString(text, font, 1000, StringFormat.GenericTypographic);
    }

    public SizeF MeasureText(string text, TextFont font)
    {
        using (FontFileCleaner cleaner = new FontFileCleaner())
        {
            return MeasureText(text, FontFactory.CreateFont(font, cleaner));
        }
    }

    protected virtual TextRun[] WrapText(string text, float maxWidth, ArgbColor color, TextFont font)
    {
        List<TextRun> lines = new List<TextRun>();
        while (text.Length > 0)
        {
            string line = string.Empty;
            int consumed = 0;
            // At least one character is always taken, so the outer loop always makes progress. The
            // character that crosses the width stays on the line. For example, if each character
            // is 4 points wide and the limit is 10, "a" is 4 and "ab" is 8, then "abc" reaches 12
            // and the line ends as "abc".
            while (consumed == 0 || MeasureText(line, font).Width < maxWidth)
            {
                if (consumed == text.Length)
                    break;
                line += text[consumed++].ToString();
            }
            // The stored run is trimmed, but the consumed whitespace is still removed from the
            // text. An empty input returns an empty array.
            lines.Add(new TextRun(color, font, line.Trim(), this));
            text = text.Remove(0, consumed);
        }
        return lines.ToArray();
    }
}
