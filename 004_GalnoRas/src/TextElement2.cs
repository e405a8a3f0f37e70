/*
 * Redaction region that also carries text, font family and font size, exposed through getters. The
 * base receives the bounds, name and colour, with ArgbColor3.Empty as its second colour, and
 * Accept passes this element to the visitor's Visit overload.
 */
using System.Drawing;

internal sealed class TextElement2 : RedactionRegion
{
    private readonly string text;
    private readonly string fontFamily;
    private readonly int fontSize;

    public TextElement2(string name, RectangleF bounds, string text, string fontFamily, ArgbColor3 color, int fontSize)
        : base(bounds, name, color, ArgbColor3.Empty)
    {
        this.text = text;
        this.fontFamily = fontFamily;
        this.fontSize = fontSize;
    }

    public string GetText()
    {
        var result = this.text;

        return result;
    }

    public string GetFontFamily()
    {
        var result = this.fontFamily;

        return result;
    }

    public int GetFontSize()
    {
        var result = this.fontSize;

        return result;
    }

    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
    }
}
