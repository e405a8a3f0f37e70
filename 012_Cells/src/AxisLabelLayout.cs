/*
 * Lays out and paints one chart area's series, gridlines, tick marks, axis labels, data labels,
 * optional table and legend onto the area's canvas. PrepareLayout runs a pre-pass over the area's
 * series: it splits them by AxisGroup and collapses each series' detailed chart type into a
 * coarser family through NormalizeItemKinds. It can also move pie and doughnut series to the
 * secondary group or append a hidden helper line series. ArrangeItems then splits the series
 * again, computes per-axis offsets and scales, and draws gridlines. Each series is routed by type
 * to a layout helper whose output is queued in per-kind lists, flushed afterwards in a fixed order
 * before labels and legend.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal partial struct AxisLabelLayout {
    /// <summary>
    /// Drops series whose knm() entries all report bnrj() true, counting series with no entries
    /// too, since the inner loop then ends with j equal to Count. A series is removed only while
    /// its own axis group still holds more than one series, so each group keeps at least one.
    /// Example: three primary series that all qualify lose the first two, and the third stays
    /// because count1 has fallen to 1.
    /// </summary>
    private static void RemoveRedundantItems(SeriesCollection a) {
        int i;
        // Per-group series counts, taken before removal and decremented on each RemoveAt so the
        // keep-one rule uses live counts.
        int count1 = 0;
        int count2 = 0;
        foreach (Series serie in a) {
            if (serie.kpa() == AxisGroup.Primary) count1++;
            else count2++;
        }
        for (i = 0; i < a.Count; i++) {
            Series ser = a.aeyn(i);
            int j = 0;
            // Ends at the first entry whose bnrj() is false; reaching Count means every entry
            // returned true.
            for (; j < ser.knm().Count; j++) {
                if (!ser.knm()[j].bnrj()) break;
            }
            if (j == ser.knm().Count && a.Count > 1) {
                if (ser.kpa() == AxisGroup.Primary && count1 > 1) {
                    a.RemoveAt(i);
                    // Steps back after RemoveAt because the next series has shifted into index i
                    // and would otherwise be skipped.
                    i--;
                    count1--;
                } else if (ser.kpa() != AxisGroup.Primary && count2 > 1) {
                    a.RemoveAt(i);
                    i--;
                    count2--;
                }
            }
        }
    }
    /// <summary>
    /// Returns the first series with at least one knm() entry whose bnrj() is false, scanning
    /// series in index order and entries within each series. When no series has such an entry,
    /// including when every series is empty, it falls back to the series at index 0.
    /// </summary>
    private static Series FirstContentItem(SeriesCollection a) {
        for (int i = 0; i < a.Count; i++) {
            Series ser = a.aeyn(i);
            for (int j = 0; j < ser.knm().Count; j++) {
                if (!ser.knm()[j].bnrj()) return ser;
            }
        }
        return a.aeyn(0);
    }
    /// <summary>
    /// True only when the series from index 1 onward include at least one that kpc matches as Pie
    /// and at least one that kpc matches as Doughnut. The series at index 0 is not examined, and
    /// both kinds must be present for a true result.
    /// </summary>
    private static bool HasBothSideKinds(ChartArea a) {
        bool flag = false;
        bool flag2 = false;
        for (int i = 1; i < a.addj().Count; i++) {
            if (a.addj().aeyn(i).kpc(ChartType2.Pie)) flag = true;
            if (a.addj().aeyn(i).kpc(ChartType2.Doughnut)) flag2 = true;
        }
        if (flag && flag2) return true;
        return false;
    }
    /// <summary>
    /// Pre-pass run on an area's series before ArrangeItems. It returns a pooled message string
    /// when the primary group is empty and string.Empty otherwise. Along the way it normalizes each
    /// series' type, may reassign pie and doughnut series to the secondary group, and may append a
    /// helper line series to the area.
    /// </summary>
    internal static string PrepareLayout(ChartArea a) {
        Series ser;
        SeriesCollection s = a.addj();
        SeriesCollection xSerie2 = new SeriesCollection(a);
        SeriesCollection ySerie2 = new SeriesCollection(a);
        // Splits series by AxisGroup: Primary goes to xSerie2 and every other group to ySerie2.
        // These local collections are used only for the checks below.
        foreach (Series s2 in s) {
            ser = s2;
            if (ser.kpa() == AxisGroup.Primary) xSerie2.aeyn(ser);
            else ySerie2.aeyn(ser);
        }
        // With no primary series there is nothing to lay out, so the method returns before any
        // series type is changed.
        if (xSerie2.Count == 0) return StringPool.Lookup(-188059644);
        // Runs before the pie and doughnut tests below, which compare kpb() against Pie and
        // Doughnut and so rely on the collapsed families.
        NormalizeItemKinds(s);
        new Series(a, null, ChartType2.Column);
        if (ySerie2.Count > 0) ySerie2.aeyn(0);
        else {
            xSerie2.aeyn(0);
            // Despite their names, hasLine records that a Pie or Doughnut series was seen and
            // hasScatter that any other type was seen.
            bool hasLine = false;
            bool hasScatter = false;
            for (int i = 0; i < xSerie2.Count; i++) {
                ser = xSerie2.aeyn(i);
                if (ser.kpb() == ChartType2.Pie || ser.kpb() == ChartType2.Doughnut) {
                    hasLine = true;
                    continue;
                }
                hasScatter = true;
            }
            // Only when pie or doughnut series share the primary group with other types are they
            // moved to the secondary group. Example: primary Column plus Pie leaves Column primary
            // and moves Pie to Secondary and into ySerie2, so the check below sees a non-empty
            // secondary group.
            if (hasLine && hasScatter)
                for (int i = 0; i < xSerie2.Count; i++) {
                    ser = xSerie2.aeyn(i);
                    if (ser.kpb() == ChartType2.Pie || ser.kpb() == ChartType2.Doughnut) {
                        ser.kmj(AxisGroup.Secondary);
                        ySerie2.aeyn(ser);
                    }
                }
        }
        // The helper line series is added only when no series ended up secondary, the three area
        // flags adei, adfn and adfo are all false, and a.addq().aaxp() is true.
        if (ySerie2.Count == 0 && !a.adei() && !a.adfn() && !a.adfo() && a.addq().aaxp()) {
            // Passing a.addj() ties the new series to the area's collection, and it is appended at
            // the end below.
            ser = new Series(a, a.addj(), ChartType2.Line);
            ser.kne(true);
            ser.kne(1.0);
            ser.kmt().aede(FillStyle4.None);
            // a.addj().Count is read before the append, so it equals the index the new series will
            // occupy. Example: with three series the helper gets index 3.
            ser.kno(a.addj().Count);
            ser.kou(a.addj().Count);
            ser.kne(a.addj().Count);
            // Sets bswb(true) on the uqr entry at that same index, matching the helper series'
            // future position.
            a.addh().apxq().uqr(a.addj().Count).bswb(true);
            a.addj().aeyn(ser);
        }
        return string.Empty;
    }
    /// <summary>
    /// Sets each series' kmj type from its knr() type, then collapses related variants into one
    /// family. Examples: Area, Line and LineWithDataMarkers become Column, all pie variants become
    /// Pie, and all scatter variants become Scatter. Types not listed keep the knr() value set by
    /// the first kmj call.
    /// </summary>
    private static void NormalizeItemKinds(SeriesCollection a) {
        foreach (Series s in a) {
            s.kmj(s.knr());
            ChartType2 exSerieType = s.knr();
            switch (exSerieType) {
                case ChartType2.Area:
                case ChartType2.Column:
                case ChartType2.Line:
                case ChartType2.LineWithDataMarkers:
                    s.kmj(ChartType2.Column);
                    break;
                case ChartType2.Bar:
                    s.kmj(ChartType2.Bar);
                    break;
                case ChartType2.Pie:
                case ChartType2.Pie3D:
                case ChartType2.PiePie:
                case ChartType2.PieExploded:
                case ChartType2.BarOfPie:
                case ChartType2.Pie3DExploded:
                    s.kmj(ChartType2.Pie);
                    break;
                case ChartType2.Doughnut:
                case ChartType2.DoughnutExploded:
                    s.kmj(ChartType2.Doughnut);
                    break;
                case ChartType2.LineStacked:
                case ChartType2.LineStackedWithDataMarkers:
                    s.kmj(ChartType2.LineStacked);
                    break;
                case ChartType2.AreaStacked:
                case ChartType2.ColumnStacked:
                    s.kmj(ChartType2.ColumnStacked);
                    break;
                case ChartType2.Area100PercentStacked:
                case ChartType2.Column100PercentStacked:
                case ChartType2.Line100PercentStacked:
                case ChartType2.Line100PercentStackedWithDataMarkers:
                    s.kmj(ChartType2.Column100PercentStacked);
                    break;
                case ChartType2.BarStacked:
                    s.kmj(ChartType2.BarStacked);
                    break;
                case ChartType2.Bar100PercentStacked:
                    s.kmj(ChartType2.Bar100PercentStacked);
                    break;
                case ChartType2.Scatter:
                case ChartType2.ScatterConnectedByCurvesWithDataMarker:
                case ChartType2.ScatterConnectedByCurvesWithoutDataMarker:
                case ChartType2.ScatterConnectedByLinesWithDataMarker:
                case ChartType2.ScatterConnectedByLinesWithoutDataMarker:
                    s.kmj(ChartType2.Scatter);
                    break;
                case ChartType2.Radar:
                case ChartType2.RadarWithDataMarkers:
                    s.kmj(ChartType2.Radar);
                    break;
                case ChartType2.RadarFilled:
                    s.kmj(ChartType2.RadarFilled);
                    break;
                case ChartType2.Bubble:
                case ChartType2.Bubble3D:
                    s.kmj(ChartType2.Bubble);
                    break;
                case ChartType2.Column3DStacked:
                    s.kmj(ChartType2.Column3DStacked);
                    break;
                case ChartType2.Column3D100PercentStacked:
                    s.kmj(ChartType2.Column3D100PercentStacked);
                    break;
                // Unlisted types fall through here, so the value from the first kmj call remains
                // in effect.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Main drawing pass. It draws gridlines, then lays out every series, draws tick marks and axis
    /// gridlines, flushes the queued series items, and finally draws axis labels, data labels, the
    /// optional table and the legend. Data labels and the legend come last, after all series
    /// shapes.
    /// </summary>
    internal static void ArrangeItems(ChartArea a) {
        // Trendlines are computed before the early return, so they are prepared even when nothing
        // else is drawn.
        ChartSeriesRenderer.ComputeTrendlines(a, a.addj());
        Canvas canvas = a.rnj();
        SeriesCollection s = a.addj();
        // Returns when the area has no series, or when the largest point count across them is 0.
        if (a.addj().Count == 0 || MaxPointCount(a.addj().aeyu()) == 0) return;
        SeriesCollection xSerie = new SeriesCollection(a);
        SeriesCollection ySerie = new SeriesCollection(a);
        foreach (Series s2 in s) {
            if (s2.kpa() == AxisGroup.Primary) xSerie.aeyn(s2);
            else ySerie.aeyn(s2);
        }
        // The first primary series decides the primary axes' label style, grid kind and tick
        // style.
        Series item = xSerie.aeyn(0);
        // When there is no secondary series, ser2 is a detached Column series, so the
        // secondary-axis decisions below use the Column type.
        Series ser2 = new Series(a, null, ChartType2.Column);
        if (ySerie.Count > 0) ser2 = ySerie.aeyn(0);
        bool xStr = IsSpecialKey(item.kpb());
        bool yStr = IsSpecialKey(ser2.kpb());
        // Category counts per group: the largest point count among primary series and among
        // secondary series.
        int v1 = MaxPointCount(xSerie.aeyu());
        int v2 = MaxPointCount(ySerie.aeyu());
        // Under these axis settings, a secondary group with fewer points is widened to the primary
        // count. Example: v1 = 12 and v2 = 6 become 12 and 12, so both groups use the same
        // category slots.
        if (ySerie.Count > 0 && v2 < v1 && !a.adcn().aaxp() && a.addq().aaxp() && a.adcn().aavh) v2 = v1;
        // When becc() is true, every pass guarded by !flag is skipped, along with series placement
        // and scatter clamping. Error bars, trendline painting, queue flushing and labels still
        // run.
        bool flag = a.addl().becc();
        // auxe() runs before bebl is read, so rectangle2 is the plot rectangle as it stands after
        // that call.
        a.addl().auxe();
        Rectangle rectangle2 = a.addl().bebl;
        // Horizontal offsets for the primary (addo) and secondary (addq) value axes within the
        // plot width, plus each axis' aaxi() value used as a scale argument.
        float ax = ComputeOffset(a.addo(), rectangle2.X, rectangle2.Width, xStr, s);
        double ax2 = a.addo().aaxi();
        float ay = ComputeOffset(a.addq(), rectangle2.X, rectangle2.Width, yStr, s);
        double ax3 = a.addq().aaxi();
        // The same two axes measured along the plot's vertical extent. Column, area and line
        // layouts use these; bar-type layouts use the horizontal ones.
        float ay2 = ComputeOffset(a.addo(), rectangle2.Y, rectangle2.Height, xStr, s);
        float ay3 = ComputeOffset(a.addq(), rectangle2.Y, rectangle2.Height, yStr, s);
        // Vertical offsets for the category axes adcl and adcn, computed from only that group's
        // series.
        float reverseY = ComputeScaledOffset(a.adcl(), rectangle2.Y, rectangle2.Height, xStr, xSerie);
        float reverseY2 = ComputeScaledOffset(a.adcn(), rectangle2.Y, rectangle2.Height, yStr, ySerie);
        float ay4 = 0.0f;
        float ay5 = 0.0f;
        // Funnel pins the primary offset to the plot's left edge. For scatter and bubble, the
        // category axis is placed with ComputeOffset and the inverted string flag, treating it as
        // a value axis.
        if (item.kpb() == ChartType2.Funnel) ax = rectangle2.X;
        else if (item.kpb() == ChartType2.Bubble || item.kpb() == ChartType2.Scatter) ay4 = ComputeOffset(a.adcl(), rectangle2.X, rectangle2.Width, !xStr, s);
        else ay4 = ComputeScaledOffset(a.adcl(), rectangle2.X, rectangle2.Width, xStr, xSerie);
        if (ser2.kpb() == ChartType2.Bubble || ser2.kpb() == ChartType2.Scatter) ay5 = ComputeOffset(a.adcn(), rectangle2.X, rectangle2.Width, !yStr, s);
        else ay5 = ComputeScaledOffset(a.adcn(), rectangle2.X, rectangle2.Width, yStr, ySerie);
        // Radar types get a polar grid sized by the category count. Other types get straight
        // gridlines for both the category and value axes. All gridlines are drawn before any
        // series is laid out.
        if (item.kpb() == ChartType2.Radar || item.kpb() == ChartType2.RadarFilled) AxisGridPainter.DrawPolarGrid(canvas, a.addo(), rectangle2, v1);
        else {
            AxisGridPainter.DrawGridLines(canvas, a.adcl(), rectangle2, xStr, item);
            AxisGridPainter.DrawGridLines(canvas, a.addo(), rectangle2, xStr, item);
        }
        if (ser2.kpb() == ChartType2.Radar || ser2.kpb() == ChartType2.RadarFilled) AxisGridPainter.DrawPolarGrid(canvas, a.addq(), rectangle2, v2);
        else {
            AxisGridPainter.DrawGridLines(canvas, a.adcn(), rectangle2, yStr, ser2);
            AxisGridPainter.DrawGridLines(canvas, a.addq(), rectangle2, yStr, ser2);
        }
        int v3 = 0;
        float ay6 = 0.0f;
        float ay7 = 0.0f;
        double ax4 = 0.0;
        // Shared series order for every pass below. The ArrayLists queue layout output by kind and
        // are flushed together after the passes.
        IList list = s.aeyw();
        ArrayList arrayList = new ArrayList();
        ArrayList arrayList2 = new ArrayList();
        ArrayList list3 = new ArrayList();
        ArrayList list4 = new ArrayList();
        ArrayList list5 = new ArrayList();
        ArrayList list6 = new ArrayList();
        ArrayList list7 = new ArrayList();
        bool verticalBox = false;
        bool verticalBox2 = false;
        bool horizontalBox = false;
        bool horizontalBox2 = false;
        ChartType2[] array = new ChartType2[2] { ChartType2.Line, ChartType2.LineWithDataMarkers };
        ChartType2[] array2 = new ChartType2[2] { ChartType2.LineStacked, ChartType2.LineStackedWithDataMarkers };
        ChartType2[] array3 = new ChartType2[2] { ChartType2.Line100PercentStacked, ChartType2.Line100PercentStackedWithDataMarkers };
        ChartType2[] array4 = new ChartType2[2] { ChartType2.Bubble, ChartType2.Bubble3D };
        ChartType2[] array5 = new ChartType2[2] { ChartType2.ParetoLine, ChartType2.Histogram };
        // First series pass: it picks the category count, offsets and scale for each series' axis
        // group, then dispatches on type. Column, area, bar, pie, radar-filled and box items are
        // queued here. Line, scatter and bubble helpers are called with true, and their results
        // are not kept.
        for (int j = 0; j < list.Count && !flag; j++) {
            Series serie2 = (Series)list[j];
            v3 = ((serie2.kpa() == AxisGroup.Primary) ? v1 : v2);
            ay6 = ((serie2.kpa() == AxisGroup.Primary) ? ax : ay);
            ax4 = ((serie2.kpa() == AxisGroup.Primary) ? ax2 : ax3);
            ay7 = ((serie2.kpa() == AxisGroup.Primary) ? ay2 : ay3);
            // When adbb is set, offsets and scale come from whichever value axis matches adbc,
            // whatever the series' own group. The category count v3 still follows the group.
            if (a.adbb) {
                if (a.addo() == a.adbc) {
                    ay6 = ax;
                    ax4 = ax2;
                    ay7 = ay2;
                } else {
                    ay6 = ay;
                    ax4 = ax3;
                    ay7 = ay3;
                }
            }
            // Column-like results (column, waterfall, pareto and histogram) go into arrayList2.
            // Bar-like results go into list3, and area results go into arrayList.
            if (serie2.kml(ChartType2.Column)) {
                ArrayList c = ArcRenderer.CalculateBarPlacements(canvas, serie2, rectangle2, ay7, ax4, v3);
                arrayList2.AddRange(c);
                continue;
            }
            if (serie2.kml(ChartType2.ColumnStacked)) {
                ArrayList c2 = ArcRenderer.LayoutClusteredBars(canvas, serie2, rectangle2, v3);
                arrayList2.AddRange(c2);
                continue;
            }
            if (serie2.kml(ChartType2.Column100PercentStacked)) {
                ArrayList c3 = ArcRenderer.BuildColumnRects(canvas, serie2, rectangle2, v3);
                arrayList2.AddRange(c3);
                continue;
            }
            if (serie2.kml(ChartType2.Bar)) {
                ArrayList c4 = SeriesRenderer2.CollectBarSegments(canvas, a, serie2, rectangle2, ay6, ax4, v3);
                list3.AddRange(c4);
                continue;
            }
            if (serie2.kml(ChartType2.BarStacked)) {
                ArrayList c5 = SeriesRenderer2.CollectStackedSegments(canvas, a, serie2, rectangle2, v3);
                list3.AddRange(c5);
                continue;
            }
            if (serie2.kml(ChartType2.Bar100PercentStacked)) {
                ArrayList c6 = SeriesRenderer2.CollectPercentSegments(canvas, a, serie2, rectangle2, v3);
                list3.AddRange(c6);
                continue;
            }
            if (serie2.kml(ChartType2.Funnel)) {
                ArrayList c7 = BarLayout.LayoutBars(canvas, a, serie2, rectangle2, ay6, ax4, v3);
                list3.AddRange(c7);
                continue;
            }
            if (serie2.kml(ChartType2.Area)) {
                ArrayList c8 = ChartSeriesPainter.BuildSeriesPoints(canvas, a, serie2, rectangle2, ay7, ax4, v3);
                arrayList.AddRange(c8);
                continue;
            }
            if (serie2.kml(ChartType2.AreaStacked)) {
                ArrayList scatterLine = ChartSeriesPainter.BuildStackedLinePoints(canvas, a, serie2, rectangle2, ay7, v3);
                arrayList.AddRange(scatterLine);
                continue;
            }
            if (serie2.kml(ChartType2.Area100PercentStacked)) {
                ArrayList c9 = ChartSeriesPainter.BuildPercentStackedLinePoints(canvas, a, serie2, rectangle2, ay7, v3);
                arrayList.AddRange(c9);
                continue;
            }
            // At most two Pie series are rendered here: one whose knk() is true and one whose
            // knk() is false. Once both flags are set, later Pie series skip this branch and
            // continue to the tests below. Doughnut uses its own pair of flags the same way.
            if (serie2.kpc(ChartType2.Pie) && (!verticalBox || !verticalBox2)) {
                PieChartRenderer2.RenderLevel(canvas, rectangle2, serie2, list4, list5);
                if (serie2.knk()) verticalBox2 = true;
                else verticalBox = true;
                continue;
            }
            if (serie2.kpc(ChartType2.Doughnut) && (!horizontalBox || !horizontalBox2)) {
                PieChartRenderer2.RenderLevel(canvas, rectangle2, serie2, list4, list5);
                if (serie2.knk()) horizontalBox2 = true;
                else horizontalBox = true;
                continue;
            }
            if (serie2.kpc(ChartType2.RadarFilled)) {
                ArrayList c10 = RadarGeometry.LayoutRadialPoints(canvas, serie2, rectangle2, v3);
                list6.AddRange(c10);
                continue;
            }
            // Line families are called here with true and again in the second pass with false.
            // Only the second call's items are queued for drawing.
            if (serie2.kmj(array)) {
                ArcRenderer.BuildSeriesCurves(canvas, serie2, rectangle2, ay7, ax4, v3, true);
                continue;
            }
            if (serie2.kmj(array2)) {
                ArcRenderer.BuildSeriesPoints(canvas, serie2, rectangle2, ay7, v3, true);
                continue;
            }
            if (serie2.kmj(array3)) {
                ArcRenderer.CreateSeriesPoints(canvas, serie2, rectangle2, ay7, v3, true);
                continue;
            }
            if (serie2.kpc(ChartType2.Scatter)) {
                PointPlacer.PlacePoints(canvas, serie2, rectangle2, ay7, ax4, v3, true);
                continue;
            }
            if (serie2.kmj(array4)) {
                SeriesChartPainter.BuildSeriesPoints(canvas, serie2, rectangle2, ay7, ax4, v3, true);
                continue;
            }
            if (serie2.kml(ChartType2.Waterfall)) {
                ArrayList c11 = ArcRenderer.LayoutBars(canvas, serie2, rectangle2, ay7, ax4, v3);
                arrayList2.AddRange(c11);
                continue;
            }
            if (serie2.kml(ChartType2.Treemap)) {
                ArcRenderer.PositionLabels(canvas, serie2, rectangle2);
                continue;
            }
            if (serie2.kml(ChartType2.Sunburst)) {
                PieChartRenderer2.DrawSunburst(canvas, rectangle2, serie2);
                continue;
            }
            if (serie2.kmj(array5)) {
                ArrayList c12 = ArcRenderer.LayoutLineSeries(canvas, serie2, rectangle2, ay7, ax4, v3);
                arrayList2.AddRange(c12);
                continue;
            }
            if (serie2.kml(ChartType2.BoxWhisker)) {
                ArrayList c13 = null;
                // The grouped box plot is used when the first point's bnrt() is not null; a
                // series with no points takes the plain box plot.
                if (serie2.knm().Count == 0 || serie2.knm()[0].bnrt() == null) c13 = BoxPlotDrawer.DrawBoxPlot(canvas, list, serie2, rectangle2, ay7, ax4, v3);
                else c13 = BoxPlotDrawer.DrawGroupedBoxPlots(canvas, serie2, rectangle2, ay7, ax4, v3);
                // Box-plot items are kept in their own list and drawn through
                // BoxPlotDrawer.DrawLabels at the flush stage.
                list7.AddRange(c13);
                continue;
            }
            if (serie2.kml(ChartType2.Map)) PieChartRenderer2.DrawPieSlices(canvas, serie2, rectangle2, list4, list5);
        }
        // Category-axis tick marks for the primary group; they are skipped for pie-style and radar
        // series. String categories get vertical ticks. Scatter and bubble, when aayr() equals the
        // pooled string or is empty with aavg false, get value gridlines aligned to the first
        // series that has content. Every other case gets plain tick marks.
        if (!item.kpp() && a.adcl().aaxp() && item.kpb() != ChartType2.Radar && item.kpb() != ChartType2.RadarFilled) {
            if (xStr) AxisGridPainter.DrawVerticalTicks(canvas, a.adcl(), a.addo().aaxo(), ax, rectangle2, v1);
            else if ((item.kpb() == ChartType2.Scatter || item.kpb() == ChartType2.Bubble)
                && (a.adcl().aayr() == StringPool.Lookup(-187962991) || (a.adcl().aayr() == string.Empty && !a.adcl().aavg)))
                AxisGridPainter.DrawValueGridLines(canvas, a.adcl(), a.addo().aaxo(), ay2, rectangle2, FirstContentItem(xSerie));
            else AxisGridPainter.DrawTickMarks(canvas, a.adcl(), a.addo().aaxo(), ay2, rectangle2, v1);
        }
        // The secondary counterpart skips the aayr() test: any scatter or bubble type gets value
        // gridlines.
        if (!ser2.kpp() && a.adcn().aaxp() && ser2.kpb() != ChartType2.Radar && ser2.kpb() != ChartType2.RadarFilled) {
            if (yStr) AxisGridPainter.DrawVerticalTicks(canvas, a.adcn(), a.addq().aaxo(), ay, rectangle2, v2);
            else if (ser2.kpb() == ChartType2.Scatter || ser2.kpb() == ChartType2.Bubble) AxisGridPainter.DrawValueGridLines(canvas, a.adcn(), a.addq().aaxo(), ay3, rectangle2, FirstContentItem(ySerie));
            else AxisGridPainter.DrawTickMarks(canvas, a.adcn(), a.addq().aaxo(), ay3, rectangle2, v2);
        }
        // Value-axis gridlines are not drawn for funnel charts. For a radar series only the
        // string-category case draws here, because the polar grid was already drawn.
        if (a.addo().aaxp() && item.kpb() != ChartType2.Funnel) {
            if (xStr) AxisGridPainter.DrawHorizontalGridLines(canvas, a.addo(), a.adcl().aaxo(), reverseY, rectangle2, item);
            else if (item.kpb() != ChartType2.Radar && item.kpb() != ChartType2.RadarFilled) AxisGridPainter.DrawVerticalGridLines(canvas, a.addo(), a.adcl().aaxo(), ay4, rectangle2, item);
        }
        if (a.addq().aaxp() && item.kpb() != ChartType2.Funnel) {
            if (yStr) AxisGridPainter.DrawHorizontalGridLines(canvas, a.addq(), a.adcn().aaxo(), reverseY2, rectangle2, ser2);
            else if (ser2.kpb() != ChartType2.Radar && ser2.kpb() != ChartType2.RadarFilled) AxisGridPainter.DrawVerticalGridLines(canvas, a.addq(), a.adcn().aaxo(), ay5, rectangle2, ser2);
        }
        // Error bars for series whose kpr() is false are drawn before line and radar layout. Those
        // with kpr() true are drawn later, after points are clamped.
        for (int j = 0; j < list.Count; j++) {
            Series ser1 = (Series)list[j];
            if (ser1.kpr()) continue;
            ErrorBarRenderer.DrawErrorBars(canvas, ser1.kmp(), ser1.kpb(), rectangle2);
            ErrorBarRenderer.DrawErrorBars(canvas, ser1.kmr(), ser1.kpb(), rectangle2);
        }
        // Second pass: it queues line, stacked-line, percent-line and radar items. Unlike the
        // first pass it does not need the horizontal offset, because no bar types are handled
        // here.
        for (int j = 0; j < list.Count && !flag; j++) {
            Series ser3 = (Series)list[j];
            if (ser3.kpa() == AxisGroup.Primary) {
                v3 = v1;
                ax4 = ax2;
                ay7 = ay2;
            } else {
                v3 = v2;
                ax4 = ax3;
                ay7 = ay3;
            }
            if (a.adbb) {
                if (a.addo() == a.adbc) {
                    ax4 = ax2;
                    ay7 = ay2;
                } else {
                    ax4 = ax3;
                    ay7 = ay3;
                }
            }
            if (ser3.kmj(array)) {
                ArrayList c14 = ArcRenderer.BuildSeriesCurves(canvas, ser3, rectangle2, ay7, ax4, v3, false);
                arrayList.AddRange(c14);
                continue;
            }
            if (ser3.kmj(array2)) {
                ArrayList c15 = ArcRenderer.BuildSeriesPoints(canvas, ser3, rectangle2, ay7, v3, false);
                arrayList.AddRange(c15);
                continue;
            }
            if (ser3.kmj(array3)) {
                ArrayList c16 = ArcRenderer.CreateSeriesPoints(canvas, ser3, rectangle2, ay7, v3, false);
                arrayList.AddRange(c16);
                continue;
            }
            if (ser3.kpc(ChartType2.Radar)) {
                ArrayList c17 = RadarGeometry.LayoutRadialPoints(canvas, ser3, rectangle2, v3);
                list6.AddRange(c17);
            }
        }
        // Series with a non-null kmh have their points clamped to the plot rectangle, after line
        // layout and before scatter layout.
        for (int j = 0; j < list.Count && !flag; j++) {
            Series ser4 = (Series)list[j];
            if (ser4.kmh != null) PointPlacer.ClampPointsToBounds(canvas, ser4, ser4.kmh, rectangle2);
        }
        for (int j = 0; j < list.Count; j++) {
            Series ser5 = (Series)list[j];
            if (ser5.kpr()) {
                ErrorBarRenderer.DrawErrorBars(canvas, ser5.kmp(), ser5.kpb(), rectangle2);
                ErrorBarRenderer.DrawErrorBars(canvas, ser5.kmr(), ser5.kpb(), rectangle2);
            }
        }
        // Third pass: it queues scatter and bubble items into arrayList, called with false. Series
        // whose knd() equals the pooled string are skipped.
        for (int j = 0; j < list.Count && !flag; j++) {
            Series ser6 = (Series)list[j];
            if (ser6.knd().Equals(StringPool.Lookup(-187720498))) continue;
            if (ser6.kpa() == AxisGroup.Primary) {
                v3 = v1;
                ax4 = ax2;
                ay7 = ay2;
            } else {
                v3 = v2;
                ax4 = ax3;
                ay7 = ay3;
            }
            if (a.adbb) {
                if (a.addo() == a.adbc) {
                    ax4 = ax2;
                    ay7 = ay2;
                } else {
                    ax4 = ax3;
                    ay7 = ay3;
                }
            }
            if (ser6.kpc(ChartType2.Scatter)) {
                ArrayList c18 = PointPlacer.PlacePoints(canvas, ser6, rectangle2, ay7, ax4, v3, false);
                arrayList.AddRange(c18);
                continue;
            }
            if (ser6.kmj(array4)) {
                ArrayList c19 = SeriesChartPainter.BuildSeriesPoints(canvas, ser6, rectangle2, ay7, ax4, v3, false);
                arrayList.AddRange(c19);
            }
        }
        // Series with any knp() entries are painted here. Bar types use the horizontal offset;
        // every other type uses the vertical one. This pass always follows the series' own group
        // and ignores the adbb override.
        for (int j = 0; j < list.Count; j++) {
            Series ser7 = (Series)list[j];
            if (ser7.kpa() == AxisGroup.Primary) {
                ay6 = ax;
                ax4 = ax2;
                ay7 = ay2;
            } else {
                ay6 = ay;
                ax4 = ax3;
                ay7 = ay3;
            }
            if (ser7.knp().Count > 0) {
                if (ser7.kpb() == ChartType2.Bar || ser7.kpb() == ChartType2.BarStacked || ser7.kpb() == ChartType2.Bar100PercentStacked) ChartSeriesRenderer.PaintVerticalSeries(canvas, ser7, rectangle2, ay6, ax4);
                else ChartSeriesRenderer.PaintHorizontalSeries(canvas, ser7, rectangle2, ay7, ax4);
            }
        }
        // Flushes the queued items in a fixed order: columns, then lines and areas, bars, radar,
        // pie labels, box plots, and finally pie paths.
        ArcRenderer.RenderPlacedItems(canvas, a, arrayList2);
        ArcRenderer.DrawDataLabels(canvas, a, arrayList);
        SeriesRenderer2.DrawCollectedSegments(canvas, a, rectangle2, list3);
        RadarGeometry.DrawRadialPoints(canvas, a, list6);
        PieChartRenderer2.DrawLabelEntries(canvas, a, list4);
        BoxPlotDrawer.DrawLabels(canvas, a, list7);
        PieChartRenderer2.DrawQueuedPaths(canvas, a, list5);
        if (a.addu().aixt()) a.addu().yzq();
        GraphicsState value = null;
        bool flag2 = false;
        // Anti-aliased text is forced only when the setting asks for it and the current hint
        // differs. The prior state is saved so it can be restored. flag2 records that a switch
        // happened, so restore runs only in that case.
        if (a.adcp().auww().bcgw() && a.rnj().lqi() != TextRenderingHint.AntiAlias) {
            value = a.rnj().lpx();
            flag2 = true;
            a.rnj().lpn(TextRenderingHint.AntiAlias, false);
        }
        // Category-axis labels mirror the tick-mark choices above. Pie-style series instead get
        // DrawPieLabels over the whole group. ShouldShowDataLabels chooses between the two
        // category-label variants.
        if (item.kpp()) AxisGridPainter.DrawPieLabels(canvas, xSerie, a.adcl(), rectangle2);
        else if (a.adcl().aaxp() && item.kpb() != ChartType2.Radar && item.kpb() != ChartType2.RadarFilled) {
            if (xStr) AxisGridPainter.DrawCategoryLabels(canvas, a.adcl(), a.addo().aaxo(), ax, rectangle2, v1);
            else if ((item.kpb() == ChartType2.Scatter || item.kpb() == ChartType2.Bubble)
                && (a.adcl().aayr() == StringPool.Lookup(-187962991) || (a.adcl().aayr() == string.Empty && !a.adcl().aavg)))
                AxisGridPainter.DrawValueLabels2(canvas, a.adcl(), a.addo().aaxo(), ay2, rectangle2, FirstContentItem(xSerie));
            else if (ShouldShowDataLabels(item)) AxisGridPainter.DrawCategoryLabels(canvas, a.adcl(), a.addo().aaxo(), ay2, rectangle2, v1, xStr);
            else AxisGridPainter.DrawCategoryLabels2(canvas, a.adcl(), a.addo().aaxo(), ay2, rectangle2, v1, xStr);
        }
        if (ser2.kpp()) AxisGridPainter.DrawPieLabels(canvas, ySerie, a.adcn(), rectangle2);
        else if (a.adcn().aaxp() && ser2.kpb() != ChartType2.Radar && ser2.kpb() != ChartType2.RadarFilled) {
            if (yStr) AxisGridPainter.DrawCategoryLabels(canvas, a.adcn(), a.addq().aaxo(), ay, rectangle2, v2);
            else if (ser2.kpb() == ChartType2.Scatter || ser2.kpb() == ChartType2.Bubble) AxisGridPainter.DrawValueLabels2(canvas, a.adcn(), a.addq().aaxo(), ay3, rectangle2, FirstContentItem(ySerie));
            else AxisGridPainter.DrawCategoryLabels2(canvas, a.adcn(), a.addq().aaxo(), ay3, rectangle2, v2, yStr);
        }
        // v4 carries the primary value-axis label width to the secondary axis. It is set only when
        // primary value labels were drawn through the general branch.
        int v4 = 0;
        if (a.addo().aaxp() && item.kpb() != ChartType2.Funnel) {
            if (xStr) AxisGridPainter.DrawValueLabels(canvas, a.addo(), a.adcl().aaxo(), reverseY, rectangle2, item);
            else if (item.kpb() == ChartType2.Radar || item.kpb() == ChartType2.RadarFilled) AxisGridPainter.DrawRadialAxis(canvas, xSerie, a.addo(), rectangle2);
            else {
                AxisGridPainter.DrawValueLabels(canvas, a.addo(), a.adcl().aaxo(), ay4, rectangle2, item, v4);
                // bxrp is read after DrawValueLabels, so it holds the width just laid out.
                v4 = a.addo().bxrp.Width;
            }
        }
        if (a.addq().aaxp() && item.kpb() != ChartType2.Funnel) {
            // When both value axes place labels on the Right, the secondary labels receive v4
            // rather than 0. Example: a primary label block 40 wide passes 40.
            if (yStr) AxisGridPainter.DrawValueLabels(canvas, a.addq(), a.adcn().aaxo(), reverseY2, rectangle2, ser2);
            else if (ser2.kpb() == ChartType2.Radar || ser2.kpb() == ChartType2.RadarFilled) AxisGridPainter.DrawRadialAxis(canvas, ySerie, a.addq(), rectangle2);
            else if (a.addq().aawv() == LabelPlacement.Right && a.addo().aawv() == LabelPlacement.Right) AxisGridPainter.DrawValueLabels(canvas, a.addq(), a.adcn().aaxo(), ay5, rectangle2, ser2, v4);
            else AxisGridPainter.DrawValueLabels(canvas, a.addq(), a.adcn().aaxo(), ay5, rectangle2, ser2, 0);
        }
        if (a.adcp().auww().bcgw() && flag2) a.rnj().lpn(value);
        value = null;
        flag2 = false;
        // A second save-and-switch cycle around data labels, which also requires addl()'s setting
        // to allow it.
        if (a.adcp().auww().bcgw() && a.addl().auww().bcgw() && a.rnj().lqi() != TextRenderingHint.AntiAlias) {
            value = a.rnj().lpx();
            flag2 = true;
            a.rnj().lpn(TextRenderingHint.AntiAlias, false);
        }
        for (int j = 0; j < list.Count; j++) {
            Series ser8 = (Series)list[j];
            ChartSeriesRenderer.RenderDataLabels(canvas, ser8);
        }
        if (a.adcp().auww().bcgw() && a.addl().auww().bcgw() && flag2) a.rnj().lpn(value);
        if (a.adcl().bxsa().aixt()) a.adcl().bxsa().yzq();
        if (a.addo().bxsa().aixt()) a.addo().bxsa().yzq();
        // yzq() runs on the secondary axes' bxsa only when a secondary group exists.
        if (a.adcn().bxsa().aixt() && ySerie.Count > 0) a.adcn().bxsa().yzq();
        if (a.addq().bxsa().aixt() && ySerie.Count > 0) a.addq().bxsa().yzq();
        // Positions the table under the plot before drawing it. Both branches align X and Width
        // with the plot rectangle. The else branch also moves Y to the plot's bottom edge.
        if (a.addc()) {
            if (CanAutoLabel(a.adcl()) || IsFunnelLikeType(a.addw())) {
                a.adcr().ztw.X = a.addl().bebl.X;
                a.adcr().ztw.Width = a.addl().bebl.Width;
            } else {
                a.adcr().ztw.X = a.addl().bebl.X;
                a.adcr().ztw.Y = a.addl().bebl.Bottom;
                a.adcr().ztw.Width = a.addl().bebl.Width;
            }
            GridRenderer2.DrawGrid(canvas, a.adcr(), a.adcr().ztw.X, a.adcr().ztw.Y, a.adcr().ztw.Width, xStr, yStr);
        }
        // A third save-and-switch cycle, used only when a legend is drawn.
        bool apxj = a.addh().apxj;
        if (a.addd()) {
            value = null;
            flag2 = false;
            if (a.adcp().auww().bcgw() && a.addh().apxo().auww().bcgw() && a.rnj().lqi() != TextRenderingHint.AntiAlias) {
                value = a.rnj().lpx();
                flag2 = true;
                a.rnj().lpn(TextRenderingHint.AntiAlias, false);
            }
            // Single-group pie, doughnut or apxj charts choose one series to drive the legend.
            // Otherwise the legend is drawn from the axis data.
            if (ySerie.Count == 0 && (item.kpb() == ChartType2.Pie || item.kpb() == ChartType2.Doughnut || apxj)) {
                Series serie3 = item;
                // For doughnuts, scans series from index 1 and switches to any series whose knm()
                // count exceeds the current choice's knl() count. Example: counts 4, 6 and 5 pick
                // the series with 6.
                if (item.knr() == ChartType2.Doughnut || item.knr() == ChartType2.DoughnutExploded) {
                    for (int j = 1; j < a.addj().Count; j++) {
                        if (a.addj()[j].knm() != null && serie3.knl() != null && a.addj()[j].knm().Count > serie3.knl().Count) serie3 = a.addj().aeyn(j);
                    }
                }
                // For a Pie the choice is replaced by the first primary series in aeyw() order,
                // whatever the doughnut scan chose.
                if (item.kpb() == ChartType2.Pie) serie3 = (Series)xSerie.aeyw()[0];
                // ShouldReroute decides between the axis-style legend overload and the per-series
                // overload for the chosen series.
                if (ShouldReroute(item, serie3, xSerie, a)) ChartLayout2.DrawLegend(canvas, a.addh(), xStr, item, true);
                else ChartLayout2.DrawLegend(canvas, a.addh(), serie3);
            } else ChartLayout2.DrawLegend(canvas, a.addh(), xStr, item, false);
            if (a.adcp().auww().bcgw() && a.addh().apxo().auww().bcgw() && flag2) a.rnj().lpn(value);
        }
    }
}
