/*
 * Keeps a chart series' point data and its cached value nodes in step. Each edit touches up to
 * three dimensions: X values, Y values and bubble sizes. A dimension is included only when
 * HasXValues(), IsVisible() or IsSmooth() holds, and both the series collection and the node
 * collection reached through _series are written. When customized data points or labels exist on
 * series types that track moves, snapshots are taken from the shared PointCache before and after
 * the edit, and SyncDataPoints shifts DataPoints and DataLabels to match. Each insert, remove,
 * clear or value set ends in UpdateChart, and each value type is kept as a node collection owner
 * plus a format code and read back from them.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartSeriesDataAdapter : IChartPointSource
{
    /// <summary>
    /// The wrapped series; every read and write below goes through it, including the three node
    /// collections reached by fedw(), fedx() and fedy().
    /// </summary>
    private readonly ChartSeries _series;
    /// <summary>
    /// Created on first use by GetPointCache and then reused for every later snapshot.
    /// </summary>
    private PointCache _pointCache;

    internal ChartSeriesDataAdapter(ChartSeries series)
    {
        _series = series;
    }

    /// <summary>
    /// Appends at position Index(), the largest segment count among the present dimensions.
    /// Example: X has 3 segments and Y has 5, so the point is written at 5 and both collections are
    /// set to 6 segments; X slots 3 and 4 are not written here. Each dimension writes the series
    /// collection and the matching node at the same index.
    /// </summary>
    internal void AddPoint(ChartXValue value, ChartYValue value2, double size)
    {
        var index = Index();
        // Sets every present dimension's segment count to index+1 before SetAt writes position
        // index.
        GetYValueType(index + 1);
        if (HasXValues())
        {
            _series.XValues.fegf(index, value);

            var xNode = CreateNode(value, index);
            GetXNodes().SetAt(xNode, index);
        }

        if (IsVisible())
        {
            _series.YValues.fegq(index, value2);

            var yNode = CreateNode(value2, index);
            GetYNodes().SetAt(yNode, index);
        }

        if (IsSmooth())
        {
            // A NaN size is still stored in the series, but CreateNode(double) gives a null node
            // for it.
            _series.BubbleSizes[index] = size;

            var sizeNode = CreateNode(size, index);
            GetSizeNodes().SetAt(sizeNode, index);
        }
    }

    /// <summary>
    /// Inserts at index, shifting later points. Where TracksPointMoves() holds, customized data
    /// points and labels are reconciled by diffing point-cache snapshots taken before and after the
    /// insert; otherwise, unless IsPlainScatter(), DataPoints and DataLabels are shifted at index
    /// directly.
    /// </summary>
    internal void InsertPoint(int index, ChartXValue value, ChartYValue value2, double size)
    {
        IChartPoint[] oldPoints = null;
        int i;
        IChartPoint[] newPoints;
        var oldCount = 0;

        if (HasCustomizedPoints() && TracksPointMoves())
        {
            // Only the two ChartEx no-marker scatter types take a before-snapshot; other tracking
            // types start from an empty array, so SyncDataPoints treats every point of the
            // after-snapshot as new.
            oldPoints = IsMultiLevelType() ? GetPointCache().avud(index, false) : new IChartPoint[0];
            oldCount = DataPoints.Count;
        }

        if (HasXValues())
        {
            _series.XValues.fege(index, value);

            var xNode = CreateNode(value, index);
            GetXNodes().InsertNode(index, xNode);
        }

        if (IsVisible())
        {
            _series.YValues.fegp(index, value2);

            var yNode = CreateNode(value2, index);
            GetYNodes().InsertNode(index, yNode);
        }

        if (IsSmooth())
        {
            _series.BubbleSizes.fdkw(index, size);

            var sizeNode = CreateNode(size, index);
            GetSizeNodes().InsertNode(index, sizeNode);
        }

        if (HasCustomizedPoints() && !IsPlainScatter())
        {
            if (TracksPointMoves())
            {
                newPoints = GetPointCache().avud(index, true);
                var newCount = DataPoints.Count;

                // Walks both snapshots from their ends in step while the new entry's efxr() equals
                // index+1, setting the paired old point's efxq to its efxr() plus one before the
                // two snapshots are compared.
                for (i = 0; i < Math.Min(oldPoints.Length, newPoints.Length); i++)
                {
                    var newPos = newPoints.Length - i - 1;
                    if (newPoints[newPos].efxr() != index + 1)
                        break;
                    var oldPos = oldPoints.Length - i - 1;
                    var point = oldPoints[oldPos];
                    point.efxq(point.efxr() + 1);
                }

                SyncDataPoints(oldPoints, oldCount, newPoints, newCount);
            }
            else
            {
                // Without move tracking the collections are shifted at the insert position itself.
                DataPoints.fdum(index);
                DataLabels.fdsl(index);
            }
        }

        UpdateChart();
    }

    /// <summary>
    /// Mirror of InsertPoint: the before-snapshot comes from avud(index, true) and the
    /// after-snapshot from avud(index, false) or an empty array, so on non-multi-level tracking
    /// types every old point is handed to SyncDataPoints for removal.
    /// </summary>
    internal void RemovePoint(int index)
    {
        IChartPoint[] oldPoints = null;
        int i;
        IChartPoint[] newPoints;
        var oldCount = 0;

        if (HasCustomizedPoints() && !IsPlainScatter())
        {
            if (TracksPointMoves())
            {
                // Taken before the values are removed, while the point at index still exists.
                oldPoints = GetPointCache().avud(index, true);
                oldCount = DataPoints.Count;
            }
            else
            {
                DataPoints.fdun(index);
                DataLabels.fdsm(index);
            }
        }

        if (HasXValues())
        {
            _series.XValues.fege(index);
            GetXNodes().RemoveNode(index);
        }

        if (IsVisible())
        {
            _series.YValues.fegp(index);
            GetYNodes().RemoveNode(index);
        }

        if (IsSmooth())
        {
            _series.BubbleSizes.fdkw(index);
            GetSizeNodes().RemoveNode(index);
        }

        if (HasCustomizedPoints() && TracksPointMoves())
        {
            newPoints = IsMultiLevelType() ? GetPointCache().avud(index, false) : new IChartPoint[0];
            var newCount = DataPoints.Count;

            // Same end-anchored walk as InsertPoint, but here the old snapshot decides when to
            // stop and the new point is renumbered.
            for (i = 0; i < Math.Min(oldPoints.Length, newPoints.Length); i++)
            {
                var oldPos = oldPoints.Length - i - 1;
                if (oldPoints[oldPos].efxr() != index + 1)
                    break;
                var newPos = newPoints.Length - i - 1;
                var point = newPoints[newPos];
                point.efxq(point.efxr() + 1);
            }

            SyncDataPoints(oldPoints, oldCount, newPoints, newCount);
        }

        UpdateChart();
    }

    /// <summary>
    /// Empties every dimension. Holders in fedv() are told first through bbsc().alse(). Series
    /// collections are cleared only for present dimensions.
    /// </summary>
    internal void ClearPoints()
    {
        if (_series.fedv() != null)
        {
            foreach (ChartSeriesHolder holder in _series.fedv().etsd())
            {
                holder.bbsc().alse();
            }
        }

        if (HasXValues())
            _series.XValues.fege();

        // Node collections are null-checked rather than gated by the dimension tests, so they are
        // cleared even for dimensions the type lacks.
        if (GetXNodes() != null)
            GetXNodes().Clear();

        if (IsVisible())
            _series.YValues.fegp();

        if (GetYNodes() != null)
            GetYNodes().Clear();

        if (IsSmooth())
            _series.BubbleSizes.fdkw();

        if (GetSizeNodes() != null)
            GetSizeNodes().Clear();

        UpdateChart();
    }

    /// <summary>
    /// Turns an X value into a node for position index; the node kind depends on the value type and
    /// on the owner of the X node collection, and null is returned for a null value or a type that
    /// owner cannot hold.
    /// </summary>
    private DataPoint CreateNode(ChartXValue value, int index)
    {
        if (value == null)
            return null;

        switch (value.ValueType)
        {
            case ChartXValueType.String:
                // A string becomes a LabeledCategory under a String owner or a one-level
                // ReversedNameList under MultiLevelString; under a numeric owner it gives null.
                switch (GetXNodes().GetOwner())
                {
                    case AxisKind2.String:
                        return new LabeledCategory(index, value.StringValue);
                    case AxisKind2.MultiLevelString:
                        var names = new ReversedNameList(index);
                        names.AddArgument(value.StringValue, 0);
                        return names;
                    default:
                        return null;
                }

            // Levels are added top down so Level1 is always last; Level2 is added, even when null,
            // once Level3 was present. Example: Level3 "C", Level2 null, Level1 "A" gives C at 0,
            // null at 1, A at 2; Level1 alone gives A at 0.
            case ChartXValueType.Multilevel:
                var list = new ReversedNameList(index);
                var multilevel = value.MultilevelValue;
                int level = 0;

                if (multilevel.Level3 != null)
                {
                    list.AddArgument(multilevel.Level3, level);
                    level++;
                }

                if (multilevel.Level2 != null || level > 0)
                {
                    list.AddArgument(multilevel.Level2, level);
                    level++;
                }

                list.AddArgument(multilevel.Level1, level);
                return list;

            case ChartXValueType.Double:
                return CreateNumericNode(index, value.DoubleValue, GetXNodes());

            case ChartXValueType.DateTime:
                // Dates are stored as OLE automation dates, the scale FromOleDate reverses in
                // GetXValue.
                var oleDate = OfficeChartHelper.ToOleDate(value.DateTimeValue);
                return CreateNumericNode(index, oleDate, GetXNodes());

            case ChartXValueType.Time:
                // Times are stored as fractional days: 6 hours gives 0.25, which TimeSpan.FromDays
                // turns back on read.
                var days = value.TimeValue.TotalDays;
                return CreateNumericNode(index, days, GetXNodes());

            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a numeric node in the shape the collection's owner expects: a GridTick for Number, or
    /// a CompositeNode2 sized by the collection's segments with the value as argument 0 for
    /// MultiLevelNumber. Any other owner, such as a string one, gives null.
    /// </summary>
    private static DataPoint CreateNumericNode(int index, double value,
                                               NodeCollection2 nodes)
    {
        switch (nodes.GetOwner())
        {
            case AxisKind2.Number:
                return new GridTick(index, value);

            case AxisKind2.MultiLevelNumber:
                {
                    var node = new CompositeNode2(index, nodes.GetSegments());
                    node.AddArgument(value, 0);
                    return node;
                }

            default:
                return null;
        }
    }

    /// <summary>
    /// Y values have no string form; each supported type is reduced to a double and placed through
    /// CreateNumericNode on the Y collection.
    /// </summary>
    private DataPoint CreateNode(ChartYValue value, int index)
    {
        if (value == null)
            return null;

        double number;
        switch (value.ValueType)
        {
            case ChartYValueType.Double:
                number = value.DoubleValue;
                break;
            case ChartYValueType.DateTime:
                number = OfficeChartHelper.ToOleDate(value.DateTimeValue);
                break;
            case ChartYValueType.Time:
                number = value.TimeValue.TotalDays;
                break;
            default:
                return null;
        }

        return CreateNumericNode(index, number, GetYNodes());
    }

    /// <summary>
    /// NaN gives a null node instead of a tick; other sizes become a GridTick carrying the size
    /// collection's segment text.
    /// </summary>
    private DataPoint CreateNode(double value, int index)
    {
        if (IsNaN(value))
            return null;

        return new GridTick(index, value, GetSizeNodes().GetSegmentText());
    }

    private static bool IsNaN(double value)
    {
        return double.IsNaN(value);
    }

    /// <summary>
    /// Reconciles DataPoints and DataLabels with the difference between two point snapshots.
    /// Matching pairs are cleared from both ends first; leftover old points then go through fdun
    /// and fdsm, as in RemovePoint, and leftover new points through fdum and fdsl, as in
    /// InsertPoint, each at the point's efxq(). Points whose efxt() holds are skipped. Both arrays
    /// are modified in place.
    /// </summary>
    private void SyncDataPoints(IChartPoint[] oldPoints,
                                int oldCount,
                                IChartPoint[] newPoints, int newCount)
    {
        int leading, trailing;

        // Trailing pairs match when efxr() and efxs() agree and both points sit the same distance
        // from the end of their count. Example: oldCount 5 with efxq 3 and newCount 6 with efxq 4
        // both give distance 1, so the pair is cleared.
        for (trailing = 0; trailing < Math.Min(oldPoints.Length, newPoints.Length); trailing++)
        {
            IChartPoint oldPoint, newPoint;

            var oldPos = oldPoints.Length - trailing - 1;
            oldPoint = oldPoints[oldPos];
            var newPos = newPoints.Length - trailing - 1;
            newPoint = newPoints[newPos];

            if (oldPoint.efxr() != newPoint.efxr() || oldPoint.efxs() != newPoint.efxs())
                break;

            var oldOffset = oldCount - oldPoint.efxq() - 1;
            var newOffset = newCount - newPoint.efxq() - 1;
            if (oldOffset != newOffset)
                break;

            oldPoints[oldPos] = null;
            newPoints[newPos] = null;
        }

        // Leading pairs must agree on efxq(), efxr() and efxs(); a slot already nulled by the
        // trailing pass stops this scan.
        for (leading = 0; leading < Math.Min(oldPoints.Length, newPoints.Length); leading++)
        {
            var oldPoint = oldPoints[leading];
            var newPoint = newPoints[leading];

            if (oldPoint == null || newPoint == null || oldPoint.efxq() != newPoint.efxq() ||
                oldPoint.efxr() != newPoint.efxr() || oldPoint.efxs() != newPoint.efxs())
            {
                break;
            }

            oldPoints[leading] = null;
            newPoints[leading] = null;
        }

        // Old leftovers are visited from the last slot back to the first.
        for (var i = oldPoints.Length - 1; i >= 0; i--)
        {
            var point = oldPoints[i];
            if (point != null && !point.efxt())
            {
                DataPoints.fdun(point.efxq());
                DataLabels.fdsm(point.efxq());
            }
        }

        foreach (var point in newPoints)
        {
            if (point != null && !point.efxt())
            {
                DataPoints.fdum(point.efxq());
                DataLabels.fdsl(point.efxq());
            }
        }
    }

    /// <summary>
    /// Refreshes state that depends on point data after an edit. On a ChartEx column series,
    /// fedv().etsd is called with ErrorBars first. A non-null Numbering is reset, by bedi(790) on
    /// ChartEx or clzd(null) otherwise; then each present dimension's bbsd and the series'
    /// feed().aujq(), when non-null, get ctmn().
    /// </summary>
    private void UpdateChart()
    {
        if (IsChartEx() && GetSeriesType() == ChartSeriesType2.Column)
            _series.fedv().etsd(ChartSeriesFlags.ErrorBars);

        var properties = GetChartGroup().GetChartPart().aydb().feup();
        if (properties.Numbering() != null)
        {
            if (IsChartEx())
                properties.bedi(790);
            else
                properties.Numbering().clzd((CompositeNode)null);
        }

        if (HasXValues() && _series.fedw().GetTabStopHolder().bbsd() != null)
            _series.fedw().GetTabStopHolder().bbsd().ctmn();

        if (IsVisible() && _series.fedx().GetTabStopHolder().bbsd() != null)
            _series.fedx().GetTabStopHolder().bbsd().ctmn();

        if (IsSmooth() && _series.fedy().GetTabStopHolder().bbsd() != null)
            _series.fedy().GetTabStopHolder().bbsd().ctmn();

        if (_series.feed() != null && _series.feed().aujq() != null)
            _series.feed().aujq().ctmn();

        // When the chart part reports dyoi(), dyny() is called and a DataLoss warning is added to
        // the document.
        if (GetChartGroup().GetChartPart().dyoi())
        {
            GetChartGroup().GetChartPart().dyny();
            GetChartGroup().GetDocument().fdel(WarningType.DataLoss, WarningSource.DrawingML,
                                               "Chart Ex data is not supported.");
        }
    }

    /// <summary>
    /// A date format passes euci but not eucj; a number format passes dwlf and fails euci.
    /// ToXValueType and ToYValueType use the same tests to read a type back from a format code.
    /// </summary>
    private static bool IsDateFormat(string value)
    {
        return NameNormalizer.euci(value) && !NameNormalizer.eucj(value);
    }

    private static bool IsNumberFormat(string value)
    {
        return StringHelper.dwlf(value) && !NameNormalizer.euci(value);
    }

    /// <summary>
    /// Non-ChartEx charts accept every X type. On ChartEx, column, line, pie and radar accept only
    /// String, the two no-marker scatter types only Multilevel, XYScatter String when fees().bviv()
    /// holds and otherwise only Double, DateTime or Time, and bubble or unlisted types nothing.
    /// </summary>
    private bool IsSupportedXValueType(ChartXValueType value)
    {
        if (!IsChartEx())
            return true;

        switch (GetSeriesType())
        {
            case ChartSeriesType2.Column:
            case ChartSeriesType2.Line:
            case ChartSeriesType2.Pie:
            case ChartSeriesType2.Radar:
                return value == ChartXValueType.String;
            case ChartSeriesType2.XYScatterSmoothNoMarkers:
            case ChartSeriesType2.XYScatterLineNoMarkers:
                return value == ChartXValueType.Multilevel;
            case ChartSeriesType2.XYScatter:
                if (_series.fees().bviv())
                    return value == ChartXValueType.String;
                return value != ChartXValueType.String && value != ChartXValueType.Multilevel;
            case ChartSeriesType2.Bubble:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Turns on the axis line and turns off tick marks in the axis attribute map.
    /// </summary>
    private static void SetAxisLines(ChartAxis value)
    {
        value.fdmv().apyb(ChartAttributeKey.AxisLine, true);
        value.fdmv().apyb(ChartAttributeKey.TickMarks, false);
    }

    /// <summary>
    /// Aligns the X format code and, when the chart group is a ChartWorkbookContext, its boje()
    /// axis with the new type. A format that already fits the type is kept; otherwise the type's
    /// default replaces it.
    /// </summary>
    private void ApplyXValueType(ChartXValueType value)
    {
        var context = GetChartGroup() as ChartWorkbookContext;
        var axis = context != null ? context.boje() : null;
        switch (value)
        {
            case ChartXValueType.String:
            case ChartXValueType.Multilevel:
                // String types carry no format code; the axis goes back to General linked to
                // source.
                GetXNodes().SetSegmentText((string)null);

                if (axis != null)
                {
                    SetAxisLines(axis);
                    axis.NumberFormat.FormatCode = "General";
                    axis.NumberFormat.IsLinkedToSource = true;
                }

                break;
            case ChartXValueType.Double:
                if (!IsNumberFormat(GetXNodes().GetSegmentText()))
                {
                    GetXNodes().SetSegmentText("General");
                }

                if (axis != null)
                {
                    SetAxisLines(axis);
                    if (!IsNumberFormat(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "General";
                    }
                }
                break;
            case ChartXValueType.DateTime:
                if (!IsDateFormat(GetXNodes().GetSegmentText()))
                {
                    GetXNodes().SetSegmentText("dd/mm/yyyy");
                }

                if (axis != null)
                {
                    // DateTime sets the axis to a time axis without touching its line or tick
                    // marks.
                    axis.CategoryType = AxisCategoryType.Time;
                    if (!IsDateFormat(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "dd/mm/yyyy";
                    }
                }

                break;
            case ChartXValueType.Time:
                if (!NameNormalizer.eucj(GetXNodes().GetSegmentText()))
                {
                    GetXNodes().SetSegmentText("HH:mm:ss");
                }

                if (axis != null)
                {
                    axis.CategoryType = AxisCategoryType.Automatic;
                    if (!NameNormalizer.eucj(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "HH:mm:ss";
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Same idea for Y, extended to data labels when the series shows values. For Double, only
    /// formats that pass euci are replaced with General. For DateTime and Time the bojf() axis is
    /// left alone when the group has stacked values.
    /// </summary>
    private void ApplyYValueType(ChartYValueType value)
    {
        var context = GetChartGroup() as ChartWorkbookContext;
        var axis = context != null ? context.bojf() : null;
        switch (value)
        {
            case ChartYValueType.Double:
                if (NameNormalizer.euci(GetYNodes().GetSegmentText()))
                {
                    GetYNodes().SetSegmentText("General");
                }

                if (_series.HasDataLabels && DataLabels.ShowValue && NameNormalizer.euci(DataLabels.NumberFormat.FormatCode))
                {
                    DataLabels.NumberFormat.FormatCode = "General";
                }

                if (axis != null)
                {
                    SetAxisLines(axis);
                    if (NameNormalizer.euci(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "General";
                    }
                }
                break;
            case ChartYValueType.DateTime:
                if (!IsDateFormat(GetYNodes().GetSegmentText()))
                {
                    GetYNodes().SetSegmentText("dd/mm/yyyy");
                }

                if (_series.HasDataLabels && DataLabels.ShowValue && !IsDateFormat(DataLabels.NumberFormat.FormatCode))
                {
                    DataLabels.NumberFormat.FormatCode = "dd/mm/yyyy";
                }

                if (axis != null && !GetChartGroup().HasStackedValues())
                {
                    axis.CategoryType = AxisCategoryType.Time;
                    if (!IsDateFormat(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "dd/mm/yyyy";
                    }
                }

                break;
            case ChartYValueType.Time:
                if (!NameNormalizer.eucj(GetYNodes().GetSegmentText()))
                {
                    GetYNodes().SetSegmentText("HH:mm:ss");
                }

                if (_series.HasDataLabels && DataLabels.ShowValue && !NameNormalizer.eucj(DataLabels.NumberFormat.FormatCode))
                {
                    DataLabels.NumberFormat.FormatCode = "HH:mm:ss";
                }

                if (axis != null && !GetChartGroup().HasStackedValues())
                {
                    axis.CategoryType = AxisCategoryType.Automatic;
                    if (!NameNormalizer.eucj(axis.NumberFormat.FormatCode))
                    {
                        axis.NumberFormat.FormatCode = "HH:mm:ss";
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Returns the collection's segment text when dwlf accepts it; otherwise the format carried by
    /// the first detached node, or null when there is none or it is of another kind.
    /// </summary>
    private static string GetFormatCode(ParagraphFormatState value)
    {
        var formatCode = value.cflk().GetSegmentText();

        if (StringHelper.dwlf(formatCode))
            return formatCode;

        var node = value.cflk().FindFirstDetached();

        var tick = node as GridTick;
        if (tick != null)
            return tick.cxmc();

        var composite = node as CompositeNode2;
        if (composite != null)
            return composite.aqlb(0);

        return null;
    }

    /// <summary>
    /// A value that fails dwlf or euci counts as Double; otherwise it is Time when eucj accepts it
    /// and DateTime when not.
    /// </summary>
    private static ChartXValueType ToXValueType(string value)
    {
        if (!(StringHelper.dwlf(value) && NameNormalizer.euci(value)))
            return ChartXValueType.Double;

        return !NameNormalizer.eucj(value) ? ChartXValueType.DateTime : ChartXValueType.Time;
    }

    private static ChartYValueType ToYValueType(string value)
    {
        if (!(StringHelper.dwlf(value) && NameNormalizer.euci(value)))
            return ChartYValueType.Double;

        return !NameNormalizer.eucj(value) ? ChartYValueType.DateTime : ChartYValueType.Time;
    }

    /// <summary>
    /// Reads the node at index and converts it to the requested type without checking that it
    /// matches the stored kind; nodes that DataPoint.aamk flags give null.
    /// </summary>
    ChartXValue IChartPointSource.GetXValue(int index, ChartXValueType dataType)
    {
        var node = GetXNodes()[index];
        if (DataPoint.aamk(node))
            return null;

        switch (dataType)
        {
            case ChartXValueType.String:
                switch (node.aamo())
                {
                    case AxisKind2.String:
                        return ChartXValue.FromString(node.aamr());
                    case AxisKind2.MultiLevelString:
                        // A multi-level string node returns only argument 0, the single string
                        // CreateNode stores under this owner.
                        return ChartXValue.FromString((string)((ReversedNameList)node).GetArguments()[0]);
                    default:
                        return null;
                }

            case ChartXValueType.Multilevel:
                // The cast throws for a node that is not a ReversedNameList. Names are read from
                // the end, so Level1, added last by CreateNode, is read first.
                var names = (ReversedNameList)node;
                return ChartXValue.FromMultilevelValue(
                    new ChartMultilevelValue(names.GetNameFromEnd(0), names.GetNameFromEnd(1), names.GetNameFromEnd(2)));

            case ChartXValueType.Double:
                return ChartXValue.FromDouble(node.aamt());

            case ChartXValueType.DateTime:
                return ChartXValue.FromDateTime(OfficeChartHelper.FromOleDate(node.aamt()));

            case ChartXValueType.Time:
                return ChartXValue.FromTimeSpan(TimeSpan.FromDays(node.aamt()));

            default:
                return null;
        }
    }

    ChartYValue IChartPointSource.GetYValue(int index, ChartYValueType dataType)
    {
        var node = GetYNodes()[index];
        if (DataPoint.aamk(node))
            return null;

        switch (dataType)
        {
            case ChartYValueType.Double:
                return ChartYValue.FromDouble(node.aamt());

            case ChartYValueType.DateTime:
                return ChartYValue.FromDateTime(OfficeChartHelper.FromOleDate(node.aamt()));

            case ChartYValueType.Time:
                return ChartYValue.FromTimeSpan(TimeSpan.FromDays(node.aamt()));

            default:
                return null;
        }
    }

    double IChartPointSource.GetSize(int index)
    {
        var node = GetSizeNodes()[index];
        // A node flagged by DataPoint.aamk reads as NaN.
        if (DataPoint.aamk(node))
            return double.NaN;

        return node.aamt();
    }

    /// <summary>
    /// Replaces one X node. On move-tracking types, snapshots from avud(index, true) before and
    /// after the write let SyncDataPoints adjust customized points whose position changed.
    /// </summary>
    void IChartPointSource.SetXValue(ChartXValue value, int index)
    {
        IChartPoint[] oldPoints = null;
        var oldCount = 0;

        if (HasCustomizedPoints() && TracksPointMoves())
        {
            oldPoints = GetPointCache().avud(index, true);
            oldCount = DataPoints.Count;
        }

        var node = CreateNode(value, index);
        GetXNodes().SetAt(node, index);

        if (HasCustomizedPoints() && TracksPointMoves())
        {
            var newPoints = GetPointCache().avud(index, true);
            var newCount = DataPoints.Count;
            SyncDataPoints(oldPoints, oldCount, newPoints, newCount);
        }

        UpdateChart();
    }

    /// <summary>
    /// Same as SetXValue, but only ChartEx column series track moves for a Y change.
    /// </summary>
    void IChartPointSource.SetYValue(ChartYValue value, int index)
    {
        IChartPoint[] oldPoints = null;
        var oldCount = 0;

        if (HasCustomizedPoints() && TracksYValueMoves())
        {
            oldPoints = GetPointCache().avud(index, true);
            oldCount = DataPoints.Count;
        }

        var node = CreateNode(value, index);
        GetYNodes().SetAt(node, index);

        if (HasCustomizedPoints() && TracksYValueMoves())
        {
            var newPoints = GetPointCache().avud(index, true);
            var newCount = DataPoints.Count;
            SyncDataPoints(oldPoints, oldCount, newPoints, newCount);
        }

        UpdateChart();
    }

    /// <summary>
    /// Size edits take no snapshot, so customized points are not reconciled.
    /// </summary>
    void IChartPointSource.SetSize(double value, int index)
    {
        var node = CreateNode(value, index);
        GetSizeNodes().SetAt(node, index);
        UpdateChart();
    }

    /// <summary>
    /// Derived from the X collection's owner and, for numeric owners, its format code; a missing
    /// collection or owner None reads as Double.
    /// </summary>
    ChartXValueType IChartPointSource.GetXValueType()
    {
        if (GetXNodes() == null)
            return ChartXValueType.Double;

        switch (GetXNodes().GetOwner())
        {
            case AxisKind2.None:
                return ChartXValueType.Double;
            case AxisKind2.String:
                return ChartXValueType.String;
            case AxisKind2.MultiLevelString:
                // SetXValueType stores ChartEx String as MultiLevelString too, so on ChartEx that
                // owner reads back as String except for the two no-marker scatter types, which use
                // it for Multilevel.
                if (IsChartEx() && GetSeriesType() != ChartSeriesType2.XYScatterLineNoMarkers
                    && GetSeriesType() != ChartSeriesType2.XYScatterSmoothNoMarkers)
                {
                    return ChartXValueType.String;
                }

                return ChartXValueType.Multilevel;

            case AxisKind2.Number:
            case AxisKind2.MultiLevelNumber:
                return ToXValueType(GetFormatCode(_series.fedw()));
            default:
                return ChartXValueType.Double;
        }
    }

    /// <summary>
    /// Setting the current type does nothing; otherwise the X dimension must exist, the type must
    /// pass IsSupportedXValueType and the collection must have no nodes, or
    /// InvalidOperationException is thrown.
    /// </summary>
    void IChartPointSource.SetXValueType(ChartXValueType value)
    {
        if (((IChartPointSource)this).GetXValueType() == value)
            return;

        if (!HasXValues())
            throw new InvalidOperationException("XValues are not set on this series.");

        if (!IsSupportedXValueType(value))
            throw new InvalidOperationException("This value type is not supported by this ChartType.");

        if (GetXNodes().HasNodes())
            throw new InvalidOperationException("Range as chart data is not supported.");

        // ChartEx always uses the multi-level owners. Example: DateTime on a non-ChartEx chart
        // sets Number, then ApplyXValueType writes dd/mm/yyyy unless the current format already
        // passes IsDateFormat.
        if (value == ChartXValueType.String || value == ChartXValueType.Multilevel)
            GetXNodes().SetOwner(IsChartEx() || value == ChartXValueType.Multilevel
                               ? AxisKind2.MultiLevelString
                               : AxisKind2.String);
        else
            GetXNodes().SetOwner(IsChartEx()
                               ? AxisKind2.MultiLevelNumber
                               : AxisKind2.Number);

        ApplyXValueType(value);
    }

    ChartYValueType IChartPointSource.GetYValueType()
    {
        if (GetYNodes() == null)
            return ChartYValueType.Double;

        switch (GetYNodes().GetOwner())
        {
            case AxisKind2.Number:
            case AxisKind2.MultiLevelNumber:
                return ToYValueType(GetFormatCode(_series.fedx()));
            default:
                return ChartYValueType.Double;
        }
    }

    /// <summary>
    /// Y has only numeric owners, so every type shares one owner and GetYValueType tells them apart
    /// by the format code ApplyYValueType writes.
    /// </summary>
    void IChartPointSource.SetYValueType(ChartYValueType value)
    {
        if (((IChartPointSource)this).GetYValueType() == value)
            return;

        if (!IsVisible())
            throw new InvalidOperationException("Y are not set on this series.");
        if (GetYNodes().HasNodes())
            throw new InvalidOperationException("Range as chart data is not supported.");

        GetYNodes().SetOwner(IsChartEx() ? AxisKind2.MultiLevelNumber : AxisKind2.Number);
        ApplyYValueType(value);
    }

    /// <summary>
    /// Returns the X format code, or empty when X is absent or dwlf rejects the stored text.
    /// </summary>
    string IChartPointSource.Label()
    {
        if (!HasXValues() || !StringHelper.dwlf(GetXNodes().GetSegmentText()))
            return string.Empty;

        return GetXNodes().GetSegmentText();
    }

    void IChartPointSource.SetXValueFormatCode(string value)
    {
        if (!HasXValues())
            throw new InvalidOperationException("XValues are not set on this series.");

        var type = ((IChartPointSource)this).GetXValueType();
        var isString = type == ChartXValueType.String || type == ChartXValueType.Multilevel;
        // On ChartEx, string X values have no format code to set.
        if (IsChartEx() && isString)
            throw new InvalidOperationException("Cannot set format code because string value is not valid format code.");

        GetXNodes().SetSegmentText(value);
    }

    string IChartPointSource.Format()
    {
        if (!IsVisible() || !StringHelper.dwlf(GetYNodes().GetSegmentText()))
            return string.Empty;

        return GetYNodes().GetSegmentText();
    }

    void IChartPointSource.SetYValueFormatCode(string value)
    {
        if (!IsVisible())
            throw new InvalidOperationException("Y are not set on this series.");

        GetYNodes().SetSegmentText(value);
    }

    string IChartPointSource.Title()
    {
        if (!IsSmooth() || !StringHelper.dwlf(GetSizeNodes().GetSegmentText()))
            return string.Empty;

        return GetSizeNodes().GetSegmentText();
    }

    void IChartPointSource.SetSizeFormatCode(string value)
    {
        if (!IsSmooth())
            throw new InvalidOperationException("Sizes are not set on this series.");

        GetSizeNodes().SetSegmentText(value);
    }

    /// <summary>
    /// False only for ChartEx bubble series.
    /// </summary>
    public bool HasXValues()
    {
        return !IsChartEx() || GetSeriesType() != ChartSeriesType2.Bubble;
    }

    /// <summary>
    /// Always true off ChartEx; on ChartEx, false for bubble series and for XYScatter unless
    /// fees().bviv() holds.
    /// </summary>
    public bool IsVisible()
    {
        if (!IsChartEx())
            return true;

        return (GetSeriesType() != ChartSeriesType2.XYScatter || _series.fees().bviv())
               && GetSeriesType() != ChartSeriesType2.Bubble;
    }

    /// <summary>
    /// True when the chart group's kind is Bubble, which enables the size dimension.
    /// </summary>
    public bool IsSmooth()
    {
        return GetChartGroup().GetChartKind() == ChartTypeCode.Bubble;
    }

    /// <summary>
    /// Length of the longest present dimension, used by AddPoint as the append position; 0 when no
    /// present dimension has a collection.
    /// </summary>
    public int Index()
    {
        var count = 0;

        if (HasXValues() && GetXNodes() != null)
            count = GetXNodes().GetSegmentCount();

        if (IsVisible() && GetYNodes() != null)
            count = Math.Max(count, GetYNodes().GetSegmentCount());

        if (IsSmooth() && GetSizeNodes() != null)
            count = Math.Max(count, GetSizeNodes().GetSegmentCount());

        return count;
    }

    /// <summary>
    /// Sets each present dimension's segment count to value.
    /// </summary>
    public void GetYValueType(int value)
    {
        if (HasXValues())
            GetXNodes().SetSegmentCount(value);

        if (IsVisible())
            GetYNodes().SetSegmentCount(value);

        if (IsSmooth())
            GetSizeNodes().SetSegmentCount(value);
    }

    private NodeCollection2 GetXNodes()
    {
        return _series.fedw().cflk();
    }

    private NodeCollection2 GetYNodes()
    {
        return _series.fedx().cflk();
    }

    private NodeCollection2 GetSizeNodes()
    {
        return _series.fedy().cflk();
    }

    private ChartGroupBase GetChartGroup()
    {
        return _series.feeg();
    }

    private bool IsChartEx()
    {
        return GetChartGroup().GetChartKind() == ChartTypeCode.ChartEx;
    }

    private ChartSeriesType2 GetSeriesType()
    {
        return _series.feel();
    }

    /// <summary>
    /// True for the ChartEx no-marker scatter types, the only ones whose before-insert and
    /// after-remove snapshots come from avud(index, false).
    /// </summary>
    private bool IsMultiLevelType()
    {
        if (!IsChartEx())
            return false;

        var seriesType = GetSeriesType();
        if (seriesType == ChartSeriesType2.XYScatterSmoothNoMarkers ||
            seriesType == ChartSeriesType2.XYScatterLineNoMarkers)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Series types whose customized points are reconciled by snapshot diffing rather than shifted
    /// at the edited index.
    /// </summary>
    private bool TracksPointMoves()
    {
        if (!IsChartEx())
            return false;

        switch (GetSeriesType())
        {
            case ChartSeriesType2.Column:
            case ChartSeriesType2.XYScatterSmoothNoMarkers:
            case ChartSeriesType2.XYScatterLineNoMarkers:
                return true;
            case ChartSeriesType2.XYScatter:
                return _series.fees().bviv();
            default:
                return false;
        }
    }

    private bool TracksYValueMoves()
    {
        return IsChartEx() && GetSeriesType() == ChartSeriesType2.Column;
    }

    /// <summary>
    /// ChartEx XYScatter without fees().bviv(); InsertPoint and RemovePoint leave customized points
    /// alone for it.
    /// </summary>
    private bool IsPlainScatter()
    {
        return IsChartEx() && GetSeriesType() == ChartSeriesType2.XYScatter && !_series.fees().bviv();
    }

    private ChartDataPointCollection DataPoints
    {
        get { return _series.DataPoints; }
    }

    private ChartDataLabelCollection DataLabels
    {
        get { return _series.DataLabels; }
    }

    /// <summary>
    /// True when labels or points report customization; every snapshot path is skipped otherwise.
    /// </summary>
    private bool HasCustomizedPoints()
    {
        return DataLabels.fdta() || DataPoints.fdum();
    }

    /// <summary>
    /// Lazily created once per adapter and reused.
    /// </summary>
    private PointCache GetPointCache()
    {
        return _pointCache ?? (_pointCache = new PointCache(_series, true));
    }
}
