/*
 * A text element whose width is stored rather than measured. Text can only grow through
 * AppendText, which also adds to the stored width. SetText always throws, and MeasureText reports
 * the stored width with the measured height.
 */
using System;
using System.Drawing;

internal sealed class TextLabelElement : TextElement
{
    private float width;

    public TextLabelElement(FontHandle font, Color foreColor, Color backColor, PointF location, string text, float width)
        : base(font, foreColor, backColor, location, text)
    {
        this.width = width;
    }

    public override string GetText()
    {
        return base.GetText();
    }

    public override void SetText(string text)
    {
        throw new InvalidOperationException(StringPool.Lookup(-187857290));
    }

    public void AppendText(string text, float extraWidth)
    {
        base.SetText(base.GetText() + text);
        width += extraWidth;
    }

    /// <summary>
    /// The measured width is replaced by the stored one. For example, a label created with width 40
    /// that then appends text with extraWidth 12 reports width 52, whatever the font measures.
    /// </summary>
    public override SizeF MeasureText()
    {
        SizeF size = FontHandle.Measure(GetText(), GetFont());
        size.Width = width;
        return size;
    }
}
