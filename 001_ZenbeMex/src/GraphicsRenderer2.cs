/*
 * Walks display nodes and writes paragraphs, shaped text runs, vector paths and images through the
 * writer's sub-writers. All text goes through one shared ShapedTextWriter. Paragraph, path and
 * image rendering call FlushState first, so any open text block is ended before other output.
 * BeginGroup and EndGroup bracket a node with bari().anmh() and anmi() calls, apply its transform
 * and colour on entry, and count nesting so GetMaxSaveDepth can report the deepest level. Paths
 * are written as fill and stroke paints followed by a paint-rule token chosen by WriteFillRule.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GraphicsRenderer2 : INodeVisitor2
{
    /// <summary>
    /// Set only by the constructor that takes a RenderContext3 and null with the three-argument
    /// one. When null, DrawImage uses a fresh TransformMatrix and RenderPathElement skips its flag
    /// update.
    /// </summary>
    private readonly RenderContext3 renderContext;

    private readonly NodeWriterBase writer;

    private readonly ElementContext context;

    private readonly ColorSink colorSink;

    private readonly ShapedTextWriter textWriter;

    private readonly IFontSink fontSink;

    private readonly GraphicsRenderer2.RendererCallback callback;

    private int depth;

    /// <summary>
    /// Highest value depth has reached. For example, three nested groups that are then all closed
    /// leave depth at 0 and maxDepth at 3.
    /// </summary>
    private int maxDepth;

    /// <summary>
    /// Passes renderContext in as the writer with no font sink, then stores it. The field is
    /// assigned after the chained constructor has already built the text writer and colour sink.
    /// </summary>
    internal GraphicsRenderer2(ElementContext context, RenderContext3 renderContext) : this(context, (NodeWriterBase)renderContext, (IFontSink)null)
    {
        this.renderContext = renderContext;
    }

    internal GraphicsRenderer2(ElementContext context, NodeWriterBase writer, IFontSink fontSink)
    {
        this.context = context;
        this.writer = writer;
        this.fontSink = fontSink;
        this.textWriter = new ShapedTextWriter(this.context, this.writer.barf(), this.writer.bari(), this.writer.barg());
        this.colorSink = new ColorSink(this.writer.barf());
        this.callback = new GraphicsRenderer2.RendererCallback(this);
    }

    /// <summary>
    /// Ends open text, opens the group without forcing it, then renders its display item. The
    /// matching EndGroup for a ShapeGroup is in RenderRunEnd, so the two must be called in pairs
    /// for depth to balance.
    /// </summary>
    public override void RenderParagraph(ShapeGroup group)
    {
        this.FlushState();
        this.BeginGroup(group, false);
        this.RenderDisplayItem(group.bcgl());
    }

    private void RenderDisplayItem(DisplayInfo item)
    {
        if (item == null)
        {
            return;
        }
        // An item of kind 2 under a host in mode 2 is queued on the context instead of being
        // rendered now. The cast requires such items to be ImageShape instances.
        if ((item.ajip() == (ObjectKind)2) && (this.context.GetHost().azhw() == (jyo)2))
        {
            this.context.QueueAction((ImageShape)item);
            return;
        }
        if (this.fontSink != null)
        {
            this.fontSink.RenderItem(item);
        }
    }

    public override void RenderRunEnd(ShapeGroup group)
    {
        this.EndGroup(group, false);
    }

    public override void RenderShape(ShapeNode2 shape)
    {
        if (shape.ebqf())
        {
            return;
        }
        this.BeginGroup(shape, false);
        if ((null != this.fontSink) && (null != shape.ebpz()))
        {
            this.fontSink.RenderItem(shape.ebpz());
        }
        // A glyph slot whose glyph info reports aoou() is drawn as a layout. Every other shape,
        // including glyph slots without that flag, goes through RenderShapedRun.
        GlyphSlot glyphSlot = shape as GlyphSlot;
        if (glyphSlot != null && glyphSlot.GetGlyphInfo().aoou())
        {
            this.textWriter.RenderLayout(glyphSlot);
        }
        else
        {
            this.textWriter.RenderShapedRun(shape);
        }
        this.EndGroup(shape, false);
    }

    public override void RenderPathElement(DrawingShape path)
    {
        this.FlushState();
        // The group is forced open when the fill or the stroke's fill has a nonzero efxw().
        // EndGroup repeats the same test, so the open and close match.
        this.BeginGroup(path, HasShapeKind(path));
        RectangleF bounds = GetUntransformedBounds(path);
        if (!IsEmpty(path.dbyd()))
        {
            this.writer.barh().dmox(path.dbyd(), false, bounds);
            if (this.renderContext != null)
            {
                // Passes alxi() OR-ed with whether this fill's efxw() equals 1, so a true alxi()
                // value is passed on unchanged whatever this path's fill is.
                this.renderContext.alxh(this.renderContext.alxi() | (path.dbyd().efxw() == (ShapeKind2)1));
            }
        }
        if (!IsEmpty(path.dbyc()))
        {
            this.writer.barh().dmox(path.dbyc(), bounds);
        }
        // When HasDifferentAlpha is true, the path is painted in two operations: fill only, then
        // stroke only, each preceded by its own colour emission. Otherwise a single operation
        // paints both.
        if (HasDifferentAlpha(path))
        {
            path.dbye().aegy(this.colorSink);
            this.WriteFillRule(path.dbyd(), null, path.dbye().aegy(), path.dbye().aehb());
            path.dbye().aegy(this.colorSink);
            this.WriteFillRule(null, path.dbyc(), path.dbye().aegy(), path.dbye().aehb());
        }
        else
        {
            path.dbye().aegy(this.colorSink);
            this.WriteFillRule(path.dbyd(), path.dbyc(), path.dbye().aegy(), path.dbye().aehb());
        }
        this.EndGroup(path, HasShapeKind(path));
    }

    /// <summary>
    /// True only when both paints are non-empty solid colours with different dicf() values; any
    /// missing, non-solid or both-255 case yields false. Example: 128 against 255 gives true, and
    /// 128 against 128 gives false.
    /// </summary>
    private static bool HasDifferentAlpha(DrawingShape path)
    {
        if (IsEmpty(path.dbyd()) || IsEmpty(path.dbyc()))
        {
            return false;
        }
        SolidFill fill = path.dbyd() as SolidFill;
        if (fill == null)
        {
            return false;
        }
        ColorValue2 fillColor = fill.ezvh();
        SolidFill strokeFill = path.dbyc().ceee() as SolidFill;
        if (strokeFill == null)
        {
            return false;
        }
        ColorValue2 strokeColor = strokeFill.ezvh();
        if (fillColor.dicf() == 255 && strokeColor.dicf() == 255)
        {
            return false;
        }
        return fillColor.dicf() != strokeColor.dicf();
    }

    private static bool HasShapeKind(DrawingShape path)
    {
        return (path.dbyc() != null && path.dbyc().ceee() != null && path.dbyc().ceee().efxw() != 0) || (path.dbyd() != null && path.dbyd().efxw() != 0);
    }

    public override void RenderImage(Border3 image)
    {
        // The check may return null, which drops the image, or another Border3, which is drawn in
        // place of the original.
        image = VisibilityCheck.ekhq(image, this, this.context.GetOptions(), this.writer.bari().anml().enfw());
        if (image == null)
        {
            return;
        }
        this.DrawImage(image);
    }

    public override void VisitClip(Background background)
    {
        background.dntq(this.callback);
    }

    private void DrawImage(Border3 image)
    {
        this.FlushState();
        System.Drawing.RectangleF bounds = image.ecrj();
        // A crop that is neither null nor zero expands the bounds, and the crop itself is also
        // passed on to the image writer.
        if (!CropRectangle.IsNullOrZero(image.ecrm()))
        {
            bounds = image.ecrm().Expand(bounds);
        }
        TransformMatrix transform = (this.renderContext != null) ? this.renderContext.alxh().elfw() : new TransformMatrix();
        this.writer.barh().dmox(image.ecrk(), bounds, image.ecrm(), transform);
    }

    public void RegisterResource(LineCollection lines)
    {
        RegionLayout region = this.writer.barg().bkip(lines);
        if (region != null)
        {
            this.writer.barf().fbjt(StringTable2.Lookup(-2076955921), region.GetName());
        }
    }

    private static bool IsEmpty(FillSource2 fill)
    {
        return fill == null || fill.efxx();
    }

    private static bool IsEmpty(NodeWriter2 stroke)
    {
        return stroke == null || IsEmpty(stroke.ceee());
    }

    private static System.Drawing.RectangleF GetUntransformedBounds(DrawingShape path)
    {
        // Clears the path's transform so BoundsCalculator measures the path without it, then puts
        // the same transform back before returning.
        TransformMatrix transform = path.GetFirstColor();
        path.bcgj(null);
        BoundsCalculator calculator = new BoundsCalculator();
        System.Drawing.RectangleF result = calculator.dtwu(path);
        path.bcgj(transform);
        return result;
    }

    /// <summary>
    /// Picks the paint token from which of fill and stroke are non-empty: both, fill only, stroke
    /// only, or neither. evenOdd selects between two tokens only when a stroke is present, and
    /// FillMode.Alternate adds one extra token only when a fill is present. Every branch ends with
    /// cnqf().
    /// </summary>
    private void WriteFillRule(FillSource2 fill, NodeWriter2 stroke, bool evenOdd, System.Drawing.Drawing2D.FillMode fillMode)
    {
        if (!IsEmpty(fill) && !IsEmpty(stroke))
        {
            string rule;
            if (evenOdd)
            {
                rule = StringTable2.Lookup(-2076873746);
            }
            else
            {
                rule = StringTable2.Lookup(-2076887890);
            }
            this.writer.barf().fbjt(rule);
            if (fillMode == FillMode.Alternate)
            {
                this.writer.barf().fbjt(StringTable2.Lookup(-2076847916));
            }
        }
        else if (!IsEmpty(fill))
        {
            this.writer.barf().fbjt(StringTable2.Lookup(-2076887042));
            if (fillMode == FillMode.Alternate)
            {
                this.writer.barf().fbjt(StringTable2.Lookup(-2076847916));
            }
        }
        else if (!IsEmpty(stroke))
        {
            string rule2;
            if (evenOdd)
            {
                rule2 = StringTable2.Lookup(-2076887514);
            }
            else
            {
                rule2 = StringTable2.Lookup(-2076887242);
            }
            this.writer.barf().fbjt(rule2);
        }
        else
        {
            this.writer.barf().fbjt(StringTable2.Lookup(-2076887538));
        }
        this.writer.barf().cnqf();
    }

    internal System.Drawing.RectangleF TransformRect(System.Drawing.RectangleF rect)
    {
        return this.writer.bari().anmh(rect);
    }

    internal System.Drawing.PointF TransformPoint(System.Drawing.PointF point)
    {
        return this.writer.bari().anmh(point);
    }

    /// <summary>
    /// Acts only when forced or when tyt.eitr accepts the pair. It then ends open text, calls
    /// anmh() on bari(), applies the pair's transform and second colour when tyt reports them, and
    /// counts the new level.
    /// </summary>
    private void BeginGroup(IColorPair pair, bool force)
    {
        if (force || tyt.eitr(pair))
        {
            this.FlushState();
            this.writer.bari().anmh();
            if (tyt.eits(pair))
            {
                this.writer.bari().anmh(pair.GetFirstColor());
            }
            if (tyt.eitt(pair))
            {
                ColorSink sink = new ColorSink(this.writer.barf());
                pair.GetSecondColor().aegy(sink);
                this.writer.barf().fbju(StringTable2.Lookup(-2076955366));
            }
            this.depth++;
            if (this.depth > this.maxDepth)
            {
                this.maxDepth = this.depth;
            }
        }
    }

    /// <summary>
    /// Uses the same force-or-eitr test as BeginGroup, so callers must pass the same force value to
    /// both; otherwise depth and the anmh()/anmi() calls go out of step.
    /// </summary>
    private void EndGroup(IColorPair pair, bool force)
    {
        if (force || tyt.eitr(pair))
        {
            this.FlushState();
            this.writer.bari().anmi();
            this.depth--;
        }
    }

    internal void FlushState()
    {
        this.textWriter.EndBlock();
    }

    internal int GetMaxSaveDepth()
    {
        return this.maxDepth;
    }

    private sealed class RendererCallback : ClipVisitor
    {
        private readonly GraphicsRenderer2 owner;

        public RendererCallback(GraphicsRenderer2 owner) : base(owner)
        {
            this.owner = owner;
        }
    }
}
