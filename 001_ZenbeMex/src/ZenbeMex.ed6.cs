/// <summary>
/// Computes chart margins by adding amounts to a shared LayoutState. Callers feed in axes, series
/// items, legends, gaps and padding one at a time, and each call grows the top, bottom, left or
/// right inset; growth on the left is also copied into the ChartContext plot-left value. The same
/// file holds a thin TableCellVisitor subclass, a horizontal-rule format whose properties live in a
/// keyed store under fixed integer keys, an immutable byte-array slice, and a consumer decorator
/// that forwards message bundles. DocxCompatibilityWriter resolves an export mode for the document
/// and then uses it both to add or upgrade compatibility settings and to rewrite page-border line
/// styles, warning whenever a style changes. MarkdownParagraphBuilder gathers raw lines and, on
/// flush, joins them with a private-use separator, finds delimiters, pairs openers with closers and
/// emits inline nodes for the text between them.
/// </summary>
internal sealed class ChartLayoutCalculator
{
    /// <summary>
    /// The layout being built. Every Apply method changes it in place, so calls add up.
    /// GetAxisSpace reads the current inset, so where axis space is involved the order of calls
    /// changes the result.
    /// </summary>
    private readonly LayoutState state;
    /// <summary>
    /// One point converted by UnitConverter4. ApplyGapSpacing subtracts it for collapsed gaps.
    /// </summary>
    private readonly float gapSpacing = UnitConverter4.FromPoints(1d);

    internal ChartLayoutCalculator(LayoutState state)
    {
        this.state = state;
    }

    /// <summary>
    /// Moves the top inset down by a fixed point. Unlike ApplyGapSpacing, the amount does not
    /// depend on text metrics.
    /// </summary>
    internal void AdvanceOffset()
    {
        float offset = UnitConverter4.FromPoints(1d);
        LayoutState layout = this.state;
        layout.SetTopInset(layout.GetTopInset() + offset);
    }

    /// <summary>
    /// overlap chooses the mirrored placement, where a crossed axis uses space on the opposite
    /// edge. Otherwise each kind uses space on its own edge.
    /// </summary>
    internal void ApplyAxisStep(AxisKind kind, bool overlap)
    {
        if (overlap)
        {
            this.ApplyOverlapAxisKind(kind);
        }
        else
        {
            this.ApplyAxisKind(kind);
        }
    }

    /// <summary>
    /// Top and TopCrossed add a fixed six points. The other edges go through GetAxisSpace, so they
    /// are topped up to the 11-point limit or, once past it, grow by 4.5 points.
    /// </summary>
    internal void ApplyAxisKind(AxisKind kind)
    {
        switch (kind)
        {
            case AxisKind.Bottom:
            case AxisKind.BottomCrossed:
                {
                    LayoutState layout = this.state;
                    // GetAxisSpace is given the inset before this addition, so the sum lands on
                    // the limit when the inset was below it.
                    layout.SetBottomInset(layout.GetBottomInset() + GetAxisSpace(this.state.GetBottomInset()));
                    break;
                }
            case AxisKind.Top:
            case AxisKind.TopCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetTopInset(layout.GetTopInset() + UnitConverter4.FromPointsInt(6));
                    break;
                }
            case AxisKind.Left:
            case AxisKind.LeftCrossed:
                {
                    float space = GetAxisSpace(this.state.GetLeftInset());
                    LayoutState layout = this.state;
                    layout.SetLeftInset(layout.GetLeftInset() + space);
                    // Only growth on the left is mirrored into the context's plot-left value. The
                    // plot origin therefore shifts by the same amount as the left inset.
                    ChartContext context = this.state.GetChartContext();
                    context.SetPlotLeft(context.GetPlotLeft() + space);
                    break;
                }
            case AxisKind.Right:
            case AxisKind.RightCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetRightInset(layout.GetRightInset() + GetAxisSpace(this.state.GetRightInset()));
                    break;
                }
        }
    }

    /// <summary>
    /// Each crossed kind takes space on the edge opposite its name, and adds zero when
    /// HasVisibleAxis finds no matching axis. Non-crossed kinds match no case here and change
    /// nothing.
    /// </summary>
    private void ApplyOverlapAxisKind(AxisKind kind)
    {
        bool hasAxis = this.HasVisibleAxis(kind);
        switch (kind)
        {
            case AxisKind.BottomCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetTopInset(layout.GetTopInset() + (hasAxis ? UnitConverter4.FromPointsInt(6) : 0));
                    break;
                }
            case AxisKind.TopCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetBottomInset(layout.GetBottomInset() + (hasAxis ? GetAxisSpace(this.state.GetBottomInset()) : 0f));
                    break;
                }
            case AxisKind.LeftCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetRightInset(layout.GetRightInset() + (hasAxis ? GetAxisSpace(this.state.GetRightInset()) : 0f));
                    break;
                }
            case AxisKind.RightCrossed:
                {
                    // The space is computed from the left inset before it changes, then applied to
                    // both the inset and the plot left.
                    float space = hasAxis ? GetAxisSpace(this.state.GetLeftInset()) : 0f;
                    LayoutState layout = this.state;
                    layout.SetLeftInset(layout.GetLeftInset() + space);
                    ChartContext context = this.state.GetChartContext();
                    context.SetPlotLeft(context.GetPlotLeft() + space);
                    break;
                }
        }
    }
    /// <summary>
    /// Items that are null, that report IsAvailable, or whose cached height is zero are ignored.
    /// The rest go to the overlap or regular handler, in the same way as ApplyAxisStep.
    /// </summary>
    internal void ApplySeriesItem(ElementLayout item, bool overlap)
    {
        if (item == null || item.IsAvailable() || MathUtil.IsZero(item.GetCachedHeight()))
            return;
        if (overlap)
            this.ApplyOverlapSeriesItem(item);
        else
            this.ApplyRegularSeriesItem(item);
    }
    private void ApplyOverlapSeriesItem(ElementLayout item)
    {
        // +1 when a matching non-hidden axis exists, -1 otherwise; below, it adds or subtracts one
        // label thickness. Example: width 40 and thickness 5 give 45 with a visible axis and 35
        // without.
        float direction = this.HasVisibleAxis(item.GetKind()) ? 1 : -1;
        switch (item.GetKind())
        {
            case AxisKind.BottomCrossed:
                {
                    // In overlap mode a bottom-crossed item puts its padding on the top edge and
                    // still reserves one label thickness at the bottom.
                    this.state.SetTopInset(this.state.GetTopInset() + item.GetBottomPadding());
                    this.state.SetBottomInset(this.state.GetBottomInset() + this.state.AxisLabelThickness);
                    break;
                }
            case AxisKind.TopCrossed:
                {
                    this.state.SetBottomInset(this.state.GetBottomInset() + item.GetBottomPadding());
                    break;
                }
            case AxisKind.LeftCrossed:
                {
                    this.state.SetLeftInset(this.state.GetLeftInset() + this.state.AxisLabelThickness);
                    this.state.SetRightInset(this.state.GetRightInset() + (item.GetCachedWidth() + direction * this.state.AxisLabelThickness));
                    break;
                }
            case AxisKind.RightCrossed:
                {
                    this.state.SetRightInset(this.state.GetRightInset() + this.state.AxisLabelThickness);
                    float width = item.GetCachedWidth() + direction * this.state.AxisLabelThickness;
                    this.state.SetLeftInset(this.state.GetLeftInset() + width);
                    ChartContext context = this.state.GetChartContext();
                    context.SetPlotLeft(context.GetPlotLeft() + width);
                    break;
                }
        }
    }

    /// <summary>
    /// Each edge grows by the item's extent plus one axis label thickness, except the top, which
    /// takes only the padding. Growth on the left again moves the plot left.
    /// </summary>
    private void ApplyRegularSeriesItem(ElementLayout item)
    {
        switch (item.GetKind())
        {
            case AxisKind.Bottom:
            case AxisKind.BottomCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetBottomInset(layout.GetBottomInset() + (item.GetBottomPadding() + this.state.AxisLabelThickness));
                    break;
                }
            case AxisKind.Top:
            case AxisKind.TopCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetTopInset(layout.GetTopInset() + item.GetBottomPadding());
                    break;
                }
            case AxisKind.Left:
            case AxisKind.LeftCrossed:
                {
                    float width = item.GetCachedWidth() + this.state.AxisLabelThickness;
                    LayoutState layout = this.state;
                    layout.SetLeftInset(layout.GetLeftInset() + width);
                    ChartContext context = this.state.GetChartContext();
                    context.SetPlotLeft(context.GetPlotLeft() + width);
                    break;
                }
            case AxisKind.Right:
            case AxisKind.RightCrossed:
                {
                    LayoutState layout = this.state;
                    layout.SetRightInset(layout.GetRightInset() + (item.GetCachedWidth() + this.state.AxisLabelThickness));
                    break;
                }
        }
    }
    /// <summary>
    /// A collapsed gap takes the one-point gapSpacing off the top inset, so the inset can shrink.
    /// Any other gap adds one text line height.
    /// </summary>
    internal void ApplyGapSpacing(GapInfo gap)
    {
        LayoutState layout = this.state;
        layout.SetTopInset(layout.GetTopInset() + (gap.IsCollapsed() ? -this.gapSpacing : this.GetLineHeight()));
    }
    /// <summary>
    /// Looks through the model's axes for a non-hidden one that fits the crossed kind. LeftCrossed
    /// and RightCrossed need a vertical axis, TopCrossed and BottomCrossed a non-vertical one.
    /// RightCrossed and TopCrossed also need IsReversed to be true, LeftCrossed and BottomCrossed
    /// need it false. Non-crossed kinds pass neither reversal test, so for them the result is
    /// false.
    /// </summary>
    private bool HasVisibleAxis(AxisKind kind)
    {
        foreach (ZenbeMex.Drawing.Charts.ChartAxis axis in this.state.GetChartModel().GetAxes())
        {
            if (!axis.Hidden)
            {
                if (kind != AxisKind.LeftCrossed && kind != AxisKind.RightCrossed || axis.IsVertical())
                {
                    if (kind != AxisKind.TopCrossed && kind != AxisKind.BottomCrossed || !axis.IsVertical())
                    {
                        if (kind == AxisKind.RightCrossed || kind == AxisKind.TopCrossed)
                        {
                            if (axis.IsReversed())
                                return true;
                        }
                        if (kind == AxisKind.LeftCrossed || kind == AxisKind.BottomCrossed)
                        {
                            if (!axis.IsReversed())
                                return true;
                        }
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Returns what brings an inset up to 11 points, or a flat 4.5 points once the inset has
    /// reached that. Example: if current is a quarter of the limit, the result is three quarters of
    /// it, so current plus result equals the limit.
    /// </summary>
    private static float GetAxisSpace(float current)
    {
        float limit = UnitConverter4.FromPointsInt(11);
        if (!(current < limit))
            return UnitConverter4.FromPoints(4.5);
        return limit - current;
    }
    /// <summary>
    /// Overlay legends take no space. Otherwise the position is recorded on the context, and the
    /// legend's height or computed width is added to the edge it sits on.
    /// </summary>
    internal void ApplyLegend(LegendInfo legend)
    {
        if (legend.IsOverlay())
            return;
        this.state.GetChartContext().SetLegendPosition(legend.GetPosition());
        switch (legend.GetPosition())
        {
            case ZenbeMex.Drawing.Charts.LegendPosition.Bottom:
                {
                    LayoutState layout = this.state;
                    layout.SetBottomInset(layout.GetBottomInset() + legend.GetHeight());
                    break;
                }
            case ZenbeMex.Drawing.Charts.LegendPosition.Top:
                {
                    LayoutState layout = this.state;
                    layout.SetTopInset(layout.GetTopInset() + legend.GetHeight());
                    break;
                }
            case ZenbeMex.Drawing.Charts.LegendPosition.Left:
                {
                    LayoutState layout = this.state;
                    layout.SetLeftInset(layout.GetLeftInset() + this.GetLegendWidth(legend));
                    break;
                }
            // TopRight is handled like Right, and both also store the width on the context for
            // later use.
            case ZenbeMex.Drawing.Charts.LegendPosition.Right:
            case ZenbeMex.Drawing.Charts.LegendPosition.TopRight:
                {
                    float width = this.GetLegendWidth(legend);
                    LayoutState layout = this.state;
                    layout.SetRightInset(layout.GetRightInset() + width);
                    this.state.GetChartContext().SetLegendWidth(width);
                    break;
                }
        }
    }
    /// <summary>
    /// Top and Bottom positions give 0. Other positions add a margin to the legend's own width:
    /// line height times 2.4 for a wide plot area, 1.15 otherwise. Example: width 50 and line
    /// height 10 in a wide area give 50 + 24 = 74.
    /// </summary>
    private float GetLegendWidth(LegendInfo legend)
    {
        if (IsHorizontalPosition(legend.GetPosition()))
        {
            return 0f;
        }
        else
        {
            return legend.GetWidth() + GetLineHeight() * (this.state.GetChartModel().GetPlotArea().IsWide() ? 2.4f : 1.15f);
        }
    }
    private static bool IsHorizontalPosition(ZenbeMex.Drawing.Charts.LegendPosition position)
    {
        return position == ZenbeMex.Drawing.Charts.LegendPosition.Top || position == ZenbeMex.Drawing.Charts.LegendPosition.Bottom;
    }
    /// <summary>
    /// Adds one line height to each of the four edges, so all four grow by the same amount.
    /// </summary>
    internal void ApplyPadding()
    {
        LayoutState left = this.state;
        left.SetLeftInset(left.GetLeftInset() + this.GetLineHeight());
        LayoutState top = this.state;
        top.SetTopInset(top.GetTopInset() + this.GetLineHeight());
        LayoutState right = this.state;
        right.SetRightInset(right.GetRightInset() + this.GetLineHeight());
        LayoutState bottom = this.state;
        bottom.SetBottomInset(bottom.GetBottomInset() + this.GetLineHeight());
    }
    /// <summary>
    /// Read from the context's current text metrics on every call, so a change in metrics shows up
    /// in later calls.
    /// </summary>
    private float GetLineHeight()
    {
        return this.state.GetChartContext().GetTextMetrics().LineHeight;
    }
}
/// <summary>
/// Adds nothing of its own; all three arguments go to the TableCellVisitor constructor.
/// </summary>
internal sealed class ChartFrameLayout : TableCellVisitor
{
    internal ChartFrameLayout(IOptionsSource options, CommandDispatcher dispatcher, ResourceRegistry resources) : base(options, dispatcher, resources)
    {
    }
}
/// <summary>
/// Exposes horizontal-rule properties as getter and setter method pairs over a keyed store. Each
/// property is tied to its own fixed integer key.
/// </summary>
internal sealed class HorizontalRuleFormat
{
    [ZenbeMex.XAttr.StoreReference]
    private readonly IKeyedStore store;

    internal HorizontalRuleFormat(IKeyedStore store)
    {
        this.store = store;
    }
    internal static readonly ColorValue DefaultColor = ColorValue.Gray;

    internal bool NoShade()
    {
        return (bool)this.GetValue(948);
    }
    internal void NoShade(bool value)
    {
        this.SetValue(948, value);
    }
    internal bool FullWidth()
    {
        return (bool)this.GetValue(947);
    }
    internal void FullWidth(bool value)
    {
        this.SetValue(947, value);
    }
    internal bool IsBeveled()
    {
        return (bool)this.GetValue(946);
    }
    internal void IsBeveled(bool value)
    {
        this.SetValue(946, value);
    }
    internal ZenbeMex.Drawing.HorizontalRuleAlignment Alignment()
    {
        return (ZenbeMex.Drawing.HorizontalRuleAlignment)this.GetValue(916);
    }
    internal void Alignment(ZenbeMex.Drawing.HorizontalRuleAlignment value)
    {
        this.SetValue(916, value);
    }
    /// <summary>
    /// The height is kept as a whole number of tenths; reading it divides by 10.
    /// </summary>
    internal double Height()
    {
        return FromStoredValue((int)this.GetValue(915));
    }
    /// <summary>
    /// Height asks the range check to validate; Height2 passes false for the same flag. Both store
    /// whatever the check returns.
    /// </summary>
    internal void Height(double value)
    {
        this.SetHeightCore(value, true);
    }
    internal void Height2(double value)
    {
        this.SetHeightCore(value, false);
    }
    /// <summary>
    /// CheckRange gets 0 and 100 as bounds along with the validate flag. Its result is converted to
    /// tenths and stored under key 915.
    /// </summary>
    private void SetHeightCore(double value, bool validate)
    {
        value = ArgumentGuard.CheckRange(value, 0d, 0d, 100d, 100d, validate, StringTable.Get(1247024916));
        this.SetValue(915, ToStoredValue(value));
    }
    private static double FromStoredValue(int value)
    {
        return (double)value / 10d;
    }
    /// <summary>
    /// The cast truncates toward zero: 12.37 becomes 123 and reads back as 12.3, so anything finer
    /// than a tenth is lost.
    /// </summary>
    private static int ToStoredValue(double value)
    {
        return (int)(value * 10d);
    }
    private object GetValue(int key)
    {
        return this.store.Contains(key);
    }
    private void SetValue(int key, object value)
    {
        this.store.Set(key, value);
    }
}
/// <summary>
/// Marks a window of Length bytes starting at Offset inside an array, plus a short tag. The
/// constructor stores the array reference as given and checks no bounds.
/// </summary>
internal sealed class ByteSegment3
{
    public ByteSegment3(byte[] data, int offset, int length, short tag)
    {
        this.Data = data;
        this.Offset = offset;
        this.Length = length;
        this.Tag = tag;
    }

    public readonly byte[] Data;

    public readonly int Offset;

    public readonly int Length;

    public readonly short Tag;
}
/// <summary>
/// Wraps another bundle consumer. Consume hands each bundle to the wrapped consumer before doing
/// anything else with it.
/// </summary>
internal sealed class DiagnosticStoreDecorator : IConsumer<MessageBundle>
{
    private readonly IConsumer<MessageBundle> inner;

    public DiagnosticStoreDecorator(IConsumer<MessageBundle> inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// Same as calling the constructor, but typed as the interface.
    /// </summary>
    public static IConsumer<MessageBundle> Wrap(IConsumer<MessageBundle> inner)
    {
        return new DiagnosticStoreDecorator(inner);
    }

    public void Consume(MessageBundle bundle)
    {
        this.inner.Consume(bundle);
        InspectType(this.inner);
        InspectLists(bundle.GetEntries());
    }

    private static void InspectType(object value)
    {
        _ = value.GetType().Name;
    }

    private static void InspectLists(System.Collections.Generic.IEnumerable<OrderedItemList> lists)
    {
        int index = 0;
        foreach (OrderedItemList list in lists)
        {
            InspectItems(list.GetItems(), index);
            index += 1;
        }
    }

    private static void InspectItems(System.Collections.Generic.IEnumerable<FormattedValue> items, int index)
    {
        foreach (FormattedValue item in items)
        {
        }
    }
}
internal sealed class DocxCompatibilityWriter
{
    /// <summary>
    /// Set by ApplyCompatibilityOptions and read by IsIsoCompliance. ApplyCompatibilityOptions must
    /// run before NormalizeSectionBorders; until then the field holds the enum's default value.
    /// </summary>
    private ExportMode3 exportMode;
    private readonly ZenbeMex.IWarningCallback warningCallback;

    internal DocxCompatibilityWriter(ZenbeMex.IWarningCallback warningCallback)
    {
        this.warningCallback = warningCallback;
    }

    internal void ApplyCompatibilityOptions(ZenbeMex.Document document, ZenbeMex.Saving.SaveOptions saveOptions)
    {
        // Save options of another type give null here. Null still reaches ResolveExportMode but
        // rules out an upgrade.
        ZenbeMex.Saving.OoxmlSaveOptions ooxmlOptions = saveOptions as ZenbeMex.Saving.OoxmlSaveOptions;
        this.exportMode = LoadContext.ResolveExportMode(document.GetLoadInfo(), ooxmlOptions);
        bool upgradeRequested = ooxmlOptions != null && ooxmlOptions.IsCompatibilityUpgradeRequested();
        ZenbeMex.Settings.CompatibilityOptions options = document.CompatibilityOptions;
        // An upgrade needs all three: a request, a layout mode older than Word2013, and the
        // resolved mode Strict. It raises the mode to Word2013 and makes every following
        // SetCompatSetting overwrite existing values.
        bool upgrade = upgradeRequested && options.GetLayoutMode() < LayoutMode3.Word2013 && this.exportMode == ExportMode3.Strict;
        if (upgrade)
        {
            options.SetLayoutMode(LayoutMode3.Word2013);
        }

        // For Word2003 and later, the layout mode's integer value is written as a setting,
        // formatted with the current culture helper.
        if (options.GetLayoutMode() >= LayoutMode3.Word2003)
        {
            SetCompatSetting(options, StringTable.Get(1247273274), StringTable.Get(1247338729), FormatHelper.FormatIntCurrent((int)options.GetLayoutMode()), upgrade);
        }

        // The next four settings are added for any export other than Ecma376, or for Word2013 and
        // later layouts. The first takes its value from GetCompatSettingValue; the other three
        // share one fixed value.
        if (this.IsIsoCompliance() || options.GetLayoutMode() >= LayoutMode3.Word2013)
        {
            string value = GetCompatSettingValue(upgrade, options.GetLayoutMode());
            SetCompatSetting(options, StringTable.Get(1246827617), StringTable.Get(1247338729), value, upgrade);
            SetCompatSetting(options, StringTable.Get(1247366159), StringTable.Get(1247338729), StringTable.Get(1247029289), upgrade);
            SetCompatSetting(options, StringTable.Get(1247364074), StringTable.Get(1247338729), StringTable.Get(1247029289), upgrade);
            SetCompatSetting(options, StringTable.Get(1247364053), StringTable.Get(1247338729), StringTable.Get(1247029289), upgrade);
        }
    }

    /// <summary>
    /// Converts each of the four page borders in turn. NormalizeBorder leaves borders that are not
    /// visible untouched.
    /// </summary>
    internal void NormalizeSectionBorders(ZenbeMex.Section section)
    {
        this.NormalizeBorder(section.GetPageBorders().GetTopBorder());
        this.NormalizeBorder(section.GetPageBorders().GetBottomBorder());
        this.NormalizeBorder(section.GetPageBorders().GetLeftBorder());
        this.NormalizeBorder(section.GetPageBorders().GetRightBorder());
    }

    /// <summary>
    /// An upgrade returns the same value as modes outside Word2007, Word2010 and Default. Those
    /// three modes get a different value.
    /// </summary>
    private static string GetCompatSettingValue(bool upgrade, LayoutMode3 mode)
    {
        if (upgrade)
            return StringTable.Get(1247029289);
        switch (mode)
        {
            case LayoutMode3.Word2007:
            case LayoutMode3.Word2010:
            case LayoutMode3.Default:
                return StringTable.Get(1247081335);
        }

        return StringTable.Get(1247029289);
    }

    /// <summary>
    /// Looks up the setting by name. A missing setting is added with the given uri and value. An
    /// existing one changes only when overwrite is true, so without an upgrade its value stays as
    /// it was.
    /// </summary>
    private static void SetCompatSetting(ZenbeMex.Settings.CompatibilityOptions options, string name, string uri, string value, bool overwrite)
    {
        CompatSetting setting = options.GetCompatSettings().Find(name);
        if (setting == null)
            options.GetCompatSettings().Add(new CompatSetting(name, uri, value));
        else if (overwrite)
            setting.SetValue(value);
    }

    private void NormalizeBorder(ZenbeMex.Border border)
    {
        if (border.IsVisible())
            border.LineStyle = this.ConvertLineStyle(border.LineStyle);
    }

    /// <summary>
    /// In ISO mode every style goes through ToIsoStyle. Otherwise styles below 228 pass unchanged,
    /// and higher ones are mapped: two of them explicitly, the rest through ToEcmaStyle.
    /// </summary>
    private ZenbeMex.LineStyle ConvertLineStyle(ZenbeMex.LineStyle lineStyle)
    {
        var converted = lineStyle;
        if (this.IsIsoCompliance())
        {
            converted = (ZenbeMex.LineStyle)LineStyleConverter.ToIsoStyle((ExtendedLineStyle)lineStyle);
        }
        else if ((int)lineStyle >= 228)
        {
            switch ((ExtendedLineStyle)lineStyle)
            {
                case ExtendedLineStyle.Apples:
                    converted = (ZenbeMex.LineStyle)ExtendedLineStyle.OutsetWavy;
                    break;
                case ExtendedLineStyle.Shadowed3D4:
                    converted = (ZenbeMex.LineStyle)ExtendedLineStyle.DoubleWavy;
                    break;
                default:
                    converted = (ZenbeMex.LineStyle)LineStyleConverter.ToEcmaStyle((ExtendedLineStyle)lineStyle);
                    break;
            }
        }

        // Only an actual change raises the MinorFormattingLoss warning, so a style that maps to
        // itself stays silent.
        if (converted != lineStyle)
            this.ReportWarning(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.Get(1247347016));
        return converted;
    }

    /// <summary>
    /// Warnings are dropped when no callback was supplied.
    /// </summary>
    private void ReportWarning(ZenbeMex.WarningType type, string description)
    {
        if (warningCallback != null)
            this.warningCallback.Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Docx, description));
    }

    /// <summary>
    /// Every mode except Ecma376 counts as ISO compliance, Strict included.
    /// </summary>
    private bool IsIsoCompliance()
    {
        return this.exportMode != ExportMode3.Ecma376;
    }
}
/// <summary>
/// Builds a paragraph's inline content in two phases. TryAppendNode collects raw lines into
/// textParts, and FlushParagraph turns the joined text into inline child nodes.
/// </summary>
internal abstract class MarkdownParagraphBuilder : Inline3
{
    /// <summary>
    /// Raw line texts gathered between flushes. JoinTextParts joins them and FlushParagraph clears
    /// them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<string> textParts = new System.Collections.Generic.List<string>();

    protected MarkdownParagraphBuilder()
    {
    }

    /// <summary>
    /// The order matters. Delimiters are found in the joined text and paired before anything is
    /// emitted, because EmitInlines reads offsets and activity stored on the nodes. The parts are
    /// cleared afterwards so the next paragraph starts empty.
    /// </summary>
    internal virtual void FlushParagraph()
    {
        string text = this.JoinTextParts();
        var delimiters = ParseDelimiters(text, this.GetLoadOptions());
        NodeCursor2 cursor = BuildCursor(delimiters);
        this.ResolvePairs(cursor);
        this.EmitInlines(cursor, text);
        this.TextParts().Clear();
        CloseParagraph();
    }

    /// <summary>
    /// Paragraph and IndentedCode share one branch: a text-run block is ensured and the node's raw
    /// text is kept for FlushParagraph instead of being appended. End-of-line nodes become children
    /// at once; any other kind goes to the base class.
    /// </summary>
    internal override bool TryAppendNode(BlockBase2 node)
    {
        switch (node.Kind())
        {
            case BlockKind2.Paragraph:

            case BlockKind2.IndentedCode:
                this.EmitIndentedCode();
                TextParts().Add(node.GetRawText());
                return true;
            case BlockKind2.EndOfLine:
                this.AppendChild(node);
                return true;
        }

        return base.TryAppendNode(node);
    }

    /// <summary>
    /// Makes sure a text-run block is open to receive the collected lines.
    /// </summary>
    protected void EmitIndentedCode()
    {
        EnsureBlock(BlockKind2.TextRun);
    }

    /// <summary>
    /// Skips text with no content. The innermost open block, or this builder when none is open,
    /// decides the handling. Code and HTML keep the text raw; link text and image descriptions
    /// record the source and are unescaped; link destinations turn the line marker into a vertical
    /// tab; everything else has its line breaks converted before unescaping.
    /// </summary>
    private void AppendText(string text)
    {
        if (!StringHelper.HasText(text))
            return;
        BlockBase2 container = this.FindOpen(BlockKind2.Any) ?? this;
        string value;
        switch (container.Kind())
        {
            case BlockKind2.InlineCode:
            case BlockKind2.InlineHtml:
            case BlockKind2.HtmlBlock:
                value = text;
                break;

            case BlockKind2.LinkText:
                ((SiblingMatcher)(object)container).SetSourceText(text);
                value = BlockClassifier.Unescape(text);
                break;
            case BlockKind2.ImageDescription:
                ((ImageDescriptionNode)(object)container).SetSourceText(text);
                value = BlockClassifier.Unescape(text);
                break;
            case BlockKind2.LinkDestination:
                value = text.Replace('\uE00B', '\u000B');
                break;
            default:
                value = BlockClassifier.Unescape(ConvertLineBreaks(text));
                break;
        }

        if (value.Length == 0)
            return;
        // Code-like and destination containers receive the value as one text node; elsewhere it is
        // split into inline nodes. Each node goes to TryAppendNode first and is appended as a
        // child only if refused.
        if (container.Kind() == BlockKind2.IndentedCode || container.Kind() == BlockKind2.FencedCode || container.Kind() == BlockKind2.InlineCode || container.Kind() == BlockKind2.LinkDestination || container.Kind() == BlockKind2.Autolink)
        {
            TextItem item = new TextItem(value);
            if (!this.TryAppendNode(item))
                this.AppendChild(item);
        }
        else
        {
            foreach (BlockBase2 inline in ParseInlines(value))
            {
                if (!this.TryAppendNode(inline))
                    this.AppendChild(inline);
            }
        }
    }

    /// <summary>
    /// If the reader returns no token at all, the whole text becomes one text node. Otherwise each
    /// token becomes one node. Code that matches SpecialCode keeps its structure, strong and
    /// emphasis tokens are reduced to their plain content, and everything else uses the token
    /// label.
    /// </summary>
    private static System.Collections.Generic.List<BlockBase2> ParseInlines(string text)
    {
        System.Collections.Generic.List<BlockBase2> result = new System.Collections.Generic.List<BlockBase2>();
        ContentWriter2 reader = new ContentWriter2(text, new StyleSet3(System.Array.Empty<FieldValue>()));
        NamedDescriptor token = reader.ReadNext(false);
        if (token.GetDescriptor() == DescriptorInfo.EndMarker)
        {
            result.Add(new TextItem(text));
            return result;
        }

        while (token.GetDescriptor() != DescriptorInfo.EndMarker)
        {
            switch (token.GetDescriptor())
            {
                case DescriptorInfo.Code:
                    CodeDescriptor code = (CodeDescriptor)token;
                    if (BlockClassifier.SpecialCode.IsMatch(code.GetContent()))
                        result.Add(new SpecialCodeNode(code));
                    else
                        result.Add(new TextItem(token.GetLabel()));
                    break;
                case DescriptorInfo.StrongEmphasis:
                    result.Add(new TextItem(((TextValue)token).GetText()));
                    break;
                case DescriptorInfo.Emphasis:
                    result.Add(new TextItem(((EmphasisValue)token).GetContent()));
                    break;
                default:
                    result.Add(new TextItem(token.GetLabel()));
                    break;
            }

            token = reader.ReadNext(false);
        }

        return result;
    }

    /// <summary>
    /// Joins the non-empty parts with U+E00B as a line marker and drops empty ones, then trims
    /// surrounding whitespace. Example: ["a", "", "b"] gives "a", U+E00B, "b".
    /// </summary>
    protected virtual string JoinTextParts()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < this.TextParts().Count; i++)
        {
            var text = this.TextParts()[i];
            if (text.Length > 0)
            {
                builder.Append(text);
                if (i < this.TextParts().Count - 1)
                    builder.Append('\uE00B');
            }
        }

        return builder.ToString().Trim();
    }

    /// <summary>
    /// Returns where a hard break starts, or -1. A final backslash that is not escaped is returned
    /// at once. Otherwise trailing is one more than the number of trailing spaces, so two or more
    /// spaces qualify. Example: "foo  " has length 5, the scan stops at index 2, trailing is 3, and
    /// the result is 3; "foo " gives trailing 2 and returns -1.
    /// </summary>
    private static int FindHardBreak(string line)
    {
        if (!StringHelper.HasText(line))
            return -1;
        int index = line.Length - 1;
        if (line[index] == '\\' && !BlockClassifier.IsEscaped(line, index))
            return index;

        while (index >= 0 && line[index] == ' ')
        {
            index--;
        }

        int trailing = line.Length - index;
        if (trailing <= 2)
            return -1;
        return index + 1;
    }

    /// <summary>
    /// A fresh parser is tried at each position. A match is kept and scanning jumps past its
    /// length. A miss moves on to one past the parser's reported position, and a miss that is not
    /// at a boundary ends the scan.
    /// </summary>
    private static System.Collections.Generic.List<MarkdownDelimiterParser> ParseDelimiters(string text, ZenbeMex.Loading.MarkdownLoadOptions options)
    {
        System.Collections.Generic.List<MarkdownDelimiterParser> result = new System.Collections.Generic.List<MarkdownDelimiterParser>();
        int i = 0;
        while (i < text.Length)
        {
            MarkdownDelimiterParser parser = new MarkdownDelimiterParser(options);
            if (parser.TryMatchDelimiter(text, i))
            {
                result.Add(parser);
                i += parser.GetLength();
                continue;
            }

            if (!parser.IsAtBoundary())
                break;
            i = parser.GetPosition() + 1;
        }

        return result;
    }

    /// <summary>
    /// Only delimiter tokens enter the cursor, and Update follows each Add.
    /// </summary>
    private static NodeCursor2 BuildCursor(System.Collections.Generic.List<MarkdownDelimiterParser> delimiters)
    {
        NodeCursor2 cursor = new NodeCursor2();
        foreach (MarkdownDelimiterParser parser in delimiters)
        {
            foreach (ElementNode node in parser.GetTokens())
            {
                if (node.IsDelimiter())
                {
                    cursor.Add(node);
                    cursor.Update(node);
                }
            }
        }

        return cursor;
    }

    /// <summary>
    /// For each node that has a closer, the cursor is moved to that closer and the walk continues
    /// from there. Footnote and link openers that pair also resolve the nodes nested inside them.
    /// </summary>
    private void ResolvePairs(NodeCursor2 cursor)
    {
        cursor.Reset();
        while (cursor.MoveNext())
        {
            ElementNode closer = ((ElementNode)cursor.GetCurrent()).FindCloser();
            if (closer == null)
                continue;
            cursor.SeekTo(closer);
            ElementNode opener = closer.FindOpener();
            if (this.CanPair(opener, closer))
            {
                Pair(opener, closer, cursor);
                if (opener.Kind() == NodeKind.FootnoteStart || opener.Kind() == NodeKind.LinkStart)
                {
                    ResolveNested(opener, cursor);
                }
            }
        }
    }

    /// <summary>
    /// Pairs the enclosing closer with its outer opener, then walks the nodes between them. Any
    /// node that is still invalid gets paired, if its closer comes before the outer closer and its
    /// opener after the outer opener; footnotes recurse. The walk stops at the outer closer, or at
    /// the first inner node whose closer is missing or not before it.
    /// </summary>
    private static void ResolveNested(ElementNode opener, NodeCursor2 cursor)
    {
        ElementNode closer = opener.GetEnclosingCloser();
        if (closer == null)
            return;
        // An active closer uses its partner, except that a Reference partner is replaced by its
        // preceding list node. An inactive closer looks up its opener again.
        ElementNode outer = (closer.IsActive() ? ((closer.Partner.Kind() == NodeKind.Reference) ? ((ListBlockNode)closer.Partner).GetPrecedingListNode() : closer.Partner) : closer.FindOpener());
        if (outer == null)
            return;
        Pair(outer, closer, cursor);
        ElementNode current = (ElementNode)outer.Next();
        // For images the walk starts one node later, skipping the node that follows the image
        // start.
        if (outer.Kind() == NodeKind.ImageStart)
        {
            current = (ElementNode)current.Next();
        }

        while (current != closer)
        {
            if (!current.IsValid())
            {
                ElementNode innerCloser = current.FindCloser();
                if (innerCloser == null || !innerCloser.IsBefore(closer))
                    break;
                ElementNode innerOpener = innerCloser.FindOpener();
                if (innerOpener != null && outer.IsBefore(innerOpener))
                {
                    Pair(innerOpener, innerCloser, cursor);
                    if (innerOpener.Kind() == NodeKind.FootnoteStart)
                    {
                        ResolveNested((FootnoteStartNode)innerOpener, cursor);
                    }
                    current = (ElementNode)innerCloser.Next();
                }
                else
                {
                    current = (ElementNode)current.Next();
                }
            }
            else
            {
                current = (ElementNode)current.Next();
            }
        }
    }

    /// <summary>
    /// Splitting can leave part of the closer unused. That remainder is inserted before the opener
    /// when it ends before the opener starts, and added otherwise. The nodes between the pair are
    /// then deactivated and the opener is released from the cursor.
    /// </summary>
    private static void Pair(ElementNode opener, ElementNode closer, NodeCursor2 cursor)
    {
        ElementNode remainder = closer.SplitWith(opener);
        if (remainder != null)
        {
            if (remainder.GetEnd() < opener.GetStart())
            {
                cursor.Update(opener);
                cursor.Insert(remainder);
            }
            else
            {
                cursor.Update(closer);
                cursor.Add(remainder);
            }

            cursor.Update(closer);
        }

        DeactivateBetween(opener, closer);
        opener.ReleaseFrom(cursor);
    }

    /// <summary>
    /// Puts the pair in order first, so it works in either direction. Only active nodes whose level
    /// is below the opener's base level are deactivated; the two endpoints are left alone.
    /// </summary>
    private static void DeactivateBetween(ElementNode opener, ElementNode closer)
    {
        ElementNode start = (opener.IsBefore(closer) ? opener : closer);
        ElementNode end = (opener.IsBefore(closer) ? closer : opener);

        start = (ElementNode)start.Next();
        while (start != end)
        {
            if (start.IsActive() && start.GetLevel() < opener.GetBaseLevel())
            {
                start.Deactivate();
            }

            start = (ElementNode)start.Next();
        }
    }

    /// <summary>
    /// Missing nodes never pair, and emphasis closers defer to EmphasisRules. Bracket closers pair
    /// only with image, reference or link openers, and images and links also need a known
    /// reference. Any other closer pairs.
    /// </summary>
    private bool CanPair(ElementNode opener, ElementNode closer)
    {
        if (opener == null || closer == null)
            return false;
        if (closer.Kind() == NodeKind.Emphasis && !EmphasisRules.CanMatch(opener, closer))
            return false;
        if (closer.Kind() == NodeKind.BracketEnd)
        {
            switch (opener.Kind())
            {
                case NodeKind.ImageStart:
                    return this.IsImageReferenceValid((object)opener as ImageStartNode, (object)closer as ChildNode);
                case NodeKind.Reference:
                    return true;
                case NodeKind.LinkStart:
                    return this.IsLinkReferenceValid((object)opener as ClosedBlock, (object)closer as ChildNode);
                default:
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Closers that are siblings, or nested after their parent, are accepted without a lookup.
    /// Otherwise the key is the source from one past the opener to the closer's end, upper-cased
    /// with the invariant culture. Example: in "[foo]", opener 0 and closer end 4 give Substring(1,
    /// 3) = "foo" and the key "FOO".
    /// </summary>
    private bool IsLinkReferenceValid(ClosedBlock opener, ChildNode closer)
    {
        if (opener == null || closer == null)
            return false;
        if (closer.IsLeftSibling() || closer.IsRightSibling() || closer.IsNestedAfterParent())
            return true;
        string key = ((opener.GetStart() < closer.GetEnd()) ? opener.GetSource().Substring(opener.GetStart() + 1, closer.GetEnd() - opener.GetStart() - 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture) : string.Empty);
        return this.GetContext().GetLinkReferences().ContainsKey(key);
    }

    /// <summary>
    /// Works like the link check, but skips two characters after the opener, and only left-sibling
    /// closers skip the lookup. Example: in "![bar]", opener 0 and closer end 5 give "bar" and the
    /// key "BAR".
    /// </summary>
    private bool IsImageReferenceValid(ImageStartNode opener, ChildNode closer)
    {
        if (opener == null || closer == null)
            return false;
        if (closer.IsLeftSibling())
            return true;
        string key = ((opener.GetStart() < closer.GetEnd()) ? opener.GetSource().Substring(opener.GetStart() + 2, closer.GetEnd() - opener.GetStart() - 2).ToUpper(System.Globalization.CultureInfo.InvariantCulture) : string.Empty);
        return this.GetContext().GetLinkReferences().ContainsKey(key);
    }

    /// <summary>
    /// Walks the active nodes in cursor order. It appends the decoded text between each node and
    /// the one before it, then opens a builder for an opener or closes the most recent builder for
    /// a closer.
    /// </summary>
    private void EmitInlines(NodeCursor2 cursor, string source)
    {
        cursor.Reset();
        ElementNode previous = null;
        System.Collections.Generic.Stack<BlockBase2> openBlocks = new System.Collections.Generic.Stack<BlockBase2>();
        System.Collections.Generic.Stack<LinkNodeBase> pendingLinks = new System.Collections.Generic.Stack<LinkNodeBase>();
        while (cursor.MoveNext())
        {
            ElementNode current = (ElementNode)cursor.GetCurrent();
            if (!current.IsActive())
                continue;
            // After an image start, the next gap is measured from the image's link-start node
            // instead.
            if (previous != null && previous.Kind() == NodeKind.ImageStart)
            {
                previous = ((ImageStartNode)previous).GetLinkStart();
            }

            // For a Reference node the gap ends at its preceding list node, not at the node
            // itself.
            string text = GetTextBetween(source, previous, (current.Kind() == NodeKind.Reference) ? ((ListBlockNode)current).GetPrecedingListNode() : current);
            this.AppendText(BlockClassifier.DecodeEntities(text).ToString());
            if (current.IsOpening())
            {
                BlockBase2 opened = current.CreateBuilder();
                openBlocks.Push(opened);
                if (!this.TryAppendNode(opened))
                    this.AppendChild(opened);
            }
            else
            {
                BlockBase2 closed = openBlocks.Pop();
                closed.Close();
                // Link text and image descriptions that resolve against the link references are
                // discarded; footnote references are resolved against the footnotes.
                if (closed.Kind() == BlockKind2.LinkText || closed.Kind() == BlockKind2.ImageDescription)
                {
                    if (((LinkNodeBase)closed).TryResolve(this.GetContext().GetLinkReferences(), pendingLinks))
                        closed.Discard();
                }

                if (closed.Kind() == BlockKind2.FootnoteReference)
                    ((NodeFactory2)closed).ResolveFootnote(this.GetContext().GetFootnotes());
            }

            previous = current;
        }

        // Links still unresolved after the walk are turned back into plain text.
        while (pendingLinks.Count > 0)
        {
            LinkNodeBase link = pendingLinks.Pop();
            if (!link.IsResolved())
                link.ResolveAsText();
        }

        // Adds the text after the last node, or the whole source if no node was active.
        this.AppendText(BlockClassifier.DecodeEntities(GetTextBetween(source, previous, null)).ToString());
    }
    /// <summary>
    /// Node ends are inclusive, so the gap starts one past previous.GetEnd(). Example: previous end
    /// 3 and next start 7 give Substring(4, 3). When the gap covers the whole source, the source
    /// itself is returned.
    /// </summary>
    private static string GetTextBetween(string source, ElementNode previous, ElementNode next)
    {
        int start = ((previous == null) ? 0 : (previous.GetEnd() + 1));
        int length = (((next == null) ? source.Length : next.GetStart()) - start);
        if (length == 0)
            return string.Empty;
        if (length == source.Length)
            return source;
        return source.Substring(start, length);
    }

    /// <summary>
    /// Splits the text on U+E00B. A line ending in a hard break loses its break characters and its
    /// separator, and gets U+E00D for a backslash break or U+E00A for a space break; other lines
    /// keep the separator. Example: the line "ab  " becomes "ab" followed by U+E00A. The part after
    /// the last separator goes to AppendTail without a hard-break check.
    /// </summary>
    private static string ConvertLineBreaks(string text)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int start = 0;
        int index = text.IndexOf('\uE00B');
        while (index != -1)
        {
            string line = text.Substring(start, index - start);
            if (line.Length > 0)
            {
                int breakIndex = FindHardBreak(line);
                if (breakIndex != -1)
                {
                    builder.Append(line, 0, breakIndex);
                    builder.Append((line[breakIndex] == '\\') ? '\uE00D' : '\uE00A');
                }
                else
                {
                    builder.Append(line);
                    builder.Append('\uE00B');
                }
            }
            else
            {
                builder.Append('\uE00B');
            }

            start = index + 1;
            index = text.IndexOf('\uE00B', start);
        }

        CollectionUtils.AppendTail(builder, text, start);
        return builder.ToString();
    }

    /// <summary>
    /// Returns the list itself, so callers' additions are what JoinTextParts later reads.
    /// </summary>
    internal System.Collections.Generic.List<string> TextParts()
    {
        return textParts;
    }

    /// <summary>
    /// Returns null when there is no context; ParseDelimiters then receives null options.
    /// </summary>
    private ZenbeMex.Loading.MarkdownLoadOptions GetLoadOptions()
    {
        if (GetContext() != null)
            return GetContext().GetMarkdownLoadOptions();
        return null;
    }
}
