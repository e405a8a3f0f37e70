internal sealed partial class ChartLayoutEngine {
    private readonly PlotArea plotArea;
    private readonly ChartSettings settings;
    private readonly RenderOptions options;
    /// <summary>
    /// Derived by ChartGeometry.ejps from the chart bounds; ApplyManualLayout may replace it.
    /// </summary>
    private System.Drawing.RectangleF plotBounds;
    private readonly System.Drawing.RectangleF chartBounds;
    private bool compactAxes;
    private float leftMargin;
    private float rightMargin;
    private float topMargin;
    private float bottomMargin;
    /// <summary>
    /// Holds layouts whose manual result was empty, keyed by GetAxisPairKey; when groups share a
    /// key, only the last layout is kept.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<long, IShapePath> axisGroupLayouts = new System.Collections.Generic.Dictionary<long, IShapePath>();
    internal ChartLayoutEngine(ChartSettings settings, RenderOptions options, System.Drawing.RectangleF bounds) {
        this.settings = settings;
        plotArea = settings.ejyy();
        chartBounds = bounds;
        plotBounds = ChartGeometry.ejps(bounds, plotArea.fblv(), options);
        this.options = options;
    }
    /// <summary>
    /// Margins are measured before DrawBackground, whose inner bounds use them. bmej(group) is
    /// closed by the argument-less bmej() before returning, and the group is finally shifted to the
    /// plot origin.
    /// </summary>
    internal GradientBrush BuildLayout() {
        GradientBrush group = new GradientBrush(null);
        options.bmej(group);
        MeasureMargins();
        DrawBackground();
        RenderGroups();
        ApplyCompactAxes();
        group.aifb(new TransformMatrix());
        group.aifb().cdov(plotBounds.X, plotBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        options.bmej();
        return group;
    }
    private void DrawBackground() {
        ColorStyleBase style = GetBackgroundStyle();
        Shape2 shape = Shape2.ciot(GetInnerBounds());
        ChartGeometry.ejps(shape, plotArea.fblw(), (RenderState)null, style, 1);
        options.bmel().bwow((DrawingElement)shape);
    }
    /// <summary>
    /// If fblp holds exactly one group and fblr().zok() is true, the result is dcdj even when
    /// ejyz() is set; otherwise a non-null ejyz() gives dcdi, and anything else gives dcdh.
    /// </summary>
    private ColorStyleBase GetBackgroundStyle() {
        if (plotArea.fblp().Count == 1 && plotArea.fblr().zok()) {
            return options.bmem().dcdj();
        }
        if (settings.ejyz() != null) {
            return options.bmem().dcdi();
        }
        return options.bmem().dcdh();
    }
    /// <summary>
    /// ApplyManualLayout must fill axisGroupLayouts before the last step pushes the collected
    /// margins into them; this measuring loop walks fblq, not fblp.
    /// </summary>
    private void MeasureMargins() {
        fjm layout = new fjm(chartBounds, options);
        layout.bjaw();
        compactAxes = layout.bjat;
        ApplyManualLayout();
        foreach (ChartGroup group in plotArea.fblq()) {
            IShapePath path = this.cfcx(group);
            this.UpdateMargins(path);
        }
        this.ApplyMarginsToAxisGroups();
    }
    /// <summary>
    /// Each layout gets the current maxima through appy; a top or bottom that then differs is
    /// folded back in, so the raised values reach only the entries visited later.
    /// </summary>
    private void ApplyMarginsToAxisGroups() {
        foreach (System.Collections.Generic.KeyValuePair<long, IShapePath> entry in axisGroupLayouts) {
            IShapePath path = entry.Value;
            path.appy(leftMargin, rightMargin, topMargin, bottomMargin);
            if (topMargin != path.cdsl() || bottomMargin != path.cdsm()) {
                this.UpdateMargins(path);
            }
        }
    }
    /// <summary>
    /// Margins start at zero and only grow: a left margin of 10 and a path reporting 14 give 14,
    /// and a later path reporting 8 leaves 14.
    /// </summary>
    private void UpdateMargins(IShapePath path) {
        leftMargin = System.Math.Max(leftMargin, path.cdsj());
        rightMargin = System.Math.Max(rightMargin, path.cdsk());
        topMargin = System.Math.Max(topMargin, path.cdsl());
        bottomMargin = System.Math.Max(bottomMargin, path.cdsm());
    }
    /// <summary>
    /// A non-empty fph result becomes plotBounds for the groups that follow and clears the stored
    /// layouts. An empty result is stored under its axis key, but a zoc() group with buot() exactly
    /// 1 ends the loop.
    /// </summary>
    private void ApplyManualLayout() {
        if (!HasManualLayout()) {
            return;
        }
        foreach (ChartGroup group in plotArea.fblp()) {
            if (!group.zoc() || group.znv().buot() <= 1) {
                if (SupportsManualLayout(group)) {
                    fph layout = new fph(settings, group, options, plotBounds, HasManualLayout());
                    layout.appy();
                    System.Drawing.RectangleF bounds = layout.bkjt();
                    if (!bounds.IsEmpty) {
                        axisGroupLayouts.Clear();
                        plotBounds = bounds;
                    } else {
                        if (group.zoc() && group.znv().buot() == 1) {
                            return;
                        }
                        long key = GetAxisPairKey(group);
                        axisGroupLayouts[key] = (IShapePath)layout;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Puts the primary id in the high 32 bits and adds the cross id, so ids 3 and 5 give
    /// 12884901893; every group without zoe() shares key 0.
    /// </summary>
    private static long GetAxisPairKey(ChartGroup group) {
        if (!group.zoe()) {
            return 0L;
        }
        IChartAxisHolder holder = (IChartAxisHolder)group;
        long primary = holder.GetPrimaryAxis().fdmy();
        long cross = holder.GetCrossAxis().fdmy();
        return (primary << 32) + cross;
    }
    /// <summary>
    /// Rendering runs only when fblq is non-empty, although the loop walks fblp; the layers are
    /// composed either way.
    /// </summary>
    private void RenderGroups() {
        if (plotArea.fblq().Count > 0) {
            foreach (ChartGroup group in plotArea.fblp()) {
                RenderGroup(group);
            }
        }
        ComposeLayers();
    }
    /// <summary>
    /// Layers are added in index order, skipping null ones and those whose bwox() is zero; clipping
    /// to bmex() applies only to RequiresClipping indices and only when that rectangle is
    /// non-empty.
    /// </summary>
    private void ComposeLayers() {
        GradientBrush container = new GradientBrush(null);
        options.bmej(container);
        for (int i = 0; i < options.bmew().Length; i++) {
            GradientBrush layer = options.bmew()[i];
            if (layer != null && layer.bwox() > 0) {
                if (RequiresClipping(i)) {
                    if (!options.bmex().IsEmpty) {
                        layer.aifc(PathGroup.cmcr(options.bmex()));
                    }
                }
                options.bmel().bwow((DrawingElement)layer);
            }
        }
        options.bmej();
    }
    /// <summary>
    /// cdsc runs last for every group, including zox() groups, which skip znh and znl; bmej gets
    /// this path's bounds only while bmex(), the rectangle ComposeLayers clips to, is still empty.
    /// </summary>
    private void RenderGroup(ChartGroup group) {
        IShapePath path = this.cfcx(group);
        path.cdsd();
        path.cdse();
        if (options.bmex().IsEmpty) {
            options.bmej(path.GetBounds());
        }
        if (!group.zox()) {
            group.znh(path, options);
            group.znl();
        }
        path.cdsc();
    }
    private void ApplyCompactAxes() {
        // The flag comes from the fjm pass in MeasureMargins; ShowLabels is turned off on each
        // visible axis with fdms().
        if (compactAxes) {
            foreach (ZenbeMex.Drawing.Charts.ChartAxis axis in plotArea.fblt()) {
                if (axis.fdms() && !axis.Hidden) {
                    axis.fdmv().apyb(goa.ShowLabels, false);
                }
            }
        }
    }
    private static bool RequiresClipping(int layerIndex) {
        switch (layerIndex) {
        case 1:
        case 2:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 14:
        case 17:
        case 18:
        case 19:
        case 24:
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// With ejyz() set, the margins are ignored. Otherwise a 400×300 plot with margins of left 30,
    /// right 10, top 20 and bottom 40 gives (30, 20, 360, 240).
    /// </summary>
    private System.Drawing.RectangleF GetInnerBounds() {
        if (settings.ejyz() != null) {
            return new System.Drawing.RectangleF(0f, 0f, plotBounds.Width, plotBounds.Height);
        }
        return new System.Drawing.RectangleF(leftMargin, topMargin, GetInnerWidth(), GetInnerHeight());
    }
    /// <summary>
    /// Applies the same origin shift that BuildLayout gives the group to the inner bounds.
    /// </summary>
    internal System.Drawing.RectangleF GetTransformedBounds() {
        TransformMatrix matrix = new TransformMatrix();
        matrix.cdov(plotBounds.X, plotBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return GeometryUtil.bplv(GetInnerBounds(), matrix);
    }
    private static bool SupportsManualLayout(ChartGroup group) {
        return !group.zok() && !group.zoj() && !group.zon() && !group.zoo();
    }
    internal System.Drawing.RectangleF GetPlotArea() {
        return plotBounds;
    }
    /// <summary>
    /// Clamped at zero: a width of 50 with margins of 40 and 20 gives 0, not -10.
    /// </summary>
    private float GetInnerWidth() {
        return System.Math.Max(plotBounds.Width - (leftMargin + rightMargin), 0f);
    }
    private float GetInnerHeight() {
        return System.Math.Max(plotBounds.Height - (topMargin + bottomMargin), 0f);
    }
    private bool HasManualLayout() {
        return plotArea.fbmj();
    }
}
