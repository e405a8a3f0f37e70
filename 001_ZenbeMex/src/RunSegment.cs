/*
 * Abstract base for one measured piece of a shaped text run. It keeps the source item, the font,
 * the character class and the ShapedRun, and it takes its advance width once from the item's
 * geometry metrics during construction. BuildShapes lays the frame's glyph runs side by side from
 * XPosition into one ShapeGroup and adds an underline when the geometry asks for one, so
 * SetXPosition must be called before shapes are built. Vertical measures come straight from the
 * font.
 */
using System.Drawing;

internal abstract class RunSegment : IBorderSet, IMarginsSource
{
    private readonly double width;

    private readonly CharClass layout;

    private readonly INamedShapeItem document;

    private double xPosition;

    private readonly FontBase style;

    private readonly ShapedRun frame;

    protected abstract string GetLabel();

    protected RunSegment(INamedShapeItem document, FontBase style, CharClass layout, ShapedRun frame)
    {
        this.document = document;
        this.layout = layout;
        this.style = style;
        this.frame = frame;
        // Measured once, with this segment passed to the metrics; later changes do not update
        // Width.
        this.width = document.GetGeometry().GetMetrics().GetAdvance(this);
    }

    public double Width
    {
        get
        {
            return this.width;
        }
    }

    public override string ToString()
    {
        return this.GetLabel();
    }

    public Drawable BuildShapes()
    {
        ShapeGroup group;
        float x;
        // The baseline offset and the colours are read from the document's geometry each time, not
        // stored on the segment.
        double baseline = this.GetGlyphGeometry().GetMetrics().GetBaselineOffset(this);
        ColorValue2 foreground = this.GetGlyphGeometry().GetForeground();
        ColorValue2 background = this.GetGlyphGeometry().GetBackground();
        group = new ShapeGroup(null);
        x = (float)this.XPosition;
        // Decorations are passed to each shape only when the frame is not plain; otherwise null is
        // passed.
        bool includeDecorations = !this.Frame().IsPlain();
        foreach (GlyphRun3 run in this.Frame().GetGlyphRuns())
        {
            // Each run sits at the running x on y 0 and gets a box as tall as the font ascent
            // (ContentWidth).
            group.AddChild(new ShapeNode2(
                run.GetGlyphs(),
                foreground,
                background,
                new PointF(x, 0f),
                run.GetFont(),
                new SizeF(run.GetWidth(), (float)this.ContentWidth),
                (float)baseline,
                run.GetOffsets(),
                includeDecorations ? run.GetDecorations() : null));
            // Runs sit edge to edge: from XPosition 10 with run widths 4 and 6, the shapes start
            // at 10 and 14.
            x += run.GetWidth();
        }
        if (this.GetGlyphGeometry().HasUnderline())
        {
            group.AddChild(this.BuildUnderline());
        }
        return group;
    }

    private Drawable BuildUnderline()
    {
        // Thickness and offset both scale with font size: at size 12 the stroke is 0.804 thick and
        // sits at y 1.296, spanning the full measured Width from XPosition.
        float thickness = 0.067f * this.Style.GetSize();
        float offset = 0.108f * this.Style.GetSize();
        DrawingShape line = DrawingShape.CreateLine(
            new PointF((float)this.XPosition, offset),
            new PointF((float)(this.XPosition + this.Width), offset));
        line.SetStroke(new NodeWriter2(this.GetGlyphGeometry().GetForeground(), thickness));
        return line;
    }

    public CharClass Layout
    {
        get
        {
            return this.layout;
        }
    }

    public INamedShapeItem Document
    {
        get
        {
            return this.document;
        }
    }

    public bool HasBorder
    {
        get
        {
            return this.Frame().HasBorder();
        }
    }

    public double XPosition
    {
        get
        {
            return this.xPosition;
        }
    }

    public void SetXPosition(double value)
    {
        this.xPosition = value;
    }

    public double LeadingSpace
    {
        get
        {
            return this.Style.GetLeading();
        }
    }

    /// <summary>
    /// Returns the font ascent; TrailingSpace gives the descent, and TotalWidth adds the two.
    /// </summary>
    public double ContentWidth
    {
        get
        {
            return this.Style.GetAscent();
        }
    }

    public double TrailingSpace
    {
        get
        {
            return this.Style.GetDescent();
        }
    }

    public double TotalWidth
    {
        get
        {
            return this.ContentWidth + this.TrailingSpace;
        }
    }

    public FontBase Style
    {
        get
        {
            return this.style;
        }
    }

    public ShapedRun Frame()
    {
        return this.frame;
    }

    private GlyphGeometry GetGlyphGeometry()
    {
        return this.Document.GetGeometry();
    }
}
