using System.Collections.Generic;
using System.Drawing.Drawing2D;

///<summary>
/// Visitor that draws the outlines of the visited shapes.
///</summary>
internal sealed class PaintVisitor : INodeVisitor2
{
    readonly nty appearance;
    readonly double strokeWidth;
    readonly ColorValue2 color;
    readonly Dictionary<object, object> clones;
    readonly Stack<ShapeGroup> groups = new Stack<ShapeGroup>();
    ///<summary>
    /// Initializes a new instance of the <see cref="PaintVisitor"/> class.
    ///</summary>
    ///<param name="strokeWidth">Current stroke width.</param>
    ///<param name="color">Current stroke color.</param>
    ///<param name="outlineAppearance">Outline style.</param>
    private PaintVisitor(double strokeWidth, ColorValue2 color, nty outlineAppearance)
    {
        this.strokeWidth = strokeWidth;
        this.color = color;
        this.appearance = outlineAppearance;
        this.clones = new Dictionary<object, object>();
        // A root group with no parent is pushed first, so Current always has a target before any
        // group starts.
        this.groups.Push(new ShapeGroup(null));
    }

    ///<summary> 
    ///  Draws an outline.
    ///</summary>
    ///<param name="graphicsContext">Current group.</param>
    ///<param name="container">Shape that needs the outline.</param>
    ///<param name="outline">Outline styles.</param>
    ///<returns>The outline group.</returns>
    internal static ShapeGroup BuildLayer(ShapeGroup graphicsContext, FieldResolver container, IStyleCollection outline)
    {
        // Returns the group unchanged when the width check efpr holds, so no outline layer is
        // added.
        if (MathUtil.efpr(container.GetSource().bots()))
            return graphicsContext;

        nty outlineAppearnce = outline.GetTheme().eiym();
        ColorValue2 color = container.GetSource().awve().fbvb(outline.GetStyleInfo(), null);
        // Alpha is read before the colour is forced opaque, so the softening step still sees the
        // original value.
        int originalAlpha = color.dicf();
        if (outlineAppearnce == nty.dhlp)
        {
            color = new ColorValue2(255, color);
        }

        var outlinePlayTarget = new PaintVisitor(container.GetSource().bots(), color, outlineAppearnce);
        graphicsContext.aaec(outlinePlayTarget);
        // This style returns the drawn outline directly, without alpha scaling or the overlay
        // filter.
        if (outlineAppearnce == nty.dhlk)
            return outlinePlayTarget.Current();

        // A fully opaque source skips scaling; any lower alpha scales the shape with that value.
        ShapeGroup graphicsPath = originalAlpha == 255 ? outlinePlayTarget.Current() : ShapeEffects.ScaleShape(outlinePlayTarget.Current(), originalAlpha, (ContextOptions2) 12700, outline.fjum);
        var albersProjectionBrush = new WrapperNode2();
        // Half the stroke width is used, as a stroke extends half its width on each side of the
        // path.
        albersProjectionBrush.ewyc(container.cops(container.GetSource().bots() / 2.0));
        return ((IFilter) new BitmapOverlayFilter(albersProjectionBrush, container.copt()))
            .Filter(graphicsPath);
    }

    ///<summary> 
    ///  Starts drawing a group.
    ///</summary>
    ///<param name="group">Group being played.</param>
    public override void VisitGroupBegin(ShapeGroup group)
    {
        this.PushGroup(group);
    }

    ///<summary> 
    ///  Ends drawing a group.
    ///</summary>
    ///<param name="group">Group being played.</param>
    public override void VisitGroupEnd(ShapeGroup group)
    {
        this.PopGroup();
    }

    ///<summary> 
    ///  Plays a shape with a fill or a stroke.
    ///</summary>
    ///<param name="graphicsRecord">The shape.</param>
    public override void VisitStroke(DrawingShape graphicsRecord)
    {
        // Shapes with neither a usable fill nor a usable stroke add nothing.
        if ((graphicsRecord.dbyd() == null || graphicsRecord.dbyd().efxx()) &&
            (graphicsRecord.dbyc() == null ||
             graphicsRecord.dbyc().ceee() == null || graphicsRecord.dbyc().ceee().efxx()))
        {
            return;
        }

        DrawingShape outlineGraphics = graphicsRecord.dbyf();
        // The fill is cleared so only the stroke in the outline colour is drawn.
        outlineGraphics.dbyc((FillSource2) null);
        outlineGraphics.dbyc(new NodeWriter2(color, (float) strokeWidth));
        // Round joins avoid spikes at sharp corners of the outline.
        outlineGraphics.dbyc().cedw(LineJoin.Round);
        if (appearance == nty.dhlk)
        {
            this.Current().ahsr(ShapeEffects.BuildDashedOutline(outlineGraphics, strokeWidth, color));
        }
        else
        {
            this.Current().ahsr(outlineGraphics);
        }
    }

    ///<summary> 
    ///  Plays the path of a border.
    ///</summary>
    ///<param name="wmfRecord">The border.</param>
    public override void VisitPath(Border3 wmfRecord)
    {
        DrawingShape outlineGraphics = DrawingShape.dbyc(wmfRecord.ecrj());
        outlineGraphics.dbyc(new NodeWriter2(color, (float)strokeWidth));
        outlineGraphics.dbyc().cedw(LineJoin.Round);
        if (appearance == nty.dhlk)
        {
            this.Current().ahsr(ShapeEffects.BuildDashedOutline(outlineGraphics, strokeWidth, color));
        }
        else
        {
            this.Current().ahsr(outlineGraphics);
        }
    }

    ///<summary> 
    ///  Starts drawing a group.
    ///</summary>
    ///<param name="group">Group being played.</param>
    void PushGroup(ShapeGroup group)
    {
        // The clone is added to the current group before it is pushed, so nested groups keep their
        // order.
        ShapeGroup currentPath = CreateOutline(group);
        this.Current().ahsr(currentPath);
        this.groups.Push(currentPath);
    }

    ///<summary> 
    ///  Ends drawing a group.
    ///</summary>
    void PopGroup()
    {
        this.groups.Pop();
    }

    ShapeGroup CreateOutline(ShapeGroup inputPath)
    {
        // Passing the shared map lets clones done in one visit reuse earlier copies.
        ShapeGroup outline = (ShapeGroup)inputPath.aaec(this.clones);
        outline.bcgk((PathData) null);
        outline.ahsr();
        return outline;
    }

    ShapeGroup Current()
    {
        return this.groups.Peek();
    }
}
