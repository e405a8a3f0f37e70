/*
 * Collects per-point chart data as brace-delimited array literals, one set per series, writes them
 * to the Aspose.Cells series and applies point and series colours. The constructor creates state
 * only for series whose flag is nonzero, plus a shared X-values buffer if any flag asks for one.
 * Callers issue WritePoint and FormatSeries calls and then Flush. Flush compiles and empties the
 * buffers and resets each series' point counter so that another round can follow. Prepare runs
 * once per series per round, on its first coloured write. It clears the existing points and data
 * and fixes which elements take the colour.
 */
using System;
using System.Drawing;
using System.Text;
using Aspose.Cells.Charts;

internal sealed partial class ChartDataExporter
{
    /// <summary>
    /// Indexed like the chart's series; a slot stays null where its flag is 0.
    /// </summary>
    private SeriesState[] seriesStates;
    private bool sharedXValuesAreText;
    private StringBuilder sharedXValues;
    /// <summary>
    /// Index of the series whose X values also fill sharedXValues; it stays -1 until WritePoint
    /// first sees a series without its own X buffer.
    /// </summary>
    private int sharedXValuesIndex = -1;

    internal ChartDataExporter(Chart c, SeriesFlags[] flags)
    {
        InitSeries(c.NSeries, flags);
        this.InitGrid(flags);
    }

    private void InitSeries(SeriesCollection sc, SeriesFlags[] flags)
    {
        seriesStates = new SeriesState[flags.Length];
        for (int i = 0; i < seriesStates.Length; i++)
        {
            SeriesFlags ct = flags[i];
            // A zero flag leaves the series untouched, and Flush skips its null slot.
            if (ct == 0)
            {
                continue;
            }
            var state = new SeriesState(sc[i]);
            Init(state, ct);
            seriesStates[i] = state;
        }
    }

    private static void Init(SeriesState state, SeriesFlags ct)
    {
        var s = state.chartSeries;
        state.xValuesAreText = IsText(ct);
        // A series that uses shared X values gets no buffer of its own, so AddTo skips it.
        state.xValues = !HasSharedXValues(ct) ? new StringBuilder() : null;
        state.values = new StringBuilder();
        state.bubbleSizes = SheetCellHelpers.IsDoubleAxisChartType(s.Type) ? new StringBuilder() : null;
        // The first existing point is kept as a formatting template for points written later.
        if (SheetCellHelpers.RequiresSpecialAxis(s.Type) && s.Points.Count != 0)
        {
            state.defaultPoint = s.Points[0];
        }
    }

    private void InitGrid(SeriesFlags[] flags)
    {
        foreach (SeriesFlags ct in flags)
        {
            // The first flag with SharedXValues decides whether the shared values are text; later
            // flags are not consulted.
            if (HasSharedXValues(ct))
            {
                sharedXValuesAreText = IsText(ct);
                sharedXValues = new StringBuilder();
                return;
            }
        }
    }

    private static bool HasSharedXValues(SeriesFlags ct)
    {
        return (ct & SeriesFlags.SharedXValues) != 0;
    }

    /// <summary>
    /// Exactly one of NumericXValues and TextXValues must be set; both or neither throws
    /// InvalidOperationException.
    /// </summary>
    private static bool IsText(SeriesFlags ct)
    {
        bool isNumeric = (ct & SeriesFlags.NumericXValues) != 0, isText = (ct & SeriesFlags.TextXValues) != 0;
        if (isNumeric && !isText)
        {
            return false;
        }
        if (isText && !isNumeric)
        {
            return true;
        }
        throw new InvalidOperationException();
    }

    internal void WritePoint(int seriesIndex, object xValue, object value, object bubbleSize, Color c)
    {
        var v = seriesStates[seriesIndex];
        // The first series written that lacks its own X buffer is chosen to supply the shared X
        // values, so each category is recorded once rather than once per series.
        if (sharedXValuesIndex == -1 && !v.HasOwnXValues())
        {
            sharedXValuesIndex = seriesIndex;
        }
        if (seriesIndex == sharedXValuesIndex)
        {
            AddTo(sharedXValues, xValue, sharedXValuesAreText);
        }
        AddTo(v.xValues, xValue, v.xValuesAreText);
        AddTo(v.values, value, false);
        AddTo(v.bubbleSizes, bubbleSize, false);
        // An ARGB of 0 means no colour was given; then only the template point's format is copied,
        // and only onto points beyond the existing ones.
        if (c.ToArgb() != 0)
        {
            Prepare(v);
            // On the first point of an ordinary series, the series-level format takes the colour
            // too.
            if (v.pointIndex == 0 && !SheetCellHelpers.RequiresSpecialAxis(v.chartSeries.Type))
            {
                AddColorIfNeeded(new SeriesPointSource(v.chartSeries), v, c);
            }
            AddColorIfNeeded(new ChartPointAdapter(v.chartSeries.Points[v.pointIndex]), v, c);
        }
        else if (v.defaultPoint != null && v.pointIndex >= v.chartSeries.Points.Count)
        {
            AddOtherPoint(v, v.defaultPoint, v.pointIndex, true);
        }
        v.pointIndex++;
    }

    /// <summary>
    /// Appends one element: '{' before the first and ',' before the rest. A missing number becomes
    /// #N/A and missing text becomes a quoted space. Values 2.5, null, 4 give {a,#N/A,b until
    /// CompileSource closes it, where a and b are NumberFormatter's text for the numbers.
    /// Non-string values are unboxed as double, so a boxed int throws InvalidCastException.
    /// </summary>
    private static void AddTo(StringBuilder sb, object val, bool isString)
    {
        if (sb == null)
        {
            return;
        }
        sb.Append(sb.Length == 0 ? '{' : ',');
        if (val == null)
        {
            sb.Append(isString ? "\" \"" : "#N/A");
        }
        else if (isString)
        {
            sb.Append('"').Append((string)val).Append('"');
        }
        else
        {
            sb.Append(NumberFormatter.ToValueString((double)val));
        }
    }

    /// <summary>
    /// Colours the whole series without writing a point; a zero ARGB returns at once and leaves the
    /// series unprepared.
    /// </summary>
    internal void FormatSeries(int seriesIndex, Color c)
    {
        if (c.ToArgb() == 0)
        {
            return;
        }
        var v = seriesStates[seriesIndex];
        Prepare(v);
        AddColorIfNeeded(new SeriesPointSource(v.chartSeries), v, c);
    }

    /// <summary>
    /// Wipes the existing points and data so that the buffers replace them fully, after keeping any
    /// point that must survive.
    /// </summary>
    private static void Prepare(SeriesState v)
    {
        if (v.isPrepared)
        {
            return;
        }
        var series = v.chartSeries;
        if (SheetCellHelpers.IsOtherChartType(series.Type))
        {
            // For these chart types the point just past the data is kept as lastPoint, for
            // CompileSeries to restore: Points[5] when there are 5 data values and 6 points.
            int pc = series.CountOfDataValues;
            if (pc < series.Points.Count)
            {
                v.lastPoint = series.Points[pc];
            }
        }
        series.Points.Clear();
        series.XValues = null;
        series.Values = null;
        series.BubbleSizes = null;
        IShapeGeometry2 ap;
        if (v.defaultPoint == null)
        {
            ap = new SeriesPointSource(series);
        }
        else
        {
            ap = new ChartPointAdapter(v.defaultPoint);
        }
        // The colour scope comes from the template point when there is one, otherwise from the
        // series format.
        v.colorScope = GetScopeForSource(ap, series.Type);
        v.isPrepared = true;
    }

    /// <summary>
    /// Picks which allowed elements take the colour. The first allowed element that is Automatic or
    /// None sets the mode. In Automatic mode every Automatic element is collected; in None mode
    /// only the None elements sharing that first one's ARGB are. Custom elements are never chosen.
    /// Example: Area Automatic, Border Automatic and Marker Custom give Area|Border, which the
    /// second mask then narrows.
    /// </summary>
    private static ElementKind GetScopeForSource(IShapeGeometry2 source, ChartType sct)
    {
        ElementKind allow = ChartFormatHelper.GetElementKindForChart(sct, false);
        if (allow == 0)
        {
            return 0;
        }
        ElementKind result = 0;
        FormattingType common = FormattingType.Custom;
        int commonArgb = 0;
        foreach (ElementKind f in ChartFormatHelper.ChartKindMap)
        {
            if ((allow & f) != f)
            {
                continue;
            }
            FormattingType required = ChartFormatHelper.GetFormattingTypeForElement(source, f);
            if (required == FormattingType.Automatic && common != FormattingType.None)
            {
                common = FormattingType.Automatic;
                result |= f;
            }
            else if (required == FormattingType.None && common != FormattingType.Automatic)
            {
                int argb = ChartFormatHelper.GetElementArgb(source, f);
                if (common == FormattingType.Custom)
                {
                    common = FormattingType.None;
                    commonArgb = argb;
                    result |= f;
                }
                else if (argb == commonArgb)
                {
                    result |= f;
                }
            }
        }
        if (common == FormattingType.Automatic)
        {
            result &= ChartFormatHelper.GetElementKindForChart(sct, true);
        }
        return result;
    }

    private static void AddColorIfNeeded(IShapeGeometry2 formatter, SeriesState target, Color c)
    {
        // The template's format is copied first so that the colour set below overrides it.
        if (target.defaultPoint != null)
        {
            AddOtherPoint(target.defaultPoint, formatter, false);
        }
        if (target.colorScope == 0)
        {
            return;
        }
        foreach (ElementKind fs in ChartFormatHelper.ChartKindMap)
        {
            if ((target.colorScope & fs) == fs)
            {
                ChartFormatHelper.SetElementColor(formatter, fs, c);
            }
        }
    }

    internal void Flush()
    {
        // Compiled once, before the loop, because CompileSource empties the buffer.
        string xValues = sharedXValues != null ? CompileSource(sharedXValues) : null;

        for (int i = 0; i < seriesStates.Length; i++)
        {
            var v = seriesStates[i];
            if (v != null)
            {
                if (xValues != null && !v.HasOwnXValues())
                {
                    v.chartSeries.XValues = xValues;
                }
                CompileSeries(v);
            }
        }
    }

    private static void CompileSeries(SeriesState state)
    {
        if (state.HasOwnXValues())
        {
            state.chartSeries.XValues = CompileSource(state.xValues);
        }
        state.chartSeries.Values = CompileSource(state.values);
        if (state.bubbleSizes != null)
        {
            state.chartSeries.BubbleSizes = CompileSource(state.bubbleSizes);
        }
        // Restores the saved point just past the data, or applies the template to it when nothing
        // was saved and that index is beyond the existing points.
        if (SheetCellHelpers.IsOtherChartType(state.chartSeries.Type))
        {
            int pc = state.chartSeries.CountOfDataValues;
            if (state.lastPoint != null)
            {
                AddOtherPoint(state, state.lastPoint, pc, false);
            }
            else if (state.defaultPoint != null && pc >= state.chartSeries.Points.Count)
            {
                AddOtherPoint(state, state.defaultPoint, pc, true);
            }
        }
        // Reset so that the next round starts again at point 0 and runs Prepare again.
        state.pointIndex = 0;
        state.isPrepared = false;
    }

    /// <summary>
    /// Closes the literal and empties the builder for reuse; an unused buffer yields an empty
    /// string rather than braces.
    /// </summary>
    private static string CompileSource(StringBuilder sb)
    {
        if (sb.Length == 0)
        {
            return string.Empty;
        }
        sb.Append('}');
        string result = sb.ToString();
        sb.Length = 0;
        return result;
    }

    private static void AddOtherPoint(SeriesState v, ChartPoint source, int index, bool isFormula)
    {
        ChartPoint target = v.chartSeries.Points[index];
        AddOtherPoint(source, new ChartPointAdapter(target), isFormula);
    }

    /// <summary>
    /// The border is always copied. The area is copied in full only when isFormula is false;
    /// otherwise a non-Custom area is just set to Automatic.
    /// </summary>
    private static void AddOtherPoint(ChartPoint source, IShapeGeometry2 formatter, bool isFormula)
    {
        if (!isFormula)
        {
            FormatCopier.CopyAreaFormat(source.Area, formatter.Area);
        }
        else if (formatter.Area.Formatting != FormattingType.Custom)
        {
            formatter.Area.Formatting = FormattingType.Automatic;
        }
        FormatCopier.CopyLineFormat(source.Border, formatter.Border);
    }

    private sealed partial class SeriesState
    {
        internal readonly Series chartSeries;
        internal bool xValuesAreText;
        internal StringBuilder xValues, values, bubbleSizes;
        /// <summary>
        /// Counts the points written this round; Prepare sets isPrepared and colorScope, and
        /// lastPoint is filled only for the chart types Prepare checks.
        /// </summary>
        internal int pointIndex;
        internal ChartPoint defaultPoint, lastPoint;
        internal bool isPrepared;
        internal ElementKind colorScope;

        internal SeriesState(Series series)
        {
            chartSeries = series;
        }
    }
}
