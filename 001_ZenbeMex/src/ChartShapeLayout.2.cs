/*
 * Lays out and renders a chart shape into the render context's drawable. Layout may switch the
 * document off East Asian font layout for the duration of Build and restores it afterwards. Build
 * then prepares the chart groups, draws the background, and registers title, data label and axis
 * elements with the arranger. It builds the plot layout, places each element against the chosen
 * bounds, and renders the child shapes. The four margins are shared state: content bounds are
 * always recomputed from them and the drawable size, and their setters are reachable by the
 * arranger, which receives this instance.
 */
using System;

using System.Collections.Generic;

using System.Drawing;

using ZenbeMex;

using ZenbeMex.Drawing;

using ZenbeMex.Drawing.Charts;

using ZenbeMex.Themes;



internal sealed class ChartShapeLayout

{

    /// <summary>
    /// Gap used by ExpandPlotBounds on each side and below the plot.
    /// </summary>
    internal readonly float Spacing = UnitConverter.dprz(1.5);



    /// <summary>
    /// Built lazily by GetDefaultTextFormat and then shared by every text frame it is applied to.
    /// </summary>
    private TextFormat defaultTextFormat;

    private readonly ShapeBase shape;

    private readonly ChartPartBuilder chart;

    private readonly ChartContext4 context;

    private ChartDataLabelHost dataLabelHost;

    private ChartLayoutBuilder layoutBuilder;

    private readonly mrf arranger;

    private float leftMargin;

    private float rightMargin;

    private float topMargin;

    private float bottomMargin;

    /// <summary>
    /// Title and axis elements added in creation order; ArrangeElements positions each of them.
    /// </summary>
    private readonly List<LayoutElementBase> elements = new List<LayoutElementBase>();



    private ChartShapeLayout(ShapeBase chartShape, ChartContext4 renderContext)

    {

        chart = chartShape.feqe() as ChartPartBuilder;

        shape = chartShape;

        context = renderContext;

        arranger = new mrf(this);

    }



    internal static Drawable Layout(ShapeBase chartShape, ChartContext4 renderContext)

    {

        ChartShapeLayout layout = new ChartShapeLayout(chartShape, renderContext);

        Document document = renderContext.doob().fjum.fcxp(true);

        // Checked once, so the restore in the finally block matches the change made before Build.
        bool overrideLayout = NeedsLayoutOverride(document);

        try

        {

            if (overrideLayout)

            {

                DisableFarEastLayout(document);

            }



            layout.Build();

        }

        finally

        {

            if (overrideLayout)

            {

                // Runs even when Build throws, so the document's font slot and UseFELayout flag
                // are not left altered.
                RestoreFarEastLayout(document);

            }

        }



        renderContext.donz().bcgm(true);

        return renderContext.donz();

    }



    /// <summary>
    /// Order matters: UpdateDataLabelHost reads the host and BuildLayout uses the builder, both of
    /// which CreateElements creates. EndLayout's donx call closes the group that CreateElements
    /// opened, so it runs last.
    /// </summary>
    private void Build()

    {

        PrepareGroups();

        AddBackground();

        CreateElements();

        ShapeGroup group = layoutBuilder.BuildLayout();

        UpdateDataLabelHost();

        dataLabelHost.byms();

        ArrangeElements(group);

        RenderChildShapes();

        EndLayout();

    }



    private void UpdateDataLabelHost()

    {

        if (chart.cgjj().cerf().LastGroupHasFlag())

        {

            // Rebuilds the host using the bounds from the previous host's bynh result.
            dataLabelHost = new ChartDataLabelHost(chart, context, dataLabelHost.bynh());

        }

    }



    private void PrepareGroups()

    {

        // When the first group reports bbta, only that group is prepared; otherwise every visible
        // group is.
        if (PlotArea().GetFirstGroup().bbta())

        {

            PlotArea().GetFirstGroup().bbry();

            return;

        }



        foreach (ChartContext item in PlotArea().GetVisibleGroups())

        {

            item.bbry();

        }

    }



    private void CreateElements()

    {

        ShapeGroup group = new ShapeGroup(null);

        group.bcgk(PathData.aegy(GetContentBounds()));

        context.donx(group);

        // cycm is called before any element is registered; the title, data labels and axes then
        // follow in that order.
        arranger.cycm();

        AddTitleElement((IShapeProps)chart.cgjj());

        dataLabelHost = CreateDataLabelHost();

        AddAxisElements();

        // Content bounds are read again from the current margins rather than reused from the start
        // of this method.
        layoutBuilder = new ChartLayoutBuilder(chart.cgjj(), context, GetContentBounds());

    }



    private void EndLayout()

    {

        context.donx();

    }



    private void RenderChildShapes()

    {

        BuildInput input = new BuildInput(context.doob());

        foreach (ShapeBase child in shape.GetChildNodes(NodeType.Any, isDeep: false))

        {

            PointF pointF = child.feqc();

            // The child's stored position is relative, so it is scaled by the drawable size; e.g.
            // 0.25 on a 800-wide drawable gives X 200.
            PointF target = new PointF(x: pointF.X * context.dood().Width, y: pointF.Y * context.dood().Height);

            PointF extent = GetChildExtent(child);

            ShapeTransform2 transform = child.feqe().fkgs;

            // For a rotated child the transform's width and height swap roles, so spans and scale
            // factors are crossed over.
            bool rotated = AxisLayoutHelper.cehn(transform.GetRotation().eteo());

            float spanX = (rotated ? ((float)transform.GetHeight()) : ((float)transform.GetWidth()));

            float spanY = (rotated ? ((float)transform.GetWidth()) : ((float)transform.GetHeight()));

            float deltaX = Math.Abs(extent.X - target.X);

            float deltaY = Math.Abs(extent.Y - target.Y);

            // A child whose target and extent already coincide on both axes keeps its own size and
            // is not rendered here.
            if (MathUtil.efpi(deltaX) && MathUtil.efpi(deltaY))

            {

                continue;

            }



            // The scale is the distance between target and extent over the current span; with
            // deltaX 50 and spanX 100 the width is halved. A zero span gives scale 1, which avoids
            // dividing by it.
            double scaleX = (MathUtil.efpi(spanX) ? 1.0 : ((double)(deltaX / spanX)));

            double scaleY = (MathUtil.efpi(spanY) ? 1.0 : ((double)(deltaY / spanY)));

            // The transform is changed only for rendering; the clone is put back afterwards so the
            // shape model keeps its own size and position.
            ShapeTransform2 original = transform.Clone();

            transform.SetWidth(transform.GetWidth() * (rotated ? scaleY : scaleX));

            transform.SetHeight(transform.GetHeight() * (rotated ? scaleX : scaleY));

            MoveTo(transform, target, rotated);

            ApplyDefaultFont(child);

            IBuilder builder = fur.bjsw(child);

            context.donz().ahsr(builder.RenderShape(input));

            child.feqe().fkgs = original;

        }

    }



    private static void MoveTo(ShapeTransform2 transform, PointF target, bool rotated)

    {

        RectangleF rectangleF = GeometryHelper3.evjb(transform.GetBounds(), (float)transform.GetRotation().eteo());

        // A rotated shape is aligned by the rectangle that evjb computes from its bounds and
        // rotation, rather than by its stored left and top.
        float offsetX = (rotated ? (target.X - rectangleF.X) : (target.X - (float)transform.GetLeft()));

        float offsetY = (rotated ? (target.Y - rectangleF.Y) : (target.Y - (float)transform.GetTop()));

        transform.TranslateBy(offsetX, offsetY);

    }



    private PointF GetChildExtent(ShapeBase child)

    {

        // When feqb is non-zero, feqd is relative and is scaled by the drawable size; otherwise it
        // is used as stored.
        if (child.feqb() != 0)

        {

            return new PointF(child.feqd().X * context.dood().Width, child.feqd().Y * context.dood().Height);

        }



        return child.feqd();

    }



    private void ApplyDefaultFont(ShapeBase child)

    {

        if (child == null)

        {

            return;

        }



        // Text frames get the default font directly; wzs groups are walked recursively.
        if (child.feqe() is TextFrameShape textFrame)

        {

            ApplyDefaultFont(textFrame.GetLayoutInfo());

        }

        else if (child.feqe() is wzs)

        {

            ApplyDefaultFontToGroup(child);

        }

    }



    private void ApplyDefaultFontToGroup(ShapeBase group)

    {

        // The group's own text is handled first, then each direct child, recursing into nested wzs
        // groups.
        ApplyDefaultFont(((wzs)group.feqe()).eyap());

        foreach (ShapeBase child in group.GetChildNodes(NodeType.Any, isDeep: false))

        {

            if (child.feqe() is wzs)

            {

                ApplyDefaultFontToGroup(child);

            }



            if (child.feqe() is TextFrameShape)

            {

                ApplyDefaultFont(((TextFrameShape)child.feqe()).GetLayoutInfo());

            }

        }

    }



    private void ApplyDefaultFont(RenderState5 state)

    {

        if (state != null)

        {

            foreach (NodeReference2 item in state.GetOrCreateBorders().egcf())

            {

                // Every border item receives the same cached default text format.
                item.eppv().ackv().AssignProperties(GetDefaultTextFormat());

            }

        }

    }



    internal void AddTitleElement(IShapeProps props)

    {

        // A title whose awgk returns false adds no element.
        if (!props.awgk())

        {

            return;

        }



        arranger.cycl();

        xht title = new xht(props, context, GetContentBounds());

        arranger.cycl(title, false);

        arranger.cycl(title);

        elements.Add(title);

    }



    private void AddAxisElements()

    {

        List<ChartAxis> list = new List<ChartAxis>();

        // Vertical axes are registered before horizontal ones, and each axis before its display
        // unit.
        list.AddRange(GetAxes(isVertical: true));

        list.AddRange(GetAxes(isVertical: false));

        foreach (ChartAxis item in list)

        {

            AddAxisElement(item, unit: false);

            AddAxisElement(item, unit: true);

        }

    }



    private void AddAxisElement(ChartAxis axis, bool unit)

    {

        IShapeProps obj = (unit ? (IShapeProps)axis.DisplayUnit : axis);

        // Only a display unit whose fdcj holds is registered as final.
        bool isFinal = unit && axis.DisplayUnit.fdcj();

        if (obj.awgk())

        {

            // The axis's awgj value is registered as well, but only when the plot area has no
            // shape format or its format reports aapd.
            if (PlotArea().GetShapeFormat() == null || PlotArea().GetShapeFormat().aapd())

            {

                arranger.cycl(obj.awgj(), isFinal);

            }



            LayoutElementBase item = ((!unit) ? ((LayoutElementBase)new AlignedPlacement(axis, context, GetContentBounds())) : ((LayoutElementBase)new kxp(axis.DisplayUnit, context, GetContentBounds())));

            arranger.cycl(item, isFinal);

            elements.Add(item);

        }

    }



    private List<ChartAxis> GetAxes(bool isVertical)

    {

        List<ChartAxis> list = new List<ChartAxis>();

        foreach (ChartContext item in PlotArea().GetGroups())

        {

            // Only groups reporting bbsn are treated as axis pairs, so the cast below depends on
            // this check.
            if (item.bbsn())

            {

                IChartAxisPair axisPair = (IChartAxisPair)item;

                AddAxis(list, axisPair.GetCategoryAxis(), isVertical);

                AddAxis(list, axisPair.GetValueAxis(), isVertical);

            }

        }



        return list;

    }



    private static void AddAxis(IList<ChartAxis> axes, ChartAxis axis, bool isVertical)

    {

        // Axes shared between groups are added once; hidden axes go to the front and visible ones
        // to the end.
        if (axis.fdhz() == isVertical && !axes.Contains(axis))

        {

            if (axis.Hidden)

            {

                axes.Insert(0, axis);

            }

            else

            {

                axes.Add(axis);

            }

        }

    }



    private void ArrangeElements(ShapeGroup group)

    {

        // Without a default plot shape the builder's offset bounds are used as the second
        // argument; with one, its plain bounds.
        RectangleF rectangleF = ((!PlotArea().HasDefaultShape()) ? layoutBuilder.GetBoundsWithOffset() : layoutBuilder.GetBounds());

        BoundsCalculator calculator = new BoundsCalculator();

        RectangleF rectangleF2 = calculator.dtwu(group);

        // Without a default shape the target is the builder's bounds when a shape format exists,
        // else the content bounds. With a default shape it is the computed group bounds, widened
        // by ExpandPlotBounds when the plot area has axes.
        RectangleF targetBounds = ((!PlotArea().HasDefaultShape()) ? ((PlotArea().GetShapeFormat() != null) ? layoutBuilder.GetBounds() : GetContentBounds()) : (PlotArea().HasAxes() ? ExpandPlotBounds(rectangleF2) : rectangleF2));

        foreach (LayoutElementBase item in elements)

        {

            item.bpcr(targetBounds, rectangleF);

        }

    }



    private RectangleF ExpandPlotBounds(RectangleF bounds)

    {

        float topOffset = 0f;

        float extraHeight = 0f;

        foreach (ChartAxis item in PlotArea().GetAxes())

        {

            // Axes for which fdhz holds, and hidden axes, add no room.
            if (item.fdhz() || item.Hidden)

            {

                continue;

            }



            // A top axis without fdid adds its size both above the plot and to the height; a
            // bottom axis with fdid adds height only.
            if (item.fdif() == AxisKind.Top && !item.fdid())

            {

                float size = item.fdio().cfvx() + item.fdim();

                topOffset += size;

                extraHeight += size;

            }

            else if (item.fdif() == AxisKind.Bottom && item.fdid())

            {

                extraHeight += item.fdik() + item.fdim();

            }

        }



        // Widened by Spacing on each side, so a width of 400 becomes 400 + 2 * Spacing.
        float x = bounds.X - Spacing;

        float width = bounds.Width + 2f * Spacing;

        RectangleF rectangleF = layoutBuilder.GetBounds();

        float y = rectangleF.Y - topOffset;

        rectangleF = layoutBuilder.GetBounds();

        float height = rectangleF.Height + extraHeight + Spacing;

        // If the grown layout height is still shorter than the group bounds, the group bounds' top
        // and height (plus Spacing) are used instead.
        if (height < bounds.Height)

        {

            y = bounds.Y;

            height = bounds.Height + Spacing;

        }



        return new RectangleF(x, y, width, height);

    }



    private ChartDataLabelHost CreateDataLabelHost()

    {

        ChartRichText richText = null;

        if (chart.cgjj().cerd() != null && chart.cgjj().cerd().fdrx() != null)

        {

            richText = chart.cgjj().cerd().fdrx();

            // The rich text is detached while the first host is built and registered with the
            // arranger.
            chart.cgjj().cerd().fdru(null);

        }



        ChartDataLabelHost host = new ChartDataLabelHost(chart, context, GetContentBounds());

        arranger.cycl(host);

        if (richText != null)

        {

            // The rich text is put back, and a second host built with it is returned; the arranger
            // keeps the first one.
            chart.cgjj().cerd().fdru(richText);

            host = new ChartDataLabelHost(chart, context, GetContentBounds());

        }



        return host;

    }



    private void AddBackground()

    {

        DrawingShape background = CreateBackgroundShape(GetContentBounds());

        AxisLayoutHelper.cehm(background, chart.cgju(), null, context.dooa().efrj(), 0);

        context.donz().ahsr(background);

    }



    private DrawingShape CreateBackgroundShape(RectangleF bounds)

    {

        // Without cgjt the background is a plain rectangle; otherwise it has rounded corners.
        if (!chart.cgjt())

        {

            return DrawingShape.dbyc(bounds);

        }



        float radius = 254000f;

        // The corner radius never exceeds the bounds' height or width; e.g. bounds 100000 high
        // give a radius of 100000.
        radius = Math.Min(radius, bounds.Height);

        radius = Math.Min(radius, bounds.Width);

        DrawingShape drawingShape = new DrawingShape();

        PathFigure figure = new PathFigure();

        drawingShape.dbye().aeha().Add(figure);

        RectangleF topLeft = new RectangleF(bounds.Left, bounds.Top, radius, radius);

        RectangleF topRight = new RectangleF(bounds.Right - radius, bounds.Top, radius, radius);

        RectangleF bottomRight = new RectangleF(bounds.Right - radius, bounds.Bottom - radius, radius, radius);

        RectangleF bottomLeft = new RectangleF(bounds.Left, bounds.Bottom - radius, radius, radius);

        // Four quarter arcs, clockwise from top-left, starting at 180, 270, 0 and 90 degrees,
        // trace the rounded outline.
        figure.copg(new ArcGeometry(topLeft, 180.0, 90.0));

        figure.copg(new ArcGeometry(topRight, 270.0, 90.0));

        figure.copg(new ArcGeometry(bottomRight, 0.0, 90.0));

        figure.copg(new ArcGeometry(bottomLeft, 90.0, 90.0));

        figure.coph(true);

        return drawingShape;

    }



    private static bool NeedsLayoutOverride(Document document)

    {

        // An override is needed only when East Asian layout is on, the style check passes, and the
        // font slot is MinorEastAsia.
        if (document.CompatibilityOptions.UseFELayout && document.Styles.fipx().afhz().eidp())

        {

            return document.Styles.fipx().afhv() == FontSlot2.MinorEastAsia;

        }



        return false;

    }



    private static void DisableFarEastLayout(Document document)

    {

        document.Styles.fipx().afgd(FontSlot2.MinorLatin);

        document.CompatibilityOptions.UseFELayout = false;

    }



    private static void RestoreFarEastLayout(Document document)

    {

        document.Styles.fipx().afgd(FontSlot2.MinorEastAsia);

        document.CompatibilityOptions.UseFELayout = true;

    }



    private RectangleF GetContentBounds()

    {

        return new RectangleF(GetLeftMargin(), GetTopMargin(), GetContentWidth(), GetContentHeight());

    }



    internal ChartPartBuilder Chart()

    {

        return chart;

    }



    internal ChartContext4 RenderContext()

    {

        return context;

    }



    internal float GetTopMargin()

    {

        return topMargin;

    }



    internal void SetTopMargin(float value)

    {

        topMargin = value;

    }



    internal float GetLeftMargin()

    {

        return leftMargin;

    }



    internal void SetLeftMargin(float value)

    {

        leftMargin = value;

    }



    internal float GetRightMargin()

    {

        return rightMargin;

    }



    internal void SetRightMargin(float value)

    {

        rightMargin = value;

    }



    internal float GetBottomMargin()

    {

        return bottomMargin;

    }



    internal void SetBottomMargin(float value)

    {

        bottomMargin = value;

    }



    private float GetContentWidth()

    {

        // Clamped at zero: width 500 with margins 300 and 250 gives 0, not -50.
        return Math.Max(context.dood().Width - (GetLeftMargin() + GetRightMargin()), 0f);

    }



    private float GetContentHeight()

    {

        return Math.Max(context.dood().Height - (GetTopMargin() + GetBottomMargin()), 0f);

    }



    private TextFormat GetDefaultTextFormat()

    {

        if (defaultTextFormat == null)

        {

            defaultTextFormat = new TextFormat();

            defaultTextFormat.AsciiFormat(new CloneableState());

            defaultTextFormat.AsciiFormat().SetText(context.doob().bruq().aisk(FontSlot2.MinorLatin));

            // If the minor Latin font lookup gives no valid name, a fixed name from the string
            // table is used.
            if (!StringHelper.IsValid(defaultTextFormat.AsciiFormat().GetText()))

            {

                defaultTextFormat.AsciiFormat().SetText(StringTable2.Lookup(-2076913255));

            }



            defaultTextFormat.Frame(new ShadingNode(context.doob().bruq().aisk(ThemeColor.Text1)));

        }



        return defaultTextFormat;

    }



    internal ChartGroup PlotArea()

    {

        // Evaluated anew on every call rather than cached.
        return chart.cgjj().cerf();

    }

}
