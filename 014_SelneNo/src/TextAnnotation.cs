/*
 * A serializable annotation with a caption, a size and a font. It is drawn through a visitor only
 * when displayed, and its bounds come from the base origin and this size.
 */
using System;
using System.Drawing;

[Serializable]
internal sealed class TextAnnotation : Annotation
{
    private string caption;
    private SizeF size;
    private static readonly FontSpec SharedDefaultFont = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312485419), 12F, FontStyle.Regular);
    /// <summary>
    /// Every instance starts with the one font created once for the type.
    /// </summary>
    private FontSpec defaultFont = SharedDefaultFont;

    public TextAnnotation(PointF origin, string caption, SizeF size)
        : base(origin, caption)
    {
        // The caption is kept here as well as passed to the base, and the Caption setter changes
        // only this copy.
        this.caption = caption;
        this.size = size;
    }

    public TextAnnotation()
    {
    }

    public SizeF Size
    {
        get { return this.size; }
        set { this.size = value; }
    }

    public string Caption
    {
        get { return this.caption; }
        set { this.caption = value; }
    }

    public FontSpec DefaultFont
    {
        get { return this.defaultFont; }
        set { this.defaultFont = value; }
    }

    public override void Accept(ElementVisitor graphics)
    {
        if (this.IsDisplayed())
        {
            graphics.Visit(this);
        }
    }

    public override RectangleF BoundingBox
    {
        get { return new RectangleF(Origin, this.size); }
    }
}
