/*
 * Three independent pieces live here: a parsed function-call value that tracks its name node,
 * argument values and closing bracket, and can rebuild its source span and text; a converter that
 * maps the domain dash-style enum onto four rendering targets, collapsing styles a target cannot
 * express; and an abstract text element that takes its vertical metrics from a sized font and
 * emits a drawing group of styled text plus an optional underline. The call value is filled by
 * outside code: arguments are added through the list that GetItems returns, and the bracket is set
 * afterwards.
 */
using System;
using System.Drawing;
using System.Text;

/// <summary>
/// A function call as a sequence of component values. The root node supplies the name and the start
/// of the span, items holds the arguments, and closingBracket stays empty while the call is
/// unclosed.
/// </summary>
internal sealed class CallExpression : ComponentValueBase
{
    private readonly FunctionNode2 root;
    /// <summary>
    /// Created empty in the constructor and never replaced, so it is never null; GetItems hands out
    /// this same list, and callers append arguments to it directly.
    /// </summary>
    private readonly System.Collections.Generic.List<ComponentValue> items;
    /// <summary>
    /// Null until SetClosingBracket succeeds, so Range and ToString must both work for an unclosed
    /// call.
    /// </summary>
    private FixedSingleCharToken closingBracket;

    internal CallExpression(FunctionNode2 a)
    {
        this.root = a;
        this.items = new System.Collections.Generic.List<ComponentValue>();
    }

    public FunctionNode2 GetRoot()
    {
        return this.root;
    }

    public System.Collections.Generic.List<ComponentValue> GetItems()
    {
        return this.items;
    }

    public FixedSingleCharToken GetClosingBracket()
    {
        return this.closingBracket;
    }

    /// <summary>
    /// Only a closing round bracket token is accepted. Null throws ArgumentNullException and any
    /// other token type throws ArgumentOutOfRangeException, both reporting the parameter as
    /// "value".
    /// </summary>
    public void SetClosingBracket(FixedSingleCharToken a)
    {
        if (a == null)
        {
            throw new System.ArgumentNullException("value");
        }
        if (a.Shape() != CssTokenType.ClosingRoundBracketToken)
        {
            throw new System.ArgumentOutOfRangeException("value");
        }
        this.closingBracket = a;
    }

    /// <summary>
    /// The span always starts where the root starts and always uses the root's base string; only
    /// the end index varies with how much of the call has been parsed.
    /// </summary>
    public SubstringView Range()
    {
        SubstringView start = this.GetRoot().Range();
        // The closing bracket is checked first, so once it is set it fixes the end even if items
        // were added after it.
        if (this.GetClosingBracket() != null)
        {
            return SubstringView.CreateBetween(start.GetBaseString(), start.GetStartIndex(), this.GetClosingBracket().Range().GetEndIndex());
        }
        // Without a bracket, the span ends at the last argument; for input "f(a" with no bracket,
        // the span runs from "f" to the end of "a".
        if (!CollectionExtensions.IsNullOrEmpty(this.items))
        {
            return SubstringView.CreateBetween(start.GetBaseString(), start.GetStartIndex(), this.items[this.items.Count - 1].Range().GetEndIndex());
        }
        // With no bracket and no items, the span is exactly the root's own range.
        return SubstringView.CreateBetween(start.GetBaseString(), start.GetStartIndex(), start.GetEndIndex());
    }

    /// <summary>
    /// The text is rebuilt rather than sliced from the source: the name plus "(", each item's
    /// ToString concatenated with no separator, then ")". The ")" is written even when no closing
    /// bracket has been set.
    /// </summary>
    public override string ToString()
    {
        StringBuilder a = StringBuilderPool2.Rent();
        a.Append(string.Format("{0}(", this.root.GetName()));
        foreach (ComponentValue item in this.items)
        {
            a.Append(item.ToString());
        }
        a.Append(')');
        // Return hands back the built string, so the rented builder must not be touched after this
        // call.
        return StringBuilderPool2.Return(a);
    }

}

/// <summary>
/// Each method maps one domain dash style to one target enum. Targets with fewer styles merge
/// several domain values, and any value not listed falls back to Solid.
/// </summary>
internal static class DashStyleConverter
{
    /// <summary>
    /// ShortDash and Dash both become Dash, RoundDot and SquareDot both become Dot, and DashDotDot
    /// maps to ShortDashDotDot.
    /// </summary>
    internal static ZenbeMex.Drawing.DashStyle ToWordsDashStyle(GalnoRas.Signature.Domain.DashStyle a)
    {
        switch (a)
        {
            case GalnoRas.Signature.Domain.DashStyle.Solid:
                return ZenbeMex.Drawing.DashStyle.Solid;
            case GalnoRas.Signature.Domain.DashStyle.ShortDash:
                return ZenbeMex.Drawing.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.ShortDot:
                return ZenbeMex.Drawing.DashStyle.ShortDot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDot:
                return ZenbeMex.Drawing.DashStyle.ShortDashDot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDotDot:
                return ZenbeMex.Drawing.DashStyle.ShortDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.Dot:
                return ZenbeMex.Drawing.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.Dash:
                return ZenbeMex.Drawing.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.LongDash:
                return ZenbeMex.Drawing.DashStyle.LongDash;
            case GalnoRas.Signature.Domain.DashStyle.DashDot:
                return ZenbeMex.Drawing.DashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDot:
                return ZenbeMex.Drawing.DashStyle.LongDashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDotDot:
                return ZenbeMex.Drawing.DashStyle.LongDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.RoundDot:
                return ZenbeMex.Drawing.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.SquareDot:
                return ZenbeMex.Drawing.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.DashDotDot:
                return ZenbeMex.Drawing.DashStyle.ShortDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDash:
                return ZenbeMex.Drawing.DashStyle.LongDash;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDashDot:
                return ZenbeMex.Drawing.DashStyle.LongDashDot;
            default:
                return ZenbeMex.Drawing.DashStyle.Solid;
        }
    }

    /// <summary>
    /// The Short dot variants map to the System-prefixed styles, and the Long variants map to the
    /// Large-prefixed ones; DashLongDash and DashLongDashDot reuse LargeDash and LargeDashDot.
    /// </summary>
    internal static Aspose.Slides.LineDashStyle ToSlidesDashStyle(GalnoRas.Signature.Domain.DashStyle a)
    {
        switch (a)
        {
            case GalnoRas.Signature.Domain.DashStyle.Solid:
                return Aspose.Slides.LineDashStyle.Solid;
            case GalnoRas.Signature.Domain.DashStyle.ShortDash:
                return Aspose.Slides.LineDashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.ShortDot:
                return Aspose.Slides.LineDashStyle.SystemDot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDot:
                return Aspose.Slides.LineDashStyle.SystemDashDot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDotDot:
                return Aspose.Slides.LineDashStyle.SystemDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.Dot:
                return Aspose.Slides.LineDashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.Dash:
                return Aspose.Slides.LineDashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.LongDash:
                return Aspose.Slides.LineDashStyle.LargeDash;
            case GalnoRas.Signature.Domain.DashStyle.DashDot:
                return Aspose.Slides.LineDashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDot:
                return Aspose.Slides.LineDashStyle.LargeDashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDotDot:
                return Aspose.Slides.LineDashStyle.LargeDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.RoundDot:
                return Aspose.Slides.LineDashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.SquareDot:
                return Aspose.Slides.LineDashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.DashDotDot:
                return Aspose.Slides.LineDashStyle.SystemDashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDash:
                return Aspose.Slides.LineDashStyle.LargeDash;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDashDot:
                return Aspose.Slides.LineDashStyle.LargeDashDot;
            default:
                return Aspose.Slides.LineDashStyle.Solid;
        }
    }

    /// <summary>
    /// The border enum has few members, so the mapping is coarse: dash-like short styles become
    /// Dashed, Dot and RoundDot become Inset, the long and mixed styles become Beveled, and
    /// SquareDot becomes Underline.
    /// </summary>
    internal static DraneZo.Annotations.BorderStyle ToPdfBorderStyle(GalnoRas.Signature.Domain.DashStyle a)
    {
        switch (a)
        {
            case GalnoRas.Signature.Domain.DashStyle.Solid:
                return DraneZo.Annotations.BorderStyle.Solid;
            case GalnoRas.Signature.Domain.DashStyle.ShortDash:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.ShortDot:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDot:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDotDot:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.Dot:
                return DraneZo.Annotations.BorderStyle.Inset;
            case GalnoRas.Signature.Domain.DashStyle.Dash:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.LongDash:
                return DraneZo.Annotations.BorderStyle.Beveled;
            case GalnoRas.Signature.Domain.DashStyle.DashDot:
                return DraneZo.Annotations.BorderStyle.Dashed;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDot:
                return DraneZo.Annotations.BorderStyle.Beveled;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDotDot:
                return DraneZo.Annotations.BorderStyle.Beveled;
            case GalnoRas.Signature.Domain.DashStyle.RoundDot:
                return DraneZo.Annotations.BorderStyle.Inset;
            case GalnoRas.Signature.Domain.DashStyle.SquareDot:
                return DraneZo.Annotations.BorderStyle.Underline;
            case GalnoRas.Signature.Domain.DashStyle.DashDotDot:
                return DraneZo.Annotations.BorderStyle.Beveled;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDash:
                return DraneZo.Annotations.BorderStyle.Beveled;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDashDot:
                return DraneZo.Annotations.BorderStyle.Beveled;
            default:
                return DraneZo.Annotations.BorderStyle.Solid;
        }
    }

    /// <summary>
    /// The GDI+ enum has no long variants, so length is dropped: LongDash and DashLongDash become
    /// Dash, and LongDashDot, LongDashDotDot and DashLongDashDot become DashDot.
    /// </summary>
    internal static System.Drawing.Drawing2D.DashStyle ToGdiDashStyle(GalnoRas.Signature.Domain.DashStyle a)
    {
        switch (a)
        {
            case GalnoRas.Signature.Domain.DashStyle.Solid:
                return System.Drawing.Drawing2D.DashStyle.Solid;
            case GalnoRas.Signature.Domain.DashStyle.ShortDash:
                return System.Drawing.Drawing2D.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.ShortDot:
                return System.Drawing.Drawing2D.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDot:
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.ShortDashDotDot:
                return System.Drawing.Drawing2D.DashStyle.DashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.Dot:
                return System.Drawing.Drawing2D.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.Dash:
                return System.Drawing.Drawing2D.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.LongDash:
                return System.Drawing.Drawing2D.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.DashDot:
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDot:
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.LongDashDotDot:
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            case GalnoRas.Signature.Domain.DashStyle.RoundDot:
                return System.Drawing.Drawing2D.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.SquareDot:
                return System.Drawing.Drawing2D.DashStyle.Dot;
            case GalnoRas.Signature.Domain.DashStyle.DashDotDot:
                return System.Drawing.Drawing2D.DashStyle.DashDotDot;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDash:
                return System.Drawing.Drawing2D.DashStyle.Dash;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDashDot:
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            default:
                return System.Drawing.Drawing2D.DashStyle.Solid;
        }
    }

}

/// <summary>
/// Base for text elements that draw themselves. Subclasses supply Depth, used as the horizontal
/// extent, and Text; vertical metrics come straight from the font, with X as ascent, Width as
/// descent and Y as line spacing.
/// </summary>
internal abstract class ShapeElement2 : IShape2, IRectangle2
{
    private readonly SizedFont font;
    private readonly ElementNode2 node;
    private readonly ElementContext context;
    /// <summary>
    /// Horizontal position, written by SetOffset and 0 until then; both the text location and the
    /// underline endpoints read it, so set it before calling Offset.
    /// </summary>
    private double offset;

    protected ShapeElement2(ElementNode2 a, SizedFont b, ElementContext c)
    {
        this.node = a;
        this.context = c;
        this.font = b;
    }

    public abstract double Depth();

    [ExposedMember]
    protected abstract string Text();

    public override string ToString()
    {
        return this.Text();
    }

    /// <summary>
    /// Builds a group holding one styled text run at (offset, 0) whose box is Depth wide and X
    /// (ascent) tall. The host's foreground and background colors and its baseline for this element
    /// are read on each call.
    /// </summary>
    public DrawingElement2 Offset()
    {
        // Height here is the ascent only, not Height, which would add the descent.
        SizeF size = new SizeF((float)this.Depth(), (float)this.X());
        // The baseline is asked of the host's text metrics with this element passed in, so it may
        // differ per element.
        double baseline = this.GetHost().GetTextMetrics().GetBaselineOffset(this);
        PointF location = new PointF((float)this.GetOffset(), 0f);
        ArgbColor3 foreColor = this.GetHost().GetForeColor();
        ArgbColor3 backColor = this.GetHost().GetBackColor();
        CloneableNode group = new CloneableNode();
        group.Add(new StyledText(this.font, foreColor, backColor, location, this.Text(), size, (float)baseline));
        // The underline is appended after the text, so it is drawn in the same group on top of it,
        // and only while the host reports enabled.
        if (this.GetHost().IsEnabled())
        {
            group.Add(this.CreateUnderline());
        }
        return group;
    }

    /// <summary>
    /// Thickness and vertical position scale with the font size; at size 12, thickness is 0.067 ×
    /// 12 ≈ 0.80 and y is 0.108 × 12 ≈ 1.30.
    /// </summary>
    private DrawingElement2 CreateUnderline()
    {
        float thickness = 0.067f * this.Fill().GetFontSize();
        float y = 0.108f * this.Fill().GetFontSize();
        // Both endpoints share y, so the line is horizontal and spans exactly from offset to
        // offset + Depth, matching the text run's width.
        AnnotationShape line = AnnotationShape.CreateFromLine(new PointF((float)this.GetOffset(), y), new PointF((float)(this.GetOffset() + this.Depth()), y));
        // Uses the host's foreground color at the time of the call, the same color as the text.
        line.SetStyle(new Pen2(this.GetHost().GetForeColor(), thickness));
        return line;
    }

    public ElementContext Style()
    {
        return this.context;
    }

    public ElementNode2 Outline()
    {
        return this.node;
    }

    public double GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(double a)
    {
        this.offset = a;
    }

    /// <summary>
    /// Vertical extents all read the font on every call rather than caching, so they follow
    /// whatever the SizedFont reports.
    /// </summary>
    public double Y()
    {
        return this.font.GetLineSpacing();
    }

    public double X()
    {
        return this.font.GetAscent();
    }

    public double Width()
    {
        return this.font.GetDescent();
    }

    /// <summary>
    /// Ascent plus descent, not line spacing; with ascent 10 and descent 3 this gives 13.
    /// </summary>
    public double Height()
    {
        return this.X() + this.Width();
    }

    public SizedFont Fill()
    {
        return this.font;
    }

    /// <summary>
    /// The host is looked up through the node on every call and never stored, so all host-dependent
    /// values reflect the node's current host.
    /// </summary>
    private IHost GetHost()
    {
        return this.node.GetElements();
    }

}
