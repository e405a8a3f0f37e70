/// <summary>
/// Lays out the plot area of a radial chart, turns a document's markup elements into
/// change-tracking markers, and holds two static lookup tables and a bundle-entry flattener.
/// ChartPlotLayout starts from a fixed area and grows four margins through ApplyLayout, SetInsets
/// and TryApplyInsets. From the inner size left over and the chart group's rotation it lazily
/// derives a radius and a span, and every margin change must be followed by clearing those cached
/// values. ShapeCommandWriter reads elements from the builder's TokenReader3 and takes author and
/// date from an EditableRangeInfo. It then tracks markers on the builder's RangeTracker, adds them
/// to property bags, or inserts nodes. EnumNameMapper turns ImageState values into strings,
/// EncodingPairTable builds seven WlmPair constants from hex text, and SeriesPairFlattener rewrites
/// a MessageBundle's entries and compares sets of shape keys.
/// </summary>
internal sealed class ChartPlotLayout : ChartScale {
    /// <summary>
    /// Margins are offsets inside area, in the same units as area's size. Apart from topMargin,
    /// which ComputeLayout lowers by HorizontalOffset, every code path here only raises them.
    /// </summary>
    private float leftMargin;
    private float rightMargin;
    private float topMargin;
    private float bottomMargin;
    private readonly float defaultInset;
    private readonly System.Drawing.RectangleF area;
    private readonly bool isLocked;
    [ZenbeMex.XAttr.NonOwningReference]
    private readonly ChartContext2 chartContext2;
    [ZenbeMex.XAttr.NonOwningReference]
    private readonly ChartContext chartContext;
    /// <summary>
    /// NaN marks radius and span as not yet computed. Radius() and Span() recompute both on demand,
    /// and InvalidateRadius sets them back to NaN whenever the margins change.
    /// </summary>
    private float radius = float.NaN;
    private float span = float.NaN;
    /// <summary>
    /// The context references are stored before ChartGroup() is called, because ChartGroup() reads
    /// chartContext2 and the warning reads chartContext.
    /// </summary>
    internal ChartPlotLayout(ChartContext2 context2, ChartContext context, System.Drawing.RectangleF plotArea, bool locked) {
        chartContext2 = context2;
        chartContext = context;
        // A chart group that is present but reports itself unsupported still gets laid out; the
        // only effect is a Layout warning sent to the layout context.
        if (ChartGroup() != null && !ChartGroup().IsSupported()) {
            chartContext.GetLayoutContext().GetWarnings().Report(LogLevel.Warning, DiagnosticCode.Layout, StringTable.GetString(1247162468));
        }
        area = plotArea;
        // The default inset is 5 pixels without a chart group and 10 with one, converted by
        // UnitConverter4.FromPixels.
        defaultInset = UnitConverter4.FromPixels(ChartGroup() == null ? 5 : 10);
        isLocked = locked;
    }
    /// <summary>
    /// Runs the full margin pass once. Each call adds to the margins already set, because the
    /// insets only take the larger value and ComputeRadius and the offset shift add on top.
    /// </summary>
    public void ApplyLayout() {
        ComputeLayout();
    }
    /// <summary>
    /// Grows the margins so that measured content bounds, given relative to area, fit inside. It
    /// returns false when the layout is locked, the bounds are empty, or nothing overflows, and
    /// true after the margins changed.
    /// </summary>
    public bool TryApplyInsets(System.Drawing.RectangleF bounds) {
        if (isLocked) {
            return false;
        }
        if (bounds.IsEmpty) {
            return false;
        }
        // Overflow on each side: left is -bounds.Left and right is what remains of the extra width
        // after left. For an area 100 wide and bounds Left -4, Width 110, left is 4 and right is
        // 110 - 100 - 4 = 6. Rounding to three decimals makes float noise below 0.0005 count as
        // zero.
        float left = RoundValue(-bounds.Left);
        float top;
        float right = RoundValue(bounds.Width - area.Width - left);
        top = RoundValue(-bounds.Top);
        float bottom = RoundValue(bounds.Height - area.Height - top);
        // Negative values mean the content sits inside on that side. Only positive overflow is
        // added below, so margins never shrink here.
        if (left <= 0f && right <= 0f && top <= 0f && bottom <= 0f) {
            return false;
        }
        leftMargin += System.Math.Max(left, 0f);
        rightMargin += System.Math.Max(right, 0f);
        topMargin += System.Math.Max(top, 0f);
        bottomMargin += System.Math.Max(bottom, 0f);
        // Left and right are made equal to the larger of the two, which keeps the plot centred
        // horizontally: in the example both become old margin plus 6.
        leftMargin = System.Math.Max(leftMargin, rightMargin);
        rightMargin = leftMargin;
        // Top and bottom are made equal only when there is no 3-D depth offset, because
        // ComputeLayout deliberately shifts them apart by HorizontalOffset.
        if (MathUtil.IsZero(HorizontalOffset())) {
            topMargin = System.Math.Max(topMargin, bottomMargin);
            bottomMargin = topMargin;
        }
        // The inner size changed, so the cached radius and span are cleared and the next Radius()
        // or Span() call recomputes them.
        InvalidateRadius();
        return true;
    }
    /// <summary>
    /// This layout provides no data-to-point mapping. This method and the other series and value
    /// accessors down to GetValueAt always throw NotSupportedException, so callers must not use
    /// them for a radial layout.
    /// </summary>
    public System.Drawing.PointF ToChartPoint(double x, double y) {
        throw new System.NotSupportedException(StringTable.GetString(1247162414));
    }
    public System.Drawing.PointF ToChartPointClamped(double x, double y, bool clamp) {
        throw new System.NotSupportedException(StringTable.GetString(1247162414));
    }
    public System.Drawing.PointF[] GetSeriesPoints(ZenbeMex.Drawing.Charts.ChartSeries series) {
        throw new System.NotSupportedException(StringTable.GetString(1247162414));
    }
    public System.Drawing.PointF[] GetSeriesPointsFiltered(ZenbeMex.Drawing.Charts.ChartSeries series, bool filter) {
        throw new System.NotSupportedException(StringTable.GetString(1247162414));
    }
    public int[] GetSeriesIndices(ZenbeMex.Drawing.Charts.ChartSeries series) {
        throw new System.NotSupportedException(StringTable.GetString(1247164392));
    }
    public AffineMatrix GetSeriesAt(int seriesIndex, int pointIndex) {
        throw new System.NotSupportedException(StringTable.GetString(1247164321));
    }
    public AffineMatrix GetSeriesItem(int index) {
        throw new System.NotSupportedException(StringTable.GetString(1247164254));
    }
    public float GetValueAt(int seriesIndex, int pointIndex, int valueIndex) {
        throw new System.NotSupportedException(StringTable.GetString(1247164180));
    }
    /// <summary>
    /// The centre is relative to area's origin, not to area.X or area.Y. With area 100x80 and
    /// margins left 10, right 10, top 5, bottom 15, the inner size is 80x60 and the centre is (40 +
    /// 10, 30 + 5) = (50, 35).
    /// </summary>
    public System.Drawing.PointF GetCenter() {
        return new System.Drawing.PointF(InnerWidth() / 2f + leftMargin, InnerHeight() / 2f + topMargin);
    }
    /// <summary>
    /// Each margin takes the larger of its current value and the request, so repeated calls keep
    /// the widest inset asked for and never reduce one.
    /// </summary>
    public void SetInsets(float left, float right, float top, float bottom) {
        leftMargin = System.Math.Max(leftMargin, left);
        rightMargin = System.Math.Max(rightMargin, right);
        topMargin = System.Math.Max(topMargin, top);
        bottomMargin = System.Math.Max(bottomMargin, bottom);
    }
    public System.Drawing.RectangleF GetEmptyBounds() {
        return System.Drawing.RectangleF.Empty;
    }
    public void ResetLayout() {
        // Do nothing
    }
    public void ClearState() {
        // Do nothing
    }
    public void Refresh() {
        // Do nothing
    }
    private void SetUniformInsets(float inset) {
        float left = inset;
        float right = inset;
        float top = inset;
        float bottom = inset;
        SetInsets(left, right, top, bottom);
    }
    /// <summary>
    /// The order matters. Default insets go first because ComputeRadius works from the inner size
    /// they leave; the depth shift then moves space from top to bottom, and the final invalidation
    /// drops a radius that no longer matches the shifted margins.
    /// </summary>
    private void ComputeLayout() {
        this.ApplyDefaultInsets();
        ComputeRadius();
        bottomMargin += HorizontalOffset();
        topMargin -= HorizontalOffset();
        InvalidateRadius();
    }
    private void ApplyDefaultInsets() {
        // A manual layout on the plot area disables all automatic insets, including the data-label
        // insets.
        if (chartContext2.GetPlotArea().GetManualLayout() != null) {
            return;
        }
        SetUniformInsets(defaultInset);
        // With more than one chart group on a non-circular plot area, the insets rise to at least
        // 33 pixels horizontally and 23 pixels vertically.
        if (chartContext2.GetPlotArea().GetGroups().Count > 1 && !chartContext2.GetPlotArea().IsCircular()) {
            float horizontal = UnitConverter4.FromPixels(33);
            float vertical = UnitConverter4.FromPixels(23);
            SetInsets(horizontal, horizontal, vertical, vertical);
        }
        ApplyDataLabelInsets();
    }
    /// <summary>
    /// The scan stops at the first group whose primary series is null or has no data labels, or at
    /// the first group whose label position needs outside room, and only that group sets the inset.
    /// </summary>
    private void ApplyDataLabelInsets() {
        foreach (ChartGroupBase group in chartContext2.GetPlotArea().GetGroups()) {
            float inset;
            ZenbeMex.Drawing.Charts.ChartSeries series = group.GetPrimarySeries();
            if (series == null || series.DataLabels.Count == 0) {
                return;
            }
            ZenbeMex.Drawing.Charts.ChartDataLabelPosition position = (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)series.DataLabels.GetAttributes().GetValue(DataLabelFlag.Position);
            // OutsideEnd, BestFit and the raw value -1 are the positions that place labels outside
            // the plot, so they need extra margin.
            if (position == ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd || position == ZenbeMex.Drawing.Charts.ChartDataLabelPosition.BestFit || position == (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1)) {
                float factor = ChartGroup() == null ? 1f : 1.6f;
                float size = System.Math.Min(InnerWidth(), InnerHeight());
                // The inset scales with the smaller inner side. With no chart group (factor 1) and
                // a smaller side of 200, it is 0.0632 * 200 = 12.64 plus 7 pixels converted; with
                // a chart group it is 1.6 times that.
                inset = factor * (0.0632f * size + UnitConverter4.FromPixels(7));
                SetInsets(inset, inset, inset, inset);
                return;
            }
        }
    }
    /// <summary>
    /// Derives the radius (vertical half-extent) and span (horizontal half-extent) from the inner
    /// size. On a circular plot area it also adds margins so that the inner area becomes exactly 2
    /// * span wide and 2 * radius high.
    /// </summary>
    private void ComputeRadius() {
        float halfWidth = InnerWidth() / 2f;
        float halfHeight = InnerHeight() / 2f;
        float projected;
        // With no rotation the shape is a circle whose radius is the smaller half-side, so span
        // equals radius.
        if (GetAngle() == 0) {
            radius = System.Math.Min(halfHeight, halfWidth);
            span = radius;
        } else {
            // With a rotation, the larger half-side is projected by sin(angle), and span keeps the
            // width in the same ratio. For half-sides of 100 wide and 80 high at 30 degrees,
            // projected is 50, radius is min(80, 50) = 50 and span is 100 * 50 / 50 = 100. At 90
            // degrees, projected is 100, radius is 80 and span is 80.
            projected = System.Math.Max(halfHeight, halfWidth) * (float)System.Math.Sin(MathUtil.DegreesToRadians((double)GetAngle()));
            radius = System.Math.Min(halfHeight, projected);
            span = halfWidth * (radius / projected);
        }
        // Only circular plot areas trim their margins to the shape; other areas just get the
        // cached values.
        if (!chartContext2.GetPlotArea().IsCircular()) {
            return;
        }
        // Adding the gap on both sides shrinks the inner width from 2 * halfWidth to 2 * span, and
        // the vertical gap does the same for the height. Because of this, a lazy recompute through
        // Radius() or Span() on a circular area can also move the margins.
        float horizontalGap = halfWidth - span;
        leftMargin += horizontalGap;
        rightMargin += horizontalGap;
        float verticalGap = halfHeight - radius;
        topMargin += verticalGap;
        bottomMargin += verticalGap;
    }
    private void InvalidateRadius() {
        radius = float.NaN;
        span = float.NaN;
    }
    /// <summary>
    /// Rounds to three decimal places through double, with Math.Round's default midpoint rule.
    /// </summary>
    private static float RoundValue(float value) {
        return (float)System.Math.Round((double)value, 3);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float Radius() {
        if (float.IsNaN(radius)) {
            ComputeRadius();
        }
        return radius;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float Span() {
        if (float.IsNaN(span)) {
            ComputeRadius();
        }
        return span;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public AxisDirection LayoutEngine() {
        throw new System.NotSupportedException(StringTable.GetString(1247164107));
    }
    public static AxisDirection DefaultLayoutEngine() {
        throw new System.NotSupportedException(StringTable.GetString(1247164032));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public DataPoint[] Annotations() {
        throw new System.NotSupportedException(StringTable.GetString(1247163972));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float ExtraWidth() {
        throw new System.NotSupportedException(StringTable.GetString(1247163903));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float ExtraHeight() {
        throw new System.NotSupportedException(StringTable.GetString(1247163903));
    }
    /// <summary>
    /// Always reports a radial orientation, whatever the chart group holds.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ChartOrientation Orientation() {
        return ChartOrientation.Radial;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float InnerWidth() {
        return area.Width - (leftMargin + rightMargin);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float InnerHeight() {
        return area.Height - (topMargin + bottomMargin);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float LeftMargin() {
        return leftMargin;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float RightMargin() {
        return rightMargin;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float TopMargin() {
        return topMargin;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float BottomMargin() {
        return bottomMargin;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public System.Drawing.RectangleF Area() {
        return area;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked() {
        return isLocked;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public float HorizontalOffset() {
        if (ChartGroup() == null) {
            return 0f;
        }
        return InnerWidth() * (float)System.Math.Cos(MathUtil.DegreesToRadians((double)GetAngle())) * ChartGroup().GetDepthPercent() / 1000f;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ChartGroupModel ChartGroup() {
        return chartContext2.GetChartGroup();
    }
    /// <summary>
    /// The rotation is the chart group's value in degrees, or 0 when there is no group, which makes
    /// ComputeRadius take its circle branch.
    /// </summary>
    private int GetAngle() {
        if (ChartGroup() != null) {
            return ChartGroup().GetRotation();
        }
        return 0;
    }
}
internal sealed partial class ShapeCommandWriter {
    /// <summary>
    /// The parser handles the format child elements. changeRecorder is called between two
    /// RangeTracker calls, and loadObserver is only stored here.
    /// </summary>
    private readonly PrintfFormatParser formatParser;
    [ZenbeMex.XAttr.NonOwningReference]
    private readonly ChangeRecorder changeRecorder;
    [ZenbeMex.XAttr.NonOwningReference]
    private readonly ILoadObserver loadObserver;
    internal ShapeCommandWriter(PrintfFormatParser parser, ChangeRecorder recorder, ILoadObserver observer) {
        formatParser = parser;
        changeRecorder = recorder;
        loadObserver = observer;
    }
    /// <summary>
    /// Tracks an End field marker with the reader's author and date, records the builder's change,
    /// then calls Track again with the same entry through its BorderEntry overload. This places the
    /// recorded content between the two tracker calls.
    /// </summary>
    internal void InsertFieldStart(DocumentBuilder3 builder) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        CloneableEntry entry = new CloneableEntry(FieldMarkerType.End, info.GetAuthor(), info.GetDate());
        builder.RangeTracker.Track(entry);
        changeRecorder.Record(builder);
        builder.RangeTracker.Track((BorderEntry)entry);
    }
    /// <summary>
    /// Works the same way as InsertFieldStart but uses a Start marker.
    /// </summary>
    internal void InsertFieldEnd(DocumentBuilder3 builder) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        CloneableEntry entry = new CloneableEntry(FieldMarkerType.Start, info.GetAuthor(), info.GetDate());
        builder.RangeTracker.Track(entry);
        changeRecorder.Record(builder);
        builder.RangeTracker.Track((BorderEntry)entry);
    }
    /// <summary>
    /// Puts a Start marker at the front of the bag and returns the range info, so the caller can
    /// reuse its author and date; EndFieldAt appends an End marker.
    /// </summary>
    internal static EditableRangeInfo BeginFieldAt(TokenReader3 reader, PropertyBag4 properties) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        properties.Prepend(new CloneableEntry(FieldMarkerType.Start, info.GetAuthor(), info.GetDate()));
        return info;
    }
    internal static EditableRangeInfo EndFieldAt(TokenReader3 reader, PropertyBag4 properties) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        properties.Append(new CloneableEntry(FieldMarkerType.End, info.GetAuthor(), info.GetDate()));
        return info;
    }
    /// <summary>
    /// Appends a From revision, while PrependRangeMarker puts a To revision at the front; both
    /// return the info read from the reader.
    /// </summary>
    internal static EditableRangeInfo AppendRangeMarker(TokenReader3 reader, PropertyBag4 properties) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        properties.Append(new TrackedRevision(BindingState.From, info.GetAuthor(), info.GetDate()));
        return info;
    }
    internal static EditableRangeInfo PrependRangeMarker(TokenReader3 reader, PropertyBag4 properties) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        properties.Prepend(new TrackedRevision(BindingState.To, info.GetAuthor(), info.GetDate()));
        return info;
    }
    /// <summary>
    /// Reads child elements until the named end element. One element name goes to formatParser with
    /// the paragraph format, and every other element is passed to reader.Skip. One
    /// EditableRangeInfo, read before the loop, is shared by all children.
    /// </summary>
    internal void ProcessNestedFields(DocumentBuilder3 builder, ParagraphFormat3 format, PropertyBag4 properties) {
        TokenReader3 reader = builder.GetReader();
        EditableRangeInfo info = new EditableRangeInfo(reader);
        while (reader.MoveToNext(StringTable.GetString(1247570952))) {
            if (reader.GetLocalName() == StringTable.GetString(1247593286)) {
                formatParser.Parse(builder, format, properties, info);
            } else {
                reader.Skip();
            }
        }
    }
    /// <summary>
    /// Which marker is added, and where, depends on isEnd: an End marker is appended, or else a
    /// Start marker is prepended. The children are then read up to the matching end element name
    /// before the closing Append call on the bag.
    /// </summary>
    internal void InsertBoundaryMarker(DocumentBuilder3 builder, PropertyBag4 properties, bool isEnd) {
        string endName = isEnd ? StringTable.GetString(1247568854) : StringTable.GetString(1247568856);
        TokenReader3 reader = builder.GetReader();
        EditableRangeInfo info = isEnd ? EndFieldAt(reader, properties) : BeginFieldAt(reader, properties);
        this.ReadFieldChildren(builder, reader, endName, properties, info);
        properties.Append();
    }
    /// <summary>
    /// Reads children up to a fixed end element name using info taken from the current element.
    /// </summary>
    internal void ProcessFieldSequence(DocumentBuilder3 builder, PropertyBag4 properties) {
        TokenReader3 reader = builder.GetReader();
        EditableRangeInfo info = new EditableRangeInfo(reader);
        this.ReadFieldChildren(builder, reader, StringTable.GetString(1247568844), properties, info);
    }
    /// <summary>
    /// Dispatches each child by local name: one name goes to the format parser, another to the
    /// bookmark processor from ServiceLocator, and the rest are skipped. The loop ends when
    /// MoveToNext reaches endName.
    /// </summary>
    private void ReadFieldChildren(DocumentBuilder3 builder, TokenReader3 reader, string endName, PropertyBag4 properties, EditableRangeInfo info) {
        while (reader.MoveToNext(endName)) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247595861)) {
                formatParser.Parse(builder, properties, info);
            } else if (name == StringTable.GetString(1247024145)) {
                ServiceLocator.GetBookmarkProcessor().Process(builder, properties);
            } else {
                reader.Skip();
            }
        }
    }
    /// <summary>
    /// Builds a list format holding author and date and flagged as a start, then adds it to the
    /// paragraph format.
    /// </summary>
    internal static void AddLineSegment(TokenReader3 reader, ParagraphFormat3 format) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        ListFormat2 list = new ListFormat2();
        list.Add(info.GetAuthor());
        list.Add(info.GetDate());
        list.SetStart(true);
        format.AddListFormat(list);
    }
    /// <summary>
    /// Like AddLineSegment, but also parses the info's format string into the list and flags the
    /// list as an end instead of a start.
    /// </summary>
    internal static void AddConnectorSegment(TokenReader3 reader, ParagraphFormat3 format) {
        EditableRangeInfo info = new EditableRangeInfo(reader);
        ListFormat2 list = new ListFormat2();
        list.Add(info.GetAuthor());
        list.Add(info.GetDate());
        PrintfFormatParser.ParseFormatString(list, info.GetFormat());
        list.SetEnd(true);
        format.AddListFormat(list);
    }
    /// <summary>
    /// The current element's own local name serves as the end name, so ProcessFields reads that
    /// element's children until it closes; ProcessExitFields does the same.
    /// </summary>
    internal static void ProcessEntryFields(DocumentBuilder3 builder, RowFormat format) {
        ProcessFields(builder, format, builder.GetReader().GetLocalName());
    }
    internal static void ProcessExitFields(DocumentBuilder3 builder, RowFormat format) {
        ProcessFields(builder, format, builder.GetReader().GetLocalName());
    }
    /// <summary>
    /// Start markers go to the front of the collection and End markers to the back; any other
    /// marker type adds nothing.
    /// </summary>
    internal static void InsertTypedMarker(DocumentBuilder3 builder, PropertyCollection properties, FieldMarkerType type) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        if (type == FieldMarkerType.Start) {
            properties.Prepend(new CloneableEntry(type, info.GetAuthor(), info.GetDate()));
        } else if (type == FieldMarkerType.End) {
            properties.Append(new CloneableEntry(type, info.GetAuthor(), info.GetDate()));
        }
    }
    /// <summary>
    /// Two element names call HandleField with true and a third calls it with false; all three
    /// share the info read before the loop.
    /// </summary>
    private static void ProcessFields(DocumentBuilder3 builder, RowFormat format, string endName) {
        TokenReader3 reader = builder.GetReader();
        EditableRangeInfo info = new EditableRangeInfo(reader);
        while (reader.MoveToNext(endName)) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247568792) || name == StringTable.GetString(1247568788)) {
                HandleField(builder, format, info, true);
            } else if (name == StringTable.GetString(1247568774)) {
                HandleField(builder, format, info, false);
            } else {
                reader.Skip();
            }
        }
    }
    /// <summary>
    /// Does nothing when the info is invalid. Otherwise it inserts a RangeStartMarker or an
    /// ArcShape built from the info, then tracks a From or To revision with the flag true.
    /// </summary>
    internal static void AddShapeNode(DocumentBuilder3 builder, bool isStart) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        if (!info.IsValid()) {
            return;
        }
        EntryBase2 marker;
        if (isStart) {
            marker = new RangeStartMarker(builder.GetDocument(), info.GetId(), info.GetAuthor(), info.GetName(), info.GetDate(), info.GetFlags());
        } else {
            marker = new ArcShape(builder.GetDocument(), info.GetId(), info.GetAuthor(), info.GetName(), info.GetDate(), info.GetFlags());
        }
        // The column range is set only when both ends are known (zero or more); otherwise the
        // marker keeps its defaults.
        if (info.GetColumnFirst() >= 0 && info.GetColumnLast() >= 0) {
            marker.SetLevel(info.GetColumnFirst());
            marker.SetRank(info.GetColumnLast());
        }
        builder.Insert((ZenbeMex.Node)marker);
        TrackedRevision revision = new TrackedRevision(isStart ? BindingState.From : BindingState.To, info.GetAuthor(), info.GetDate());
        builder.RangeTracker.Track(revision, true);
    }
    /// <summary>
    /// The node is built first but inserted only when tracking the revision returns a non-null
    /// result, so a failed track leaves the document unchanged.
    /// </summary>
    internal static void AddShapeReference(DocumentBuilder3 builder, bool isStart) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        if (!info.IsValid()) {
            return;
        }
        DocumentNodeBase node;
        if (isStart) {
            node = new ImageShape(builder.GetDocument(), info.GetId(), info.GetFlags());
        } else {
            node = new RangeEndMarkerNode(builder.GetDocument(), info.GetId(), info.GetFlags());
        }
        TrackedRevision revision = new TrackedRevision(isStart ? BindingState.From : BindingState.To, info.GetAuthor(), info.GetDate());
        if (builder.RangeTracker.Track((BorderEntry)revision) != null) {
            builder.Insert((ZenbeMex.Node)node);
        }
    }
    /// <summary>
    /// Tracks a To revision when isEnd and a From revision otherwise, with the flag false, then
    /// records the change and tracks the same revision again through the BorderEntry overload.
    /// </summary>
    internal void InsertMarkerAndCommit(DocumentBuilder3 builder, bool isEnd) {
        EditableRangeInfo info = new EditableRangeInfo(builder.GetReader());
        TrackedRevision revision = new TrackedRevision(isEnd ? BindingState.To : BindingState.From, info.GetAuthor(), info.GetDate());
        builder.RangeTracker.Track(revision, false);
        changeRecorder.Record(builder);
        builder.RangeTracker.Track((BorderEntry)revision);
    }
    /// <summary>
    /// An element whose name matches one string becomes an End marker, and any other name becomes a
    /// Start marker, which is inserted directly.
    /// </summary>
    internal static void AddFieldTypeNode(DocumentBuilder3 builder) {
        TokenReader3 reader = builder.GetReader();
        FieldMarkerType type = reader.GetLocalName() == StringTable.GetString(1247568755) ? FieldMarkerType.End : FieldMarkerType.Start;
        EditableRangeInfo info = new EditableRangeInfo(reader);
        builder.Insert((BorderEntry)new CloneableEntry(type, info.GetAuthor(), info.GetDate()));
    }
    /// <summary>
    /// One element name gives a From revision and any other gives To.
    /// </summary>
    internal static void AddRangeNode(DocumentBuilder3 builder) {
        TokenReader3 reader = builder.GetReader();
        BindingState state = reader.GetLocalName() == StringTable.GetString(1247568734) ? BindingState.From : BindingState.To;
        EditableRangeInfo info = new EditableRangeInfo(reader);
        builder.Insert((BorderEntry)new TrackedRevision(state, info.GetAuthor(), info.GetDate()));
    }
    /// <summary>
    /// Inserts a null BorderEntry; what that means is up to DocumentBuilder3.Insert.
    /// </summary>
    internal static void AddNullNode(DocumentBuilder3 builder) {
        builder.Insert((BorderEntry)null);
    }
}
/// <summary>
/// Static lookup that turns image states into their string names.
/// </summary>
internal sealed class EnumNameMapper {
    public EnumNameMapper() {
    }
    /// <summary>
    /// Each of the eight listed states maps to a fixed string table entry.
    /// </summary>
    public static string GetName(ImageState state) {
        switch (state) {
        case ImageState.Undefined:
            return StringTable.GetString(1247249436);
        case ImageState.Default:
            return StringTable.GetString(1247205065);
        case ImageState.Normal:
            return StringTable.GetString(1247249416);
        case ImageState.Hot:
            return StringTable.GetString(1247247350);
        case ImageState.Pressed:
            return StringTable.GetString(1247247329);
        case ImageState.Disabled:
            return StringTable.GetString(1247247325);
        case ImageState.Focused:
            return StringTable.GetString(1247247311);
        case ImageState.Selected:
            return StringTable.GetString(1247108746);
        // Any value outside the listed states, such as a cast integer, throws
        // ArgumentOutOfRangeException.
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247247300));
        }
    }
}
/// <summary>
/// Static initializers run in textual order, so each pair's two hex strings must be declared above
/// the pair that uses them; otherwise CreatePair would receive null.
/// </summary>
internal sealed class EncodingPairTable {
    public EncodingPairTable() {
    }
    private static readonly string firstHexLeft = StringTable.GetString(1246042593);
    private static readonly string firstHexRight = StringTable.GetString(1247378882);
    public static readonly WlmPair FirstPair = CreatePair(firstHexLeft, firstHexRight);
    private static readonly string secondHexLeft = StringTable.GetString(1246042330);
    private static readonly string secondHexRight = StringTable.GetString(1247378882);
    public static readonly WlmPair SecondPair = CreatePair(secondHexLeft, secondHexRight);
    private static readonly string thirdHexLeft = StringTable.GetString(1246043987);
    private static readonly string thirdHexRight = StringTable.GetString(1247378882);
    public static readonly WlmPair ThirdPair = CreatePair(thirdHexLeft, thirdHexRight);
    private static readonly string fourthHexLeft = StringTable.GetString(1246062288);
    private static readonly string fourthHexRight = StringTable.GetString(1246043476);
    public static readonly WlmPair FourthPair = CreatePair(fourthHexLeft, fourthHexRight);
    private static readonly string fifthHexLeft = StringTable.GetString(1246059465);
    private static readonly string fifthHexRight = StringTable.GetString(1246043476);
    public static readonly WlmPair FifthPair = CreatePair(fifthHexLeft, fifthHexRight);
    private static readonly string sixthHexLeft = StringTable.GetString(1246060482);
    private static readonly string sixthHexRight = StringTable.GetString(1246043476);
    public static readonly WlmPair SixthPair = CreatePair(sixthHexLeft, sixthHexRight);
    private static readonly string seventhHexLeft = StringTable.GetString(1246056891);
    private static readonly string seventhHexRight = StringTable.GetString(1246925937);
    public static readonly WlmPair SeventhPair = CreatePair(seventhHexLeft, seventhHexRight);
    /// <summary>
    /// Converts hex text with HexCodec.EncodeHexBytes and wraps the result in a BigNumber2, passing
    /// 1 as the first argument.
    /// </summary>
    private static BigNumber2 FromHex(string hex) {
        return new BigNumber2(1, HexCodec.EncodeHexBytes(hex));
    }
    /// <summary>
    /// A pair combines the numbers built from its left and right strings, in that order.
    /// </summary>
    private static WlmPair CreatePair(string left, string right) {
        return new WlmPair(FromHex(left), FromHex(right));
    }
}
internal sealed partial class SeriesPairFlattener : IConsumer<MessageBundle> {
    /// <summary>
    /// PairComparer decides key equality inside the hash sets built by HaveSameKeys.
    /// </summary>
    private readonly System.Collections.Generic.IEqualityComparer<ComparableKey> keyComparer = new PairComparer();
    public SeriesPairFlattener() {
    }
    /// <summary>
    /// Replaces the bundle's entries with the concatenation of what SplitEntries returns for each
    /// entry, kept in order and copied into a list before SetEntries so the new collection does not
    /// depend on the old one.
    /// </summary>
    public void Consume(MessageBundle bundle) {
        bundle.SetEntries((System.Collections.Generic.ICollection<OrderedItemList>)System.Linq.Enumerable.ToList<OrderedItemList>(System.Linq.Enumerable.SelectMany<OrderedItemList, OrderedItemList>((System.Collections.Generic.IEnumerable<OrderedItemList>)bundle.GetEntries(), new System.Func<OrderedItemList, System.Collections.Generic.IEnumerable<OrderedItemList>>(this.SplitEntries))));
    }
    /// <summary>
    /// Compares two values' shapes as sets of keys: shapes from the first value are keyed by
    /// GetFirstKey and those from the second by GetSecondKey.
    /// </summary>
    private bool HaveSameKeys(FormattedValue first, FormattedValue second) {
        System.Collections.Generic.IReadOnlyCollection<PositionedShape> firstShapes = first.GetFormat().GetShapes();
        System.Collections.Generic.IReadOnlyCollection<PositionedShape> secondShapes = second.GetFormat().GetShapes();
        // A count mismatch rejects early. Equal counts are not enough, since the sets are compared
        // next.
        if (firstShapes.Count != secondShapes.Count) {
            return false;
        }
        System.Collections.Generic.IEnumerable<ComparableKey> firstKeys = System.Linq.Enumerable.Select<PositionedShape, ComparableKey>((System.Collections.Generic.IEnumerable<PositionedShape>)firstShapes, SeriesPairFlattener.DelegateCache.keyFromFirst ?? (SeriesPairFlattener.DelegateCache.keyFromFirst = new System.Func<PositionedShape, ComparableKey>(SeriesPairFlattener.DelegateCache.Instance.GetFirstKey)));
        System.Collections.Generic.IEnumerable<ComparableKey> secondKeys = System.Linq.Enumerable.Select<PositionedShape, ComparableKey>((System.Collections.Generic.IEnumerable<PositionedShape>)secondShapes, SeriesPairFlattener.DelegateCache.keyFromSecond ?? (SeriesPairFlattener.DelegateCache.keyFromSecond = new System.Func<PositionedShape, ComparableKey>(SeriesPairFlattener.DelegateCache.Instance.GetSecondKey)));
        // Sets drop duplicates and order, so shape keys {a, a, b} and {a, b, b} have equal counts
        // and equal sets and count as the same, while {a, a} and {a, b} do not.
        System.Collections.Generic.HashSet<ComparableKey> firstSet = new System.Collections.Generic.HashSet<ComparableKey>(firstKeys, keyComparer);
        System.Collections.Generic.HashSet<ComparableKey> secondSet = new System.Collections.Generic.HashSet<ComparableKey>(secondKeys, keyComparer);
        return firstSet.SetEquals((System.Collections.Generic.IEnumerable<ComparableKey>)secondSet);
    }
    [System.Serializable]
    private sealed partial class DelegateCache {
        /// <summary>
        /// Static fields hold delegates that are created on first use in HaveSameKeys and reused
        /// afterwards. Instance is the object the key delegates are bound to.
        /// </summary>
        public static readonly SeriesPairFlattener.DelegateCache Instance = new SeriesPairFlattener.DelegateCache();
        public static System.Func<System.Collections.Generic.IEnumerable<FormattedValue>, OrderedItemList> pairSelector;
        public static System.Func<OrderedItemList, bool> pairFilter;
        public static System.Func<PositionedShape, ComparableKey> keyFromFirst;
        public static System.Func<PositionedShape, ComparableKey> keyFromSecond;
        public DelegateCache() {
        }
    }
}
