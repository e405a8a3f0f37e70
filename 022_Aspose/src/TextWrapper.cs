/*
 * Splits text into lines for a given width by measuring candidate strings with GDI+ on a private
 * 1×1 bitmap. Subclasses supply SplitIntoLines and WrapText(node, width). The base WrapText grows
 * each line one character at a time, measuring as it goes, and produces one TextGlyphsNode per
 * line.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

/// <summary>
///     Contains internal algorithm to wrap text
/// </summary>
internal abstract class TextWrapper
{
    private readonly Graphics _graphics;

    protected TextWrapper()
    {
        // The bitmap only gives Graphics a surface to draw on.
        _graphics = Graphics.FromImage(new Bitmap(1, 1));
        _graphics.Clear(Color.White);
    }

    public abstract TextGlyphsNode[] SplitIntoLines(string text, float width, RgbColor color, TextFontMetrics fontMetrics);

    public abstract string WrapText(TextGlyphsNode node, float width);

    public SizeF MeasureText(string text, Font font)
    {
        // Units and hinting are set on every call because the single Graphics object serves all
        // measurements.
        _graphics.PageUnit = GraphicsUnit.Point;
        _graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
        return _graphics.MeasureString(text, font, 1000, StringFormat.GenericTypographic);
    }

    public SizeF MeasureText(string text, TextFontMetrics fontMetrics)
    {
        using (var fontLoader = new TempFontLoader())
        {
            return MeasureText(text, FontResolver2.CreateFont(fontMetrics, fontLoader));
        }
    }

    /// <summary>
    ///     Wraps a whole text at a known width.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="width">The width.</param>
    /// <param name="color">The text color.</param>
    /// <param name="fontMetrics">The font metrics.</param>
    /// <returns>Splitted spans.</returns>
    protected virtual TextGlyphsNode[] WrapText(string text, float width, RgbColor color, TextFontMetrics fontMetrics)
    {
        var spanRenderingInfoList = new List<TextGlyphsNode>();

        while (text.Length > 0)
        {
            var line = string.Empty;
            var charIndex = 0;

            // The charIndex == 0 test forces at least one character per line, so a width narrower
            // than any glyph still makes progress.
            while (charIndex == 0 || MeasureText(line, fontMetrics).Width < width)
            {
                if (charIndex == text.Length)
                {
                    break;
                }

                line += text[charIndex++];
            }

            // Trim drops edge spaces from the stored line, but charIndex still counts them, so
            // they are consumed from the text.
            spanRenderingInfoList.Add(new TextGlyphsNode(color, fontMetrics, line.Trim(), this));
            text = text.Remove(0, charIndex);
        }

        return spanRenderingInfoList.ToArray();
    }
}
