/*
 * Lays out and draws pie-family charts: plain and exploded pies, multi-ring doughnuts, pie-of-pie
 * and bar-of-pie, together with their data labels and leader lines. DrawSeries picks the drawer by
 * chart type. For plain pies it first runs RoundPercentages and then LayoutAndDrawSeries, which
 * places each label with PlaceLabels, may shrink the plot rectangle, and separates overlapping
 * labels with FindOverlaps, MoveOverlappingLabels and SpreadGroups. Each drawer fills the slices,
 * strokes their outlines in a second pass and then draws the labels through MeasureSliceLabel and
 * DrawSliceLabel, writing slice geometry back into every point it draws. Label state passes
 * between steps through each point's LabelBox: ajce is the current label box, ajcf the first
 * placed box, ajcp the anchor on the slice, and ajcq and ajcr the leader elbow and end.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Every member is static, so the struct carries no state of its own; all working state lives in
/// the points, their LabelBox objects and the canvas passed in.
/// </summary>
internal struct PieLabelLayout
{
    /// <summary>
    /// Length of the short horizontal leader stub as a fraction of the pie radius; a radius of 100
    /// gives a 5-pixel stub in DrawPie, SetLeaderPoints, MoveOverlappingLabels and
    /// ResetLeaderPoints.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static float LeaderLengthRatio = 0.05f;

    /// <summary>
    /// Gap that FindOverlaps passes to Overlaps when the label's akvs().aedk() is true; both
    /// rectangles are inflated by half of it, so 0.6 makes boxes closer than about 0.6 pixels count
    /// as overlapping.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static float LabelGap = 0.6f;

    /// <summary>
    /// Entry point for one series. Doughnut types get the whole list returned by azfo for this axis
    /// group and chart type, because they draw one ring per series in it; every other type works on
    /// the single series passed in.
    /// </summary>
    internal static void DrawSeries(Canvas canvas, Rectangle bounds, ChartSeries3 series)
    {
        ChartContext chart = series.bwyd();
        IList seriesList = chart.axnq().azfo(series.bwyy(), series.knr());
        // Any non-zero result from azfl for this series ends the call before anything is drawn.
        if (chart.axnq().azfl(series, series.bwyy(), series.knr()) != 0)
            return;

        switch (series.knr())
        {
            // Both doughnut variants take the plot rectangle unchanged; only the two pie cases
            // below resize it.
            case ChartType2.Doughnut:
                DrawDoughnut(canvas, chart, bounds, seriesList);
                break;
            case ChartType2.DoughnutExploded:
                DrawExplodedDoughnut(canvas, chart, bounds, seriesList);
                break;
            case ChartType2.Pie:
                // Rounding corrections must be stored in the labels before LayoutAndDrawSeries and
                // DrawPie, because DrawSliceLabel adds them to each share when it formats the
                // percent text.
                RoundPercentages(series.bwyn());
                // bounds is passed by reference and may come back smaller when outside labels
                // would overflow it; the plot-area rectangle and the pie below both use the
                // reduced value.
                LayoutAndDrawSeries(canvas, chart, ref bounds, series);
                // The shrunk rectangle is copied into axnr().akvj and rendered by aasc before the
                // slices, so the slices are painted on top of it.
                chart.axnr().akvj = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                ChartRenderer.aasc(canvas, chart.axnr());
                DrawPie(canvas, chart, bounds, series);
                break;
            // Same sequence as the plain pie, but the exploded drawer offsets every slice by its
            // own explosion without the fitting loop in ApplyExplosion.
            case ChartType2.PieExploded:
                RoundPercentages(series.bwyn());
                LayoutAndDrawSeries(canvas, chart, ref bounds, series);
                chart.axnr().akvj = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                ChartRenderer.aasc(canvas, chart.axnr());
                DrawExplodedPie(canvas, chart, bounds, series);
                break;
            // Pie-of-pie and bar-of-pie do their own label placement, so they skip
            // RoundPercentages and LayoutAndDrawSeries.
            case ChartType2.PieOfPie:
                DrawPieOfPie(canvas, chart, bounds, series);
                break;
            case ChartType2.BarOfPie:
                DrawBarOfPie(canvas, chart, bounds, series);
                break;
        }
    }

    /// <summary>
    /// Shrinks bounds in place only when it has positive size, bwzm() is true and axnr().bebw() is
    /// true; otherwise bounds is left as given.
    /// </summary>
    internal static void InsetPlotArea(ChartContext chart, ref Rectangle bounds, ChartSeries3 series)
    {
        if (bounds.Width <= 0 || bounds.Height <= 0 || !series.bwzm())
            return;

        if (chart.axnr().bebw())
        {
            // A fixed 9-pixel border is removed first; the size-dependent inset below is computed
            // from the smaller side of what remains.
            int margin = 9;

            bounds.X += margin;
            bounds.Y += margin;
            bounds.Width -= 2 * margin;
            bounds.Height -= 2 * margin;

            // The inset grows with the smaller side and is negative below 80 pixels, which widens
            // the rectangle again. Side 60 gives -floor(20/100*6) = -1, side 150 gives
            // ceiling(70/100*7) = 5, side 300 gives floor(220/100*7) = 15.
            int inset = 0;
            int side = bounds.Width;
            if (bounds.Width > bounds.Height) side = bounds.Height;

            if (side < 80)
            {
                inset = -ExportHelper.FloorToInt((double)((80 - side) / 100f * 6f));
            }
            else if (side < 200)
            {
                inset = ExportHelper.CeilingToInt((double)((side - 80) / 100f * 7f));
            }
            else
            {
                inset = ExportHelper.FloorToInt((double)((side - 80) / 100f * 7f));
            }

            bounds.X += inset;
            bounds.Y += inset;
            bounds.Width -= 2 * inset;
            bounds.Height -= 2 * inset;

            // X and Y are not moved back when the size is clamped up to 10, so a clamped rectangle
            // grows to the right and down from its inset corner.
            int minSize = 10;
            if (bounds.Width < minSize) bounds.Width = minSize;
            if (bounds.Height < minSize) bounds.Height = minSize;
        }
    }

    /// <summary>
    /// Draws a plain pie in three passes over the points: fills, then outlines and the center dot,
    /// then labels and leader lines. Every pass walks the same angles, so the passes must keep the
    /// same start value and the same order of points.
    /// </summary>
    private static void DrawPie(Canvas canvas, ChartContext chart, Rectangle bounds, ChartSeries3 series)
    {
        int seriesIndex = series.bwzc();

        ItemCollection7 points = series.bwyn();
        // Slices are sized from absolute values, so a negative value gets the same wedge as its
        // magnitude; a total of zero gives every slice a sweep of zero through SliceAngle.
        double total = 0.0;
        for (int i = 0; i < points.Count; i++)
        {
            total += Math.Abs(points[i].bnrv());
        }

        // start is the GDI+ angle, measured clockwise from the positive x axis, so subtracting 90
        // puts koa() zero at twelve o'clock; labelAngle is the same direction measured
        // counter-clockwise with y up, which PointOnCircle expects.
        double start = series.koa() - 90f;
        double sweep = 0.0;
        double labelAngle = 90 - series.koa();

        // Union of all slice paths; its bounds give the reference center that DrawLeaderLine uses
        // to nudge its test point.
        GraphicsPath outline = new GraphicsPath();

        // Slice paths are kept until the label pass because DrawLeaderLine tests leader lines
        // against them; they are disposed at the end of this method.
        ArrayList paths = new ArrayList();

        // The radius leaves room for an explosion of kpu() percent: a 200-pixel-wide rectangle
        // with kpu() of 25 gives 100 / 1.25 = 80.
        double radius = bounds.Width / 2.0 / (1f + series.kpu() / 100f);
        double cx = bounds.X + bounds.Width / 2.0;
        double cy = bounds.Y + bounds.Height / 2.0;

        // Square of side 2 * radius centered in bounds; AddPie and AddArc take it as the ellipse,
        // so the pie stays circular even when bounds is not square.
        RectangleF pieRect = new RectangleF(
            (float)(cx - radius),
            (float)(cy - radius),
            (float)(2 * radius),
            (float)(2 * radius));

        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);
            // A zero sweep is replaced by 0.01 degrees for the path and the brush bounds, so a
            // zero-valued point still gets a small wedge; the stored end angle and the next start
            // use the true zero.
            sweep = SliceAngle(points[i].bnrv(), total);

            GraphicsPath slice = new GraphicsPath();
            slice.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height,
                (float)start, (float)(sweep == 0 ? 0.01 : sweep));

            // The brush is sized to the slice as widened by a 1-pixel pen, so a gradient spans
            // just this slice rather than the whole pie.
            RectangleF sliceBounds = GetWidenedPieBounds(pieRect, (float)start, (float)(sweep == 0 ? 0.01 : sweep));
            using (Brush brush = BrushFactory.bvjk(point.bxpa(), sliceBounds))
            {
                GraphicsState state = canvas.lpx();

                PointF center = new PointF((float)cx, (float)cy);
                // An exploded slice is drawn at its original path under the translation that
                // ApplyExplosion applies, and the returned point is the moved center recorded on
                // the point below.
                if (point.bnsd() > 0)
                {
                    center = ApplyExplosion(point, pieRect, start, (float)(sweep == 0 ? 0.01 : sweep), labelAngle);
                    canvas.lpn(brush, slice);

                    outline.AddPath(slice, false);

                    paths.Add(slice);

                    canvas.lpn(state);
                }
                else
                {
                    canvas.lpn(brush, slice);
                    outline.AddPath(slice, false);
                    paths.Add(slice);
                }

                // The rectangle overload stores the slice center and radius, the float overload
                // the GDI+ start angle, and bxpg the end angle; the sweep is the true value, so a
                // zero slice stores equal angles.
                point.bxox(new RectangleF(center.X, center.Y, (float)radius, (float)radius));
                point.bxox((float)start);
                point.bxpg((float)(start + sweep));
            }

            // start advances clockwise in GDI+ terms while labelAngle falls by the same sweep in
            // the counter-clockwise convention, keeping both describing the same slice edge.
            start += sweep;
            labelAngle -= sweep;
        }

        // Outline pass: angles are reset to the same starting values as the fill pass so each
        // outline lands on its fill.
        start = series.koa() - 90f;

        sweep = 0.0;

        PointF arcStart = PointF.Empty;
        PointF arcEnd = PointF.Empty;

        PointF pieCenter = new PointF((float)cx, (float)cy);

        labelAngle = 90 - series.koa();

        // Guards the center dot so it is drawn at most once per pie.
        bool centerDrawn = false;

        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);

            GraphicsState state = null;
            using (OutlinePen pen = ShapeDrawing2.aibm(point.bxpb()))
            {
                sweep = SliceAngle(points[i].bnrv(), total);
                // Only the first slice computes its starting edge point; each later slice reuses
                // the previous end point, so neighbouring outlines meet at the same float
                // coordinates.
                if (i == 0)
                {
                    arcStart = PointOnCircle(cx, cy, labelAngle, radius);
                }
                arcEnd = PointOnCircle(cx, cy, labelAngle - sweep, radius);

                // The same translation as in the fill pass is applied again, so the outline
                // follows the exploded fill; the saved state is restored after the center dot
                // check.
                if (point.bnsd() > 0)
                {
                    state = canvas.lpx();
                    ApplyExplosion(point, pieRect, start, (float)(sweep == 0 ? 0.01 : sweep), labelAngle);
                }
                // A zero-width slice has no area, so only its radius line is stroked, from the
                // center to the end point.
                if (sweep == 0 && point.bxpb().aedk())
                {
                    canvas.lpo(pen, pieCenter.X, pieCenter.Y, arcEnd.X, arcEnd.Y);
                }
                else if (point.bxpb().aedk())
                {
                    GraphicsPath path = new GraphicsPath();
                    // A slice of exactly 360 degrees is stroked as a bare arc, because the two
                    // radial lines would draw a seam from the center to the rim.
                    if (sweep == 360)
                    {
                        path.AddArc(pieRect, (float)start, (float)sweep);
                    }
                    else
                    {
                        path.AddLine(pieCenter, arcStart);
                        path.AddArc(pieRect, (float)start, (float)sweep);
                        path.AddLine(arcEnd, pieCenter);
                    }

                    canvas.lpn(pen, path);
                    path.Dispose();
                }
            }

            // The dot is 1 pixel wide at the true pie center and uses the aedi() color of the
            // first unexploded point whose outline style has aedl() set.
            if (!centerDrawn && point.bxpb().aedl() && point.bnsd() <= 0)
            {
                using (Brush dot = new SolidBrush(point.bxpb().aedi()))
                    canvas.lpn(dot, pieCenter.X - 0.5f, pieCenter.Y - 0.5f, 1f, 1f, 0f, 360f);

                centerDrawn = true;
            }

            if (point.bnsd() > 0)
            {
                canvas.lpn(state);
            }

            start += sweep;
            labelAngle -= sweep;
            // The end point becomes the next slice's starting edge point.
            arcStart = arcEnd;
        }

        // Label pass: start now holds the counter-clockwise angle and falls by each sweep, so
        // start - sweep / 2 is the slice's middle. With koa() of 0 and a first sweep of 90 that
        // middle is 45 degrees, up and to the right.
        start = 90f - series.koa();
        sweep = 0.0;

        ExportHelper.ClearPoints(new PointF[points.Count]);

        float leaderLength = (float)(radius * LeaderLengthRatio);
        // Computed once from the union of all slices and passed to every leader line.
        RectangleF outlineBounds = ImageTextHelper.GetPathBounds(outline);

        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);
            LabelBox label = point.bxpd();
            sweep = SliceAngle(points[i].bnrv(), total);

            if (label.ajdb())
            {
                // share is the point's fraction of the absolute total; a total of zero gives 0
                // instead of a division.
                double share = total == 0 ? 0.0 : Math.Abs(points[i].bnrv()) / total;
                // The modulo keeps the radian angle within one turn before the sine and cosine.
                double mid = (start - sweep / 2) * Math.PI / 180.0 % (2 * Math.PI);
                double explode = point.bnsd() / 100f;
                double dx = (1 + explode) * radius * Math.Cos(mid);
                double dy = (1 + explode) * radius * Math.Sin(mid);
                // The anchor sits on the outer rim pushed out by the explosion percentage; y is
                // subtracted because screen y grows downward. With radius 80, explosion 25 and a
                // middle of 0 it lies 100 pixels right of center.
                label.ajcp = new PointF((float)(cx + dx), (float)(cy - dy));

                // ajce is the rectangle left by PlaceLabels and the overlap passes in
                // LayoutAndDrawSeries.
                RectangleF labelRect = label.ajce;
                DrawSliceLabel(canvas, chart, seriesIndex, i, share, labelRect, 0);

                // A leader line needs koh() and both the elbow and end points; those are set by
                // SetLeaderPoints, MoveOverlappingLabels or ResetLeaderPoints, and cleared for
                // labels reverted in SpreadGroups.
                if (series.koh() && !label.ajcq.IsEmpty && !label.ajcr.IsEmpty)
                {
                    DrawLeaderLine(canvas, outlineBounds, paths, series.bwys(), labelRect, label.ajcp, leaderLength);
                }
            }

            start -= sweep;
        }

        // Disposal comes last because DrawLeaderLine reads the slice paths.
        outline.Dispose();
        foreach (GraphicsPath slicePath in paths)
            slicePath.Dispose();
    }

    /// <summary>
    /// Draws a two-segment leader: from the middle of the label side facing the anchor, straight
    /// out by len, then to the anchor. GetRegion picks the side; each candidate is drawn only when
    /// ChartGeometry.IsLinePathVisibleAlt accepts it and the stub does not pass the anchor, and the
    /// pen comes from the first entry that call leaves in selList.
    /// </summary>
    private static void DrawLeaderLine(Canvas canvas, RectangleF rect, ArrayList paths, BrushStyle2 lineColor, RectangleF labelRect, PointF anchor, float len)
    {
        // Nothing is drawn unless the line style has aedl() set.
        if (!lineColor.aedl())
            return;

        // src is the anchor moved 1 pixel away from the center of rect on each axis, and it is
        // only used in the visibility test; the drawn line still ends at the anchor itself.
        PointF pCenter = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        PointF src = ExportHelper.ClonePoint(anchor);
        if (anchor.X < pCenter.X)
            src.X = src.X - 1;
        else
            src.X = src.X + 1;

        if (anchor.Y < pCenter.Y)
            src.Y = src.Y - 1;
        else
            src.Y = src.Y + 1;

        // Midpoints of the label's left, top, right and bottom sides, the possible start points of
        // a leader.
        PointF L = new PointF(labelRect.Left, labelRect.Top + labelRect.Height / 2);
        PointF T = new PointF(labelRect.Left + labelRect.Width / 2, labelRect.Top);
        PointF R = new PointF(labelRect.Right, labelRect.Top + labelRect.Height / 2);
        PointF B = new PointF(labelRect.Left + labelRect.Width / 2, labelRect.Bottom);

        // Region 0 means the anchor lies inside or on the label box; the default branch draws
        // nothing for it.
        int i = GetRegion(anchor, labelRect);

        ArrayList selList = new ArrayList();

        ArrayList srcList = new ArrayList();

        PointF it = PointF.Empty;
        switch (i)
        {
            default: break;
            // Anchor directly to the right: stub from the right side. The it.X <= anchor.X test
            // rejects a stub longer than the gap; with the right side at 100, len 5 and the anchor
            // at x 103 the elbow would sit at 105 and nothing is drawn.
            case 1:
                it = new PointF(R.X + len, R.Y);

                srcList.Clear();
                srcList.Add(R);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X <= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(R, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                break;
            // Anchor right and below: a stub from the right side is tried first, and if it fails a
            // downward stub from the bottom side.
            case 2:
                it = new PointF(R.X + len, R.Y);

                srcList.Clear();
                srcList.Add(R);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X <= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(R, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                else
                {
                    // Fallback for the diagonal case; the elbow goes below the bottom midpoint and
                    // must not pass the anchor vertically.
                    it = new PointF(B.X, B.Y + len);

                    srcList.Clear();
                    srcList.Add(B);
                    srcList.Add(it);
                    srcList.Add(src);

                    if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y <= anchor.Y)
                    {
                        GraphicsPath path = new GraphicsPath();
                        path.AddLine(B, it);
                        path.AddLine(it, anchor);

                        canvas.lpn((OutlinePen)selList[0], path);

                        path.Dispose();
                    }
                }
                break;
            // Anchor directly below: downward stub from the bottom side only.
            case 3:
                it = new PointF(B.X, B.Y + len);

                srcList.Clear();
                srcList.Add(B);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y <= anchor.Y)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(B, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                break;
            // Anchor left and below: stub leftward from the left side, else downward from the
            // bottom side.
            case 4:
                it = new PointF(L.X - len, L.Y);

                srcList.Clear();
                srcList.Add(L);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X >= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(L, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                else
                {
                    it = new PointF(B.X, B.Y + len);

                    srcList.Clear();
                    srcList.Add(B);
                    srcList.Add(it);
                    srcList.Add(src);

                    if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y <= anchor.Y)
                    {
                        GraphicsPath path = new GraphicsPath();
                        path.AddLine(B, it);
                        path.AddLine(it, anchor);

                        canvas.lpn((OutlinePen)selList[0], path);

                        path.Dispose();
                    }
                }
                break;
            // Anchor directly to the left: leftward stub only; it.X >= anchor.X keeps the elbow
            // from passing the anchor.
            case 5:
                it = new PointF(L.X - len, L.Y);

                srcList.Clear();
                srcList.Add(L);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X >= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(L, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                break;
            // Anchor left and above: leftward stub first, else an upward stub from the top side.
            case 6:
                it = new PointF(L.X - len, L.Y);

                srcList.Clear();
                srcList.Add(L);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X >= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(L, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                else
                {
                    it = new PointF(T.X, T.Y - len);

                    srcList.Clear();
                    srcList.Add(T);
                    srcList.Add(it);
                    srcList.Add(src);

                    if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y >= anchor.Y)
                    {
                        GraphicsPath path = new GraphicsPath();
                        path.AddLine(T, it);
                        path.AddLine(it, anchor);

                        canvas.lpn((OutlinePen)selList[0], path);

                        path.Dispose();
                    }
                }
                break;
            // Anchor directly above: upward stub from the top side only.
            case 7:
                it = new PointF(T.X, T.Y - len);

                srcList.Clear();
                srcList.Add(T);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y >= anchor.Y)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(T, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                break;
            // Anchor right and above: rightward stub first, else an upward stub from the top side.
            case 8:
                it = new PointF(R.X + len, R.Y);

                srcList.Clear();
                srcList.Add(R);
                srcList.Add(it);
                srcList.Add(src);

                if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.X <= anchor.X)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(R, it);
                    path.AddLine(it, anchor);

                    canvas.lpn((OutlinePen)selList[0], path);

                    path.Dispose();
                }
                else
                {
                    it = new PointF(T.X, T.Y - len);

                    srcList.Clear();
                    srcList.Add(T);
                    srcList.Add(it);
                    srcList.Add(src);

                    if (ChartGeometry.IsLinePathVisibleAlt(canvas, srcList, lineColor, paths, selList) && it.Y >= anchor.Y)
                    {
                        GraphicsPath path = new GraphicsPath();
                        path.AddLine(T, it);
                        path.AddLine(it, anchor);

                        canvas.lpn((OutlinePen)selList[0], path);

                        path.Dispose();
                    }
                }
                break;
        }

        // The pen taken from selList is disposed here once, after whichever branch used it.
        if (selList.Count > 0 && selList[0] != null)
        {
            ((OutlinePen)selList[0]).Dispose();
        }

        selList = null;
    }

    /// <summary>
    /// Classifies a point against a rectangle in screen coordinates, y growing downward: 1 right, 2
    /// right-below, 3 below, 4 left-below, 5 left, 6 left-above, 7 above, 8 right-above, 0 inside.
    /// Comparisons are strict, so a point on an edge counts as inside that band.
    /// </summary>
    private static int GetRegion(PointF point, RectangleF rect)
    {
        int r = 0;

        // A point past the right edge is split into three codes by whether it lies below, above or
        // level with the box.
        if (rect.Right < point.X)
        {
            if (rect.Bottom < point.Y) r = 2;
            else if (rect.Top > point.Y) r = 8;
            else r = 1;
        }
        else if (rect.Left > point.X)
        {
            if (rect.Bottom < point.Y) r = 4;
            else if (rect.Top > point.Y) r = 6;
            else r = 5;
        }
        else if (rect.Bottom < point.Y)
        {
            // Within the horizontal span of the box and below its bottom edge.
            r = 3;
        }
        else if (rect.Top > point.Y)
        {
            r = 7;
        }
        else
        {
            // Inside the box or on its border; DrawLeaderLine draws nothing for this code.
            r = 0;
        }
        return r;
    }

    /// <summary>
    /// Point at angle degrees, counter-clockwise from the positive x axis, at distance r from (x,
    /// y). The center (0, 0), angle 90 and r 10 give (0, -10), straight above because screen y
    /// grows downward.
    /// </summary>
    private static PointF PointOnCircle(double x, double y, double angle, double r)
    {
        double angle2 = (angle * Math.PI / 180) % (2 * Math.PI);
        double dx = r * Math.Cos(angle2);
        double dy = r * Math.Sin(angle2);
        dx = x + dx;
        dy = y - dy;

        return new PointF((float)dx, (float)dy);
    }

    /// <summary>
    /// Converts the integer rectangle and defers to the float overload.
    /// </summary>
    private static bool IsInside(RectangleF r1, Rectangle r2)
    {
        RectangleF rA = new RectangleF(r2.X, r2.Y, r2.Width, r2.Height);
        RectangleF r1too = r1;

        return IsInside(r1too, rA);
    }

    /// <summary>
    /// Containment test that counts touching edges as inside.
    /// </summary>
    private static bool IsInside(RectangleF r1, RectangleF r2)
    {
        if (r1.Left >= r2.Left && r1.Right <= r2.Right && r1.Top >= r2.Top && r1.Bottom <= r2.Bottom)
            return true;

        return false;
    }

    /// <summary>
    /// Moves an exploded slice outward along its middle and keeps it on the chart. The offset
    /// starts at bnsd() percent of the radius and drops by one percentage point until the widened
    /// slice fits the rectangle from the origin of size cdjb by cdjc, or the percentage reaches
    /// zero. The translation is then applied to the canvas taken from the point's chart, so callers
    /// save state first and restore it after drawing.
    /// </summary>
    private static PointF ApplyExplosion(DataPoint2 point, RectangleF rF, double start, double sweep, double end)
    {
        ChartContext chart = point.bxoz();
        Canvas g = chart.rnj();
        Rectangle destRect = new Rectangle(0, 0, chart.cdjb, chart.cdjc);

        // Percent stays a float, so a value such as 2.5 steps 1.5, 0.5 and -0.5 before the loop
        // stops.
        float percent = point.bnsd();

        double ox = rF.X + rF.Width / 2.0;
        double oy = rF.Y + rF.Height / 2.0;
        // rp is the unexploded radius, the slice rectangle's half-width; only the center moves,
        // not the size.
        double rp = rF.Width / 2.0;

        // end is the counter-clockwise angle of the slice's start edge, so end - sweep / 2 is its
        // middle. A radius of 100 and 20 percent give a 20-pixel shift.
        double rx = rp * percent / 100;
        PointF pf = PointOnCircle(ox, oy, end - sweep / 2.0, rx);

        RectangleF dataRectF = GetWidenedPieBounds(new RectangleF((float)(pf.X - rp), (float)(pf.Y - rp), rF.Width, rF.Height), start, sweep);

        // For a non-positive percent the loop steps up toward zero instead, stopping once the
        // percent reaches zero.
        if (percent > 0)
        {
            while (!IsInside(dataRectF, destRect))
            {
                if (percent <= 0)
                    break;

                percent -= 1;

                rx = rp * percent / 100;
                pf = PointOnCircle(ox, oy, end - sweep / 2.0, rx);

                dataRectF = GetWidenedPieBounds(new RectangleF((float)(pf.X - rp), (float)(pf.Y - rp), rF.Width, rF.Height), start, sweep);
            }
        }
        else
        {
            while (!IsInside(dataRectF, destRect))
            {
                if (percent >= 0)
                    break;

                percent += 1;

                rx = rp * percent / 100;
                pf = PointOnCircle(ox, oy, end - sweep / 2.0, rx);

                dataRectF = GetWidenedPieBounds(new RectangleF((float)(pf.X - rp), (float)(pf.Y - rp), rF.Width, rF.Height), start, sweep);
            }
        }

        // The translation is the move from the original center to the new one; callers draw the
        // unmoved slice path and the matrix carries it to the exploded place.
        Matrix mx = new Matrix();
        float tx = (float)(pf.X - ox), ty = (float)(pf.Y - oy);
        tx = ExportHelper.PassThroughFloat(tx);
        ty = ExportHelper.PassThroughFloat(ty);
        mx.Translate(tx, ty);
        g.lpn(mx);

        // Returns the moved center, which callers store as the slice center.
        return pf;
    }

    /// <summary>
    /// Draws a pie where every slice is moved outward by its own explosion percentage, with no
    /// fitting loop and no canvas translation: each slice's path is built directly around its moved
    /// center. Fill and outline happen in one pass; a second pass draws labels and leader lines.
    /// </summary>
    private static void DrawExplodedPie(Canvas g, ChartContext chart, Rectangle r, ChartSeries3 series)
    {
        chart.axnq();
        int seriesIndex = series.bwzc();

        ItemCollection7 points = series.bwyn();
        double total = 0;
        for (int i = 0; i < points.Count; i++)
        {
            total += Math.Abs(points[i].bnrv());
        }

        double ox = r.X + r.Width / 2.0;
        double oy = r.Y + r.Height / 2.0;

        double start = series.koa() - 90f;
        double sweep = 0;
        double labelAngle = 90f - series.koa();

        GraphicsPath outline = new GraphicsPath();

        ArrayList paths = new ArrayList();

        // Same radius as the plain pie: half the width shrunk by kpu() percent to leave room for
        // exploded slices.
        double rx = r.Width / 2.0 / (1f + series.kpu() / 100f);

        for (int i = 0; i < points.Count; i++)
        {
            points.GetItem(i).bxpd();
            sweep = SliceAngle(points[i].bnrv(), total);
            // The middle uses labelAngle, the counter-clockwise convention, so the offset is
            // applied with y subtracted. With rx 80, bnsd() 25 and a middle of 0 the slice moves
            // 20 pixels right.
            double mid = (labelAngle - sweep / 2.0) * Math.PI / 180.0 % (2 * Math.PI);

            DataPoint2 point = points.GetItem(i);
            double explode = point.bnsd() / 100f;
            double offset = rx * explode;
            double dx = offset * Math.Cos(mid);
            double dy = offset * Math.Sin(mid);
            double px = ox + dx;
            double py = oy - dy;

            RectangleF rF = new RectangleF((float)(px - rx), (float)(py - rx), (float)(2 * rx), (float)(2 * rx));
            // The zero-sweep substitute is applied after the middle is computed, so a zero slice
            // is still offset along its start edge.
            if (sweep == 0) sweep = 0.001;

            GraphicsPath path = new GraphicsPath();
            path.AddPie(rF.X, rF.Y, rF.Width, rF.Height, (float)start, (float)sweep);

            // Brush bounds come from the slice widened by a 1-pixel pen around the moved
            // rectangle.
            RectangleF rt = GetWidenedPieBounds(rF, (float)start, (float)sweep);
            Brush brush = BrushFactory.bvjk(point.bxpa(), rt);
            try
            {
                g.lpn(brush, path);
            }
            finally
            {
                if (brush != null)
                    brush.Dispose();
            }

            // Collected for the leader-line visibility tests in the label pass.
            outline.AddPath(path, false);
            paths.Add(path);

            OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());
            try
            {
                g.lpn(pen, path);
            }
            finally
            {
                if (pen != null)
                    pen.Dispose();
            }

            // Stores the moved center with the radius and the GDI+ start and end angles, as
            // DrawPie does.
            point.bxox(new RectangleF((float)px, (float)py, (float)rx, (float)rx));
            point.bxox((float)start);
            point.bxpg((float)(start + sweep));

            start += sweep;
            labelAngle -= sweep;
        }
        // Label pass restarts the counter-clockwise angle; labels are drawn at the rectangles left
        // by the layout step.
        labelAngle = 90f - series.koa();

        // The bounds of all moved slices supply the reference center for leader lines.
        RectangleF rectX = ImageTextHelper.GetPathBounds(outline);

        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);
            LabelBox cm = point.bxpd();

            double share = total == 0 ? 0 : Math.Abs(point.bnrv()) / total;

            sweep = SliceAngle(points[i].bnrv(), total);

            // The middle angle in radians is saved in ajcs; the degree value is reduced modulo 360
            // before conversion.
            double rw0 = ((labelAngle - sweep / 2.0) % 360) * Math.PI / 180.0;
            cm.ajcs = rw0;
            double b2 = point.bnsd() / 100f;

            // The anchor lies on the moved slice's rim: (1 + explosion) times the radius from the
            // pie center along the middle.
            double x02 = (1 + b2) * rx * Math.Cos(rw0);
            double y02 = (1 + b2) * rx * Math.Sin(rw0);
            x02 = ox + x02;
            y02 = oy - y02;

            RectangleF rect = cm.ajce;

            DrawSliceLabel(g, chart, seriesIndex, i, share, rect, 0);

            // The anchor is updated after DrawSliceLabel and before DrawLeaderLine, which needs
            // it.
            cm.ajcp = new PointF((float)x02, (float)y02);

            float len = (float)(rx * LeaderLengthRatio);
            if (series.koh())
            {
                // Leaders here depend only on the position being Moved or BestFit, not on stored
                // leader points as in DrawPie.
                if (cm.ajdi() == LabelPosition.Moved || cm.ajdi() == LabelPosition.BestFit)
                {
                    DrawLeaderLine(g, rectX, paths, series.bwys(), rect, cm.ajcp, len);
                }
            }

            labelAngle -= sweep;
        }
    }

    /// <summary>
    /// Draws a main pie whose first slice stands for a group of collapsed points, and a second pie
    /// to its right made of those points. Points are split by kpv(), the combined slice is inserted
    /// at index 0 of the main lists, and then come main fills, main outlines, second fills, second
    /// outlines, optional connector lines and finally labels for both pies.
    /// </summary>
    private static void DrawPieOfPie(Canvas g, ChartContext chart, Rectangle r, ChartSeries3 series)
    {
        // axoc() and axod() give the two pie radii; the main pie touches the left edge of r and
        // the second touches the right edge, both centered vertically.
        int mainRadius = chart.axoc();
        int secondRadius = chart.axod();

        chart.axoe();

        DataPoint2 otherPoint = series.bwyb();

        int x = r.X + mainRadius;
        int y = r.Y + r.Height / 2;

        int x2 = r.X + r.Width - secondRadius;
        int y2 = r.Y + r.Height / 2;

        chart.axnq();

        int seriesIndex = series.bwzc();
        ItemCollection7 col = series.bwyn();
        int k = col.Count;

        // valuesBig and fbs hold the main pie values and points, valuesSmall and fbs2 the second
        // pie; both value lists hold absolute values.
        ArrayList valuesBig = new ArrayList();
        ArrayList valuesSmall = new ArrayList();

        ArrayList fbs = new ArrayList();
        ArrayList fbs2 = new ArrayList();

        // sz and sz2 total each group, and s2 totals every original point; s2 is the base for
        // label shares.
        double sz = 0;
        double sz2 = 0;
        double s2 = 0;
        for (int i = 0; i < k; i++)
        {
            s2 += Math.Abs(col[i].bnrv());
        }

        // Custom: every index listed in kpx() goes to the second pie and is flagged through bxov.
        // With kpx() of {1, 3} and five points, points 1 and 3 go to the second pie and 0, 2 and 4
        // stay.
        if (series.kpv() == CollapseMode.Custom)
        {
            for (int i = 0; i < k; i++)
            {
                int k2 = 0;
                for (; series.kpx() != null && k2 < series.kpx().Length; k2++)
                {
                    if (i == series.kpx()[k2])
                    {
                        col.GetItem(i).bxov = true;
                        fbs2.Add(col[i]);
                        valuesSmall.Add(Math.Abs(col[i].bnrv()));
                        sz2 += Math.Abs(col[i].bnrv());
                        break;
                    }
                }
                // The inner loop leaves k2 equal to the array length only when no index matched,
                // so that test sends unmatched points to the main pie; a null or empty kpx() sends
                // every point there.
                if (series.kpx() == null || series.kpx().Length == 0 || k2 == series.kpx().Length)
                {
                    fbs.Add(col[i]);
                    valuesBig.Add(Math.Abs(col[i].bnrv()));
                    sz += Math.Abs(col[i].bnrv());
                }
            }
        }
        else if (series.kpv() == CollapseMode.PercentValue)
        {
            // PercentValue: a point whose signed value is below kpw() percent of the absolute
            // total is collapsed. With values 50, 30, 15 and 5 and kpw() of 10, only the 5 goes to
            // the second pie.
            for (int i = 0; i < k; i++)
            {
                if (((col[i].bnrv() / s2) * 100) >= series.kpw())
                {
                    fbs.Add(col[i]);
                    valuesBig.Add(Math.Abs(col[i].bnrv()));
                    sz += Math.Abs(col[i].bnrv());
                }
                else
                {
                    col.GetItem(i).bxov = true;
                    fbs2.Add(col[i]);
                    valuesSmall.Add(Math.Abs(col[i].bnrv()));
                    sz2 += Math.Abs(col[i].bnrv());
                }
            }
        }
        else if (series.kpv() == CollapseMode.Value)
        {
            // Value: the signed value is compared with kpw() directly, so any negative value falls
            // below a positive threshold and is collapsed.
            for (int i = 0; i < k; i++)
            {
                if (col[i].bnrv() >= series.kpw())
                {
                    fbs.Add(col[i]);
                    valuesBig.Add(Math.Abs(col[i].bnrv()));
                    sz += Math.Abs(col[i].bnrv());
                }
                else
                {
                    col.GetItem(i).bxov = true;
                    fbs2.Add(col[i]);
                    valuesSmall.Add(Math.Abs(col[i].bnrv()));
                    sz2 += Math.Abs(col[i].bnrv());
                }
            }
        }
        else
        {
            int num;
            // Position collapses the last kpw() points, capped at the point count; every other
            // mode collapses the last ceiling(k / 3), so seven points put points 4, 5 and 6 in the
            // second pie.
            if (series.kpv() == CollapseMode.Position)
            {
                num = (int)series.kpw();

                if (num > k)
                {
                    num = k;
                }
            }
            else
            {
                num = ExportHelper.CeilingToInt((double)(k / 3f));
            }
            for (int i = 0; i < k; i++)
            {
                if (i < k - num)
                {
                    fbs.Add(col[i]);
                    valuesBig.Add(Math.Abs(col[i].bnrv()));
                    sz += Math.Abs(col[i].bnrv());
                }
                else
                {
                    col.GetItem(i).bxov = true;
                    fbs2.Add(col[i]);
                    valuesSmall.Add(Math.Abs(col[i].bnrv()));
                    sz2 += Math.Abs(col[i].bnrv());
                }
            }
        }

        // Index 0 of the main lists always holds the combined point. Its value is the second-pie
        // total, added to sz so the main pie spans everything; with nothing collapsed its value is
        // 0 and the drawing loops skip it.
        if (valuesSmall.Count == 0)
        {
            valuesBig.Insert(0, 0d);
            fbs.Insert(0, otherPoint);
        }
        else
        {
            valuesBig.Insert(0, sz2);
            sz += sz2;
            fbs.Insert(0, otherPoint);
        }

        // The combined slice is centered on zero degrees, facing the second pie: a combined value
        // of a quarter of sz gives a 90-degree sweep starting at -45. When it is the only slice
        // the start is 0.
        double rw = sz == 0 ? 0 : -Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;

        double unu = 0;
        // r2 is the main radius shrunk by kpu() percent so exploded slices stay inside.
        double r2 = (double)mainRadius / (double)(1f + series.kpu() / 100f);
        RectangleF rF = new RectangleF((float)(x - r2), (float)(y - r2), (float)(2 * r2), (float)(2 * r2));

        // r3 tracks the same edge in the counter-clockwise convention that ApplyExplosion expects.
        double r3 = -rw;
        for (int i = 0; i < valuesBig.Count; i++)
        {
            // Zero-valued slices are skipped entirely and do not advance the angles.
            if ((double)valuesBig[i] == 0.0) continue;

            if (i == 0)
            {
                // The combined point's fill color is set through ahwz from the color returned by
                // cbfp when given the point count k.
                Color c = chart.axnx(series.kpt()).cbfp(k);
                if (otherPoint != null) otherPoint.bxpa().ahwz(c);
            }
            DataPoint2 point = (DataPoint2)fbs[i];
            // Sweeps here are fractions of sz, so the main pie, combined slice included, fills 360
            // degrees.
            unu = SliceAngle((double)valuesBig[i], sz);
            if (unu == 0) unu = 0.001;

            PointF pf = new PointF(x, y);
            GraphicsState gs = null;
            if (point.bnsd() > 0)
            {
                gs = g.lpx();
                pf = ApplyExplosion(point, rF, rw, (float)(unu == 0 ? 0.01 : unu), r3);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPie(rF.X, rF.Y, rF.Width, rF.Height, (float)rw, (float)unu);
            RectangleF rt = GetWidenedPieBounds(rF, (float)rw, (float)unu);
            Brush brush = BrushFactory.bvjk(point.bxpa(), rt);

            g.lpn(brush, path);

            if (brush != null)
            {
                brush.Dispose();
            }
            if (point.bnsd() > 0)
            {
                g.lpn(gs);
            }
            // Stores the slice's center, half-size radius and GDI+ start and end angles; for an
            // exploded slice the center is the moved one.
            point.bxox(new RectangleF(pf.X, pf.Y, rF.Width / 2, rF.Height / 2));
            point.bxox((float)rw);
            point.bxpg((float)(rw + unu));
            rw += unu;
            r3 = r3 - unu;
        }

        // Outline pass for the main pie; the angles restart at the same values so every outline
        // matches its fill.
        rw = sz == 0 ? 0 : -Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;
        r3 = -rw;

        for (int i = 0; i < valuesBig.Count; i++)
        {
            if ((double)valuesBig[i] == 0.0) continue;

            DataPoint2 point = (DataPoint2)fbs[i];
            OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());

            unu = SliceAngle((double)valuesBig[i], sz);
            if (unu == 0) unu = 0.001;

            GraphicsState gs = null;
            if (point.bnsd() > 0)
            {
                gs = g.lpx();
                ApplyExplosion(point, rF, rw, (float)(unu == 0 ? 0.01 : unu), r3);
            }
            GraphicsPath path = new GraphicsPath();
            // A full-circle slice is stroked as an arc only, avoiding a radial seam.
            if (unu == 360)
            {
                path.AddArc(rF, (float)rw, (float)unu);
            }
            else
            {
                path.AddPie(rF.X, rF.Y, rF.Width, rF.Height, (float)rw, (float)unu);
            }

            g.lpn(pen, path);

            if (point.bnsd() > 0)
            {
                g.lpn(gs);
            }
            if (pen != null)
            {
                pen.Dispose();
            }
            rw += unu;
            r3 = r3 - unu;
        }

        // The second pie starts at plus half the combined slice's sweep, the mirror of the main
        // pie's start; with a 90-degree combined slice it starts at 45.
        rw = sz == 0 ? 0 : Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;

        // Second radius, shrunk by kpu() percent like the main one.
        double r3_2 = (double)secondRadius / (double)(1f + series.kpu() / 100f);
        RectangleF rF2 = new RectangleF((float)(x2 - r3_2), (float)(y2 - r3_2), (float)(2 * r3_2), (float)(2 * r3_2));

        r3 = -rw;
        for (int i = 0; i < valuesSmall.Count; i++)
        {
            if ((double)valuesSmall[i] == 0.0) continue;

            DataPoint2 point = (DataPoint2)fbs2[i];
            // Second-pie sweeps are fractions of sz2, so the collapsed points fill a whole circle
            // of their own.
            unu = SliceAngle((double)valuesSmall[i], sz2);
            if (unu == 0) unu = 0.001;

            PointF pf = new PointF(x2, y2);
            GraphicsState gs = null;
            if (point.bnsd() > 0)
            {
                gs = g.lpx();
                pf = ApplyExplosion(point, rF2, rw, (float)(unu == 0 ? 0.01 : unu), r3);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPie(rF2.X, rF2.Y, rF2.Width, rF2.Height, (float)rw, (float)unu);
            RectangleF rt2 = GetWidenedPieBounds(rF2, (float)rw, (float)unu);
            Brush brush = BrushFactory.bvjk(point.bxpa(), rt2);
            try
            {
                g.lpn(brush, path);
            }
            finally
            {
                if (brush != null)
                    brush.Dispose();
            }

            if (point.bnsd() > 0)
            {
                g.lpn(gs);
            }
            point.bxox(new RectangleF(pf.X, pf.Y, rF2.Width / 2, rF2.Height / 2));
            point.bxox((float)rw);
            point.bxpg((float)(rw + unu));
            rw += unu;
            r3 = r3 - unu;
        }

        rw = sz == 0 ? 0 : Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;

        r3 = -rw;

        // ge and ge2 record each second-pie slice's GDI+ start and sweep; a zero-valued slice
        // leaves 0 in both. The connector code looks them up through FindSliceIndex.
        double[] ge = new double[valuesSmall.Count];
        double[] ge2 = new double[valuesSmall.Count];
        for (int i = 0; i < valuesSmall.Count; i++)
        {
            if ((double)valuesSmall[i] == 0.0) continue;

            DataPoint2 point = (DataPoint2)fbs2[i];
            GraphicsState gs = null;
            using (OutlinePen pen = ShapeDrawing2.aibm(point.bxpb()))
            {
                unu = SliceAngle((double)valuesSmall[i], sz2);
                if (unu == 0) unu = 0.001;

                if (point.bnsd() > 0)
                {
                    gs = g.lpx();
                    ApplyExplosion(point, rF2, rw, (float)(unu == 0 ? 0.01 : unu), r3);
                }
                GraphicsPath path = new GraphicsPath();
                if (unu == 360)
                {
                    path.AddArc(rF2, (float)rw, (float)unu);
                }
                else
                {
                    path.AddPie(rF2.X, rF2.Y, rF2.Width, rF2.Height, (float)rw, (float)unu);
                }

                g.lpn(pen, path);

                if (point.bnsd() > 0)
                {
                    g.lpn(gs);
                }
            }
            ge[i] = rw;
            ge2[i] = unu;
            rw += unu;
            r3 = r3 - unu;
        }

        // With nothing collapsed the second pie is drawn as a dark gray disc with a 3-pixel black
        // border instead of slices.
        if (valuesSmall.Count == 0)
        {
            Brush brush2 = new SolidBrush(Color.FromArgb(64, 64, 64));
            g.lpn(brush2, rF2.X, rF2.Y, rF2.Width, rF2.Height);
            brush2.Dispose();

            OutlinePen pen2 = new OutlinePen(Color.FromArgb(0, 0, 0), 3f);
            g.lpn(pen2, rF2.X, rF2.Y, rF2.Width, rF2.Height);
            pen2.Dispose();
        }

        // Connector lines are drawn only when kop() is true, the main total is non-zero and at
        // least one point was collapsed.
        if (series.kop() && sz != 0 && valuesSmall.Count > 0)
        {
            // Two geometries: when the combined slice covers more than half the main pie, the
            // lines are the outer common tangents of the two circles; otherwise they run from the
            // combined slice's two edge points.
            if ((Math.Abs((double)valuesBig[0]) / sz * 2 * Math.PI) > Math.PI)
            {
                // For circles of radii r2 and secondRadius whose centers lie x2 - x apart on one
                // row, the outer tangent touches both at the angle whose cosine is the radius
                // difference over that distance; p0 and p1 are the upper touch points, p01 and p11
                // their mirror images below.
                double ang = Math.Acos((r2 - secondRadius) / (x2 - x));

                PointF p0 = new PointF((float)(x + r2 * Math.Cos(ang)), (float)(y - r2 * Math.Sin(ang)));
                PointF p1 = new PointF((float)(x2 + r3_2 * Math.Cos(ang)), (float)(y2 - r3_2 * Math.Sin(ang)));

                PointF p01 = new PointF((float)(x + r2 * Math.Cos(-ang)), (float)(y - r2 * Math.Sin(-ang)));
                PointF p11 = new PointF((float)(x2 + r3_2 * Math.Cos(-ang)), (float)(y2 - r3_2 * Math.Sin(-ang)));

                // The combined slice is centered on zero degrees, so its explosion moves it purely
                // along x; both main-pie endpoints shift by that amount.
                if (otherPoint.bnsd() > 0)
                {
                    float rum = (float)(r2 * otherPoint.bnsd() / 100);
                    p0.X += rum;
                    p01.X += rum;
                }
                // The second-pie slice under each touch angle is looked up so its explosion can
                // move that endpoint too.
                int k3 = FindSliceIndex(ge, ge2, ang * 180 / Math.PI);

                // Second-pie points are kept in fbs2 in the same order as ge and ge2.
                DataPoint2 point2 = (DataPoint2)fbs2[k3];
                if (point2.bnsd() > 0)
                {
                    float rum = (float)(r3_2 * point2.bnsd() / 100);
                    // 360 - start - sweep / 2 turns the slice's GDI+ middle into the
                    // counter-clockwise convention; a start of 45 and sweep of 90 give 270,
                    // straight down.
                    double angle = (360 - ge[k3] - ge2[k3] / 2) * Math.PI / 180 % (2 * Math.PI);
                    p11.X += (float)(rum * Math.Cos(angle));
                    p11.Y -= (float)(rum * Math.Sin(angle));
                }

                // The lower touch point uses the mirrored angle, 360 minus the upper one.
                k3 = FindSliceIndex(ge, ge2, 360 - ang * 180 / Math.PI);

                point2 = (DataPoint2)fbs2[k3];
                if (point2.bnsd() > 0)
                {
                    float rum = (float)(r3_2 * point2.bnsd() / 100);
                    double angle = (360 - ge[k3] - ge2[k3] / 2) * Math.PI / 180 % (2 * Math.PI);
                    p1.X += (float)(rum * Math.Cos(angle));
                    p1.Y -= (float)(rum * Math.Sin(angle));
                }

                ShapeDrawing2.FillLine(g, p0, p1, series.bwyv());
                ShapeDrawing2.FillLine(g, p01, p11, series.bwyv());
            }
            else
            {
                // rw becomes half the combined slice's sweep in radians; a 90-degree slice gives
                // pi / 4, and the lines start at the slice edges at plus and minus that angle.
                rw = sz == 0 ? 0 : Math.Abs((double)valuesBig[0]) / sz * Math.PI;
                if (valuesBig.Count == 1) rw = 0;

                double x0 = x + r2 * Math.Cos(rw);
                double y0 = y - r2 * Math.Sin(rw);

                // From the slice edge point, dist is the distance to the second center; the sum of
                // the two arc cosines gives the angle, seen from the second center, of the point
                // where the line from that edge point touches the second circle.
                double dist = Math.Sqrt(Math.Pow(y0 - y2, 2) + Math.Pow(x0 - x2, 2));
                double angle = Math.Acos((x2 - x0) / dist) + Math.Acos(r3_2 / dist);

                PointF p0 = new PointF((float)x0, (float)y0);
                PointF p1 = new PointF((float)(x2 + r3_2 * Math.Cos(Math.PI - angle)), (float)(y2 - r3_2 * Math.Sin(Math.PI - angle)));

                PointF p01 = new PointF((float)(x + r2 * Math.Cos(-rw)), (float)(y - r2 * Math.Sin(-rw)));
                PointF p11 = new PointF((float)(x2 + r3_2 * Math.Cos(angle + Math.PI)), (float)(y2 - r3_2 * Math.Sin(angle + Math.PI)));

                // As in the tangent case, the combined slice's explosion shifts the main-pie
                // endpoints along x.
                if (otherPoint.bnsd() > 0)
                {
                    float rum = (float)(r2 * otherPoint.bnsd() / 100);
                    p0.X += rum;
                    p01.X += rum;
                }

                // The lower endpoint uses the mirrored angle, 360 minus the upper one, to find its
                // slice.
                int k3 = FindSliceIndex(ge, ge2, angle * 180 / Math.PI);

                DataPoint2 point2 = (DataPoint2)fbs2[k3];
                if (point2.bnsd() > 0)
                {
                    float rum = (float)(r3_2 * point2.bnsd() / 100);
                    double angle2 = (360 - ge[k3] - ge2[k3] / 2) * Math.PI / 180 % (2 * Math.PI);
                    p11.X += (float)(rum * Math.Cos(angle2));
                    p11.Y -= (float)(rum * Math.Sin(angle2));
                }

                k3 = FindSliceIndex(ge, ge2, 360 - angle * 180 / Math.PI);

                point2 = (DataPoint2)fbs2[k3];
                if (point2.bnsd() > 0)
                {
                    float rum = (float)(r3_2 * point2.bnsd() / 100);
                    double angle2 = (360 - ge[k3] - ge2[k3] / 2) * Math.PI / 180 % (2 * Math.PI);
                    p1.X += (float)(rum * Math.Cos(angle2));
                    p1.Y -= (float)(rum * Math.Sin(angle2));
                }

                ShapeDrawing2.FillLine(g, p0, p1, series.bwyv());
                ShapeDrawing2.FillLine(g, p01, p11, series.bwyv());
            }
        }

        // Label pass for both pies in one loop: indices below valuesBig.Count label the main pie,
        // the rest label the second pie. fc starts as the series' own label and is replaced by
        // each point's label.
        LabelBox fc = series.bwye();

        // Labels use the counter-clockwise convention, so the main pie starts at plus half the
        // combined sweep and falls by each slice, mirroring the GDI+ start used for drawing.
        rw = sz == 0 ? 0 : Math.Abs((double)valuesBig[0]) / sz * 180;
        if (valuesBig.Count == 1) rw = 0;

        unu = 0;

        // The label height limit passed to MeasureSliceLabel.
        float size7 = chart.cdjc;
        for (int i = 0; i < valuesBig.Count + valuesSmall.Count; i++)
        {
            DataPoint2 point = null;
            if (i < valuesBig.Count)
            {
                point = (DataPoint2)fbs[i];
            }
            else
            {
                point = (DataPoint2)fbs2[i - valuesBig.Count];
            }

            // The combined slice is labelled with index -1, which makes the label code use the
            // series' bwyb() point, the adeh() category text and the combined value.
            int jt = point.bxph();
            if (i == 0) jt = -1;

            double b3 = 0;
            if (point != null)
            {
                fc = point.bxpd();
                b3 = point.bnsd() / 100f;
            }

            float dV;
            // The label width limit is 17.5 percent of cdjb when akvs().aedk() is true, 20 percent
            // otherwise.
            if (fc.ajcz().akvs().aedk())
                dV = chart.cdjb * 0.175f;
            else
                dV = chart.cdjb * 0.2f;

            double jm = 0, jm2 = 0;
            double offset = 0;
            double ringRadius;
            double ba;

            if (i < valuesBig.Count)
            {
                // ba is the share of the whole series, not of the slice's own pie, so percent
                // labels on both pies add up against one total; the sweep unu uses the pie's own
                // total.
                ba = s2 == 0 ? 0 : (double)valuesBig[i] / s2;
                unu = sz == 0 ? 0 : (double)valuesBig[i] / sz * 360;

                ringRadius = r2;
                offset = r2 * b3;
            }
            else
            {
                ba = s2 == 0 ? 0 : (double)valuesSmall[i - valuesBig.Count] / s2;
                // On reaching the first second-pie label the angle switches to minus half the
                // combined sweep, the counter-clockwise form of the second pie's drawing start.
                if (i == valuesBig.Count)
                {
                    rw = sz == 0 ? 0 : -Math.Abs((double)valuesBig[0]) / sz * 180;
                    if (valuesBig.Count == 1) rw = 0;
                }

                unu = sz2 == 0 ? 0 : (double)valuesSmall[i - valuesBig.Count] / sz2 * 360;

                ringRadius = r3_2;
                offset = r3_2 * b3;
            }

            // valuesBig[0], the combined value, is passed on every call; it only reaches the text
            // when the index is -1.
            SizeF sf2 = MeasureSliceLabel(g, chart.axnq(), seriesIndex, jt, ba, dV, size7, (double)valuesBig[0]);

            // Zero-width slices get no label, except the combined slice, which is labelled even
            // when its value is 0.
            if (unu != 0 || i == 0)
            {
                // Middle of the slice in degrees; the switch below measures offsets with y up and
                // flips them when adding the pie center.
                double mid = (rw - unu / 2) % 360;
                double rad = mid * Math.PI / 180.0;
                double dist;

                switch (fc.ajdi())
                {
                    // Center: half a radius out from the center, shifted so the box is centered
                    // there; adding half the height before the y flip puts the box's middle on the
                    // point.
                    case LabelPosition.Center:
                        dist = offset + ringRadius * 0.5;
                        jm = dist * Math.Cos(rad);
                        jm2 = dist * Math.Sin(rad);

                        jm -= sf2.Width / 2f;
                        jm2 += sf2.Height / 2f;

                        break;
                    // InsideEnd: just inside the rim, with OffsetInsideLabel pulling the box
                    // inward according to the angle.
                    case LabelPosition.InsideEnd:
                        dist = offset + ringRadius * 0.97;
                        jm = dist * Math.Cos(rad);
                        jm2 = dist * Math.Sin(rad);
                        OffsetInsideLabel(ref jm, ref jm2, mid, sf2);

                        break;
                    // Any other position starts just outside the rim, with OffsetOutsideLabel
                    // pushing the box outward.
                    default:
                        dist = offset + ringRadius * 1.03;
                        jm = dist * Math.Cos(rad);
                        jm2 = dist * Math.Sin(rad);

                        OffsetOutsideLabel(ref jm, ref jm2, mid, sf2);

                        // Moved labels turn the direction clockwise by akwa() degrees unless
                        // bebt() is true, and push out by akwb() / 500 of the radius unless bebu()
                        // is true; a radius of 100 and akwb() of 50 add 10 pixels.
                        if (fc.ajdi() == LabelPosition.Moved)
                        {
                            if (!fc.ajcz().bebt())
                            {
                                rad -= fc.ajcz().akwa() * Math.PI / 180;
                                rad %= 2 * Math.PI;
                            }
                            if (!fc.ajcz().bebu())
                            {
                                dist += ringRadius * fc.ajcz().akwb() / 500;
                            }
                            jm = dist * Math.Cos(rad);
                            jm2 = dist * Math.Sin(rad);
                            OffsetOutsideLabel(ref jm, ref jm2, mid, sf2);
                        }
                        break;
                }

                // The offset is added to the center of whichever pie the label belongs to, with y
                // flipped for screen space.
                if (i < valuesBig.Count)
                {
                    jm = x + jm;
                    jm2 = y - jm2;
                }
                else
                {
                    jm = x2 + jm;
                    jm2 = y2 - jm2;
                }
                RectangleF rect0 = new RectangleF((float)jm, (float)jm2, sf2.Width, sf2.Height);
                DrawSliceLabel(g, chart, seriesIndex, jt, ba, rect0, (double)valuesBig[0]);

                // The angle falls by the sweep, matching the clockwise order in which slices were
                // drawn.
                rw = rw - unu;
            }
        }
    }

    /// <summary>
    /// Returns the index of the slice whose range, from start mod 360 exclusive to start plus
    /// (sweep mod 360) inclusive, holds the angle; a second pass adds 360 to catch ranges that run
    /// past 360. Starts {45, 135} with sweeps {90, 270} and angle 30 miss on the first pass and
    /// match slice 1 at 390. When nothing matches, 0 is returned.
    /// </summary>
    private static int FindSliceIndex(double[] starts, double[] sweeps, double angle)
    {
        for (int i = 0; i < starts.Length; i++)
        {
            if (angle > starts[i] % 360 && angle <= starts[i] + sweeps[i] % 360)
                return i;
        }

        angle += 360;
        for (int i = 0; i < starts.Length; i++)
        {
            if (angle > starts[i] % 360 && angle <= starts[i] + sweeps[i] % 360)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// Same split and main pie as DrawPieOfPie, but the collapsed points are stacked as segments of
    /// a vertical bar on the right instead of a second pie. The bar is barWidth wide and 2 *
    /// barWidth tall, centered on the main pie's row.
    /// </summary>
    private static void DrawBarOfPie(Canvas g, ChartContext chart, Rectangle r, ChartSeries3 series)
    {
        int mainRadius = chart.axoc();
        int barWidth = chart.axod();

        chart.axoe();

        DataPoint2 otherPoint = series.bwyb();

        int x = r.X + mainRadius;
        int y = r.Y + r.Height / 2;

        // The bar's left edge sits barWidth in from the right edge of r.
        int x2 = r.X + r.Width - barWidth;
        int y2 = r.Y + r.Height / 2;

        chart.axnq();

        int seriesIndex = series.bwzc();
        ItemCollection7 fbs = series.bwyn();
        int k = fbs.Count;

        ArrayList valuesBig = new ArrayList();
        ArrayList valuesSmall = new ArrayList();

        // fbs2 and fbs3 are the main and bar point lists, matched index for index with valuesBig
        // and valuesSmall.
        ArrayList fbs2 = new ArrayList();
        ArrayList fbs3 = new ArrayList();

        double sz = 0;
        double sz2 = 0;

        double s2 = 0;
        for (int i = 0; i < k; i++)
        {
            s2 += Math.Abs(fbs[i].bnrv());
        }

        // The four split modes behave exactly as in DrawPieOfPie: listed indices, a percent
        // threshold, a value threshold, or the trailing points by position.
        if (series.kpv() == CollapseMode.Custom)
        {
            for (int i = 0; i < k; i++)
            {
                int k2 = 0;
                for (; series.kpx() != null && k2 < series.kpx().Length; k2++)
                {
                    if (i == series.kpx()[k2])
                    {
                        fbs.GetItem(i).bxov = true;
                        fbs3.Add(fbs[i]);
                        valuesSmall.Add(Math.Abs(fbs[i].bnrv()));
                        sz2 += Math.Abs(fbs[i].bnrv());
                        break;
                    }
                }
                if (series.kpx() == null || series.kpx().Length == 0 || k2 == series.kpx().Length)
                {
                    fbs2.Add(fbs[i]);
                    valuesBig.Add(Math.Abs(fbs[i].bnrv()));
                    sz += Math.Abs(fbs[i].bnrv());
                }
            }
        }
        else if (series.kpv() == CollapseMode.PercentValue)
        {
            for (int i = 0; i < k; i++)
            {
                if (((fbs[i].bnrv() / s2) * 100) >= series.kpw())
                {
                    fbs2.Add(fbs[i]);
                    valuesBig.Add(Math.Abs(fbs[i].bnrv()));
                    sz += Math.Abs(fbs[i].bnrv());
                }
                else
                {
                    fbs.GetItem(i).bxov = true;
                    fbs3.Add(fbs[i]);
                    valuesSmall.Add(Math.Abs(fbs[i].bnrv()));
                    sz2 += Math.Abs(fbs[i].bnrv());
                }
            }
        }
        else if (series.kpv() == CollapseMode.Value)
        {
            for (int i = 0; i < k; i++)
            {
                if (fbs[i].bnrv() >= series.kpw())
                {
                    fbs2.Add(fbs[i]);
                    valuesBig.Add(Math.Abs(fbs[i].bnrv()));
                    sz += Math.Abs(fbs[i].bnrv());
                }
                else
                {
                    fbs.GetItem(i).bxov = true;
                    fbs3.Add(fbs[i]);
                    valuesSmall.Add(Math.Abs(fbs[i].bnrv()));
                    sz2 += Math.Abs(fbs[i].bnrv());
                }
            }
        }
        else
        {
            int num;
            if (series.kpv() == CollapseMode.Position)
            {
                num = (int)series.kpw();

                if (num > k)
                {
                    num = k;
                }
            }
            else
            {
                num = ExportHelper.CeilingToInt((double)(k / 3f));
            }
            for (int i = 0; i < k; i++)
            {
                if (i < k - num)
                {
                    fbs2.Add(fbs[i]);
                    valuesBig.Add(Math.Abs(fbs[i].bnrv()));
                    sz += Math.Abs(fbs[i].bnrv());
                }
                else
                {
                    fbs.GetItem(i).bxov = true;
                    fbs3.Add(fbs[i]);
                    valuesSmall.Add(Math.Abs(fbs[i].bnrv()));
                    sz2 += Math.Abs(fbs[i].bnrv());
                }
            }
        }

        // Index 0 of the main lists always holds the combined point; its value is the bar's total,
        // or 0 when nothing was collapsed.
        if (valuesSmall.Count == 0)
        {
            valuesBig.Insert(0, 0d);
            fbs2.Insert(0, otherPoint);
        }
        else
        {
            valuesBig.Insert(0, sz2);
            sz += sz2;
            fbs2.Insert(0, otherPoint);
        }

        // The combined slice is centered on zero degrees so it faces the bar.
        double rw = sz == 0 ? 0 : -Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;

        double unu = 0;
        double r2 = (double)mainRadius / (double)(1f + series.kpu() / 100f);

        RectangleF rF = new RectangleF((float)(x - r2), (float)(y - r2), (float)(2 * r2), (float)(2 * r2));

        double r3 = -rw;
        for (int i = 0; i < valuesBig.Count; i++)
        {
            if ((double)valuesBig[i] == 0.0) continue;

            if (i == 0)
            {
                Color c = chart.axnx(series.kpt()).cbfp(k);
                if (otherPoint != null) otherPoint.bxpa().ahwz(c);
            }
            DataPoint2 point = (DataPoint2)fbs2[i];

            unu = SliceAngle((double)valuesBig[i], sz);
            if (unu == 0) unu = 0.001;

            PointF pf = new PointF(x, y);
            GraphicsState gs = null;
            if (point.bnsd() > 0)
            {
                gs = g.lpx();
                pf = ApplyExplosion(point, rF, rw, (float)(unu == 0 ? 0.01 : unu), r3);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPie(rF.X, rF.Y, rF.Width, rF.Height, (float)rw, (float)unu);
            // Brush bounds here are the bare path bounds, without the 1-pixel widening used for
            // pie-of-pie.
            Brush brush = BrushFactory.bvjk(point.bxpa(), ImageTextHelper.GetPathBounds(path));
            g.lpn(brush, path);

            if (brush != null)
            {
                brush.Dispose();
            }
            if (point.bnsd() > 0)
            {
                g.lpn(gs);
            }
            point.bxox(new RectangleF(pf.X, pf.Y, rF.Width / 2, rF.Height / 2));
            point.bxox((float)rw);
            point.bxpg((float)(rw + unu));
            rw += unu;
            r3 = r3 - unu;
        }

        rw = sz == 0 ? 0 : -Math.Abs((double)valuesBig[0]) / sz * 360 / 2;
        if (valuesBig.Count == 1) rw = 0;
        r3 = -rw;
        for (int i = 0; i < valuesBig.Count; i++)
        {
            if ((double)valuesBig[i] == 0.0) continue;

            // Before the combined slice is stroked, its outline color is set to black through
            // brtf.
            if (i == 0)
            {
                Color c = Color.Black;
                if (otherPoint != null) otherPoint.bxpb().brtf(c);
            }
            DataPoint2 point = (DataPoint2)fbs2[i];

            unu = SliceAngle((double)valuesBig[i], sz);
            if (unu == 0) unu = 0.001;

            GraphicsState gs = null;
            if (point.bnsd() > 0)
            {
                gs = g.lpx();
                ApplyExplosion(point, rF, rw, (float)(unu == 0 ? 0.01 : unu), r3);
            }
            GraphicsPath path = new GraphicsPath();
            if (unu == 360)
            {
                path.AddArc(rF, (float)rw, (float)unu);
            }
            else
            {
                path.AddPie(rF.X, rF.Y, rF.Width, rF.Height, (float)rw, (float)unu);
            }
            OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());
            g.lpn(pen, path);

            if (pen != null)
            {
                pen.Dispose();
            }
            if (point.bnsd() > 0)
            {
                g.lpn(gs);
            }
            rw += unu;
            r3 = r3 - unu;
        }

        // Segments are stacked from the top of the bar downward.
        double barTop = y2 - barWidth;

        for (int i = 0; i < valuesSmall.Count; i++)
        {
            if ((double)valuesSmall[i] == 0.0) continue;

            DataPoint2 point = (DataPoint2)fbs3[i];

            // Each segment's height is its share of the bar total times the full bar height; with
            // barWidth 50 and values 10 and 30, the segments are 25 and 75 pixels.
            double segment = Math.Abs((double)valuesSmall[i]) / sz2 * 2 * barWidth;
            RectangleF rF3 = new RectangleF(x2, (float)barTop, barWidth, (float)segment);

            Brush brush = BrushFactory.bvjk(point.bxpa(), rF3);

            try
            {
                g.lpo(brush, rF3);
            }
            finally
            {
                if (brush != null)
                    brush.Dispose();
            }

            OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());

            try
            {
                g.lpr(pen, x2, (float)barTop, barWidth, (float)segment);
            }
            finally
            {
                if (pen != null)
                    pen.Dispose();
            }

            // The rectangle overload stores the segment's own rectangle on the point, not a center
            // and radius.
            point.bxox(new RectangleF(rF3.X, rF3.Y, rF3.Width, rF3.Height));
            barTop += segment;
        }

        // With nothing collapsed a placeholder bar, dark gray with a 3-pixel black border, is
        // drawn at full height.
        if (valuesSmall.Count == 0)
        {
            RectangleF rF3 = new RectangleF(x2, (float)barTop, barWidth, 2f * barWidth);

            Brush brush2 = new SolidBrush(Color.FromArgb(64, 64, 64));

            g.lpo(brush2, rF3.X, rF3.Y, rF3.Width, rF3.Height);
            brush2.Dispose();

            OutlinePen pen2 = new OutlinePen(Color.FromArgb(0, 0, 0), 3f);

            g.lpr(pen2, rF3.X, rF3.Y, rF3.Width, rF3.Height);
            pen2.Dispose();
        }

        if (series.kop() && sz != 0 && valuesSmall.Count > 0)
        {
            // The connectors end at the bar's top-left and bottom-left corners.
            PointF p0 = new PointF(x2, y2 - barWidth);
            PointF p1 = new PointF(x2, y2 + barWidth);

            if ((Math.Abs((double)valuesBig[0]) / sz * 2 * Math.PI) > Math.PI)
            {
                // Both centers sit on the same row, so dist is just x2 - x; the angle combines the
                // tangent angle from the pie center with the angle subtended by half the bar
                // height.
                double dist = Math.Sqrt(Math.Pow(y2 - y, 2) + Math.Pow(x2 - x, 2));
                double angle = Math.Acos(r2 / dist) + Math.Asin(barWidth / dist);

                PointF p2 = new PointF((float)(x + r2 * Math.Cos(angle)), (float)(y - r2 * Math.Sin(angle)));
                PointF p3 = new PointF((float)(x + r2 * Math.Cos(-angle)), (float)(y - r2 * Math.Sin(-angle)));

                // The combined slice's explosion shifts both pie-side endpoints along x, since
                // that slice is centered on zero degrees.
                if (otherPoint.bnsd() > 0)
                {
                    float rum = (float)(r2 * otherPoint.bnsd() / 100);
                    p2.X += rum;
                    p3.X += rum;
                }

                ShapeDrawing2.FillLine(g, p2, p0, series.bwyv());
                ShapeDrawing2.FillLine(g, p3, p1, series.bwyv());
            }
            else
            {
                // Otherwise the lines start at the combined slice's two edges, at plus and minus
                // half its sweep in radians.
                double angle = Math.Abs((double)valuesBig[0]) / sz * Math.PI;

                PointF p2 = new PointF((float)(x + r2 * Math.Cos(angle)), (float)(y - r2 * Math.Sin(angle)));
                PointF p3 = new PointF((float)(x + r2 * Math.Cos(-angle)), (float)(y - r2 * Math.Sin(-angle)));

                if (otherPoint.bnsd() > 0)
                {
                    float rum = (float)(r2 * otherPoint.bnsd() / 100);
                    p2.X += rum;
                    p3.X += rum;
                }

                ShapeDrawing2.FillLine(g, p2, p0, series.bwyv());
                ShapeDrawing2.FillLine(g, p3, p1, series.bwyv());
            }
        }

        // Starts as the series label and is replaced by each point's own label in the loops below.
        LabelBox fc = series.bwye();
        double x1 = 0;
        double y1 = 0;

        // Main-pie labels run counter-clockwise from plus half the combined sweep, as in
        // DrawPieOfPie.
        rw = sz == 0 ? 0 : Math.Abs((double)valuesBig[0]) / sz * 180;
        if (valuesBig.Count == 1) rw = 0;

        unu = 0;

        float size9 = chart.cdjc;

        for (int i = 0; i < valuesBig.Count; i++)
        {
            // Zero-valued slices get no label, but the combined slice at index 0 is always
            // labelled.
            if ((double)valuesBig[i] == 0.0 && i != 0) continue;

            DataPoint2 point = (DataPoint2)fbs2[i];

            int jt = point.bxph();
            if (i == 0) jt = -1;

            double d3 = 0;
            if (point != null)
            {
                fc = point.bxpd();
                d3 = point.bnsd() / 100f;
            }

            float dV;
            if (fc.ajcz().akvs().aedk())
                dV = chart.cdjb * 0.175f;
            else
                dV = chart.cdjb * 0.2f;

            // share is measured against every point of the series, so main and bar labels share
            // one total.
            double share = s2 == 0 ? 0 : (double)valuesBig[i] / s2;

            SizeF sf1f = MeasureSliceLabel(g, chart.axnq(), seriesIndex, jt, share,
                dV, size9, (double)valuesBig[0]);

            unu = sz == 0 ? 0 : (double)valuesBig[i] / sz * 2 * 180;
            // The explosion offset here is a fraction of mainRadius, while the label distances use
            // the shrunk radius r2.
            double offset = mainRadius * d3;

            // Placement follows the same Center, InsideEnd and outside rules as the pie-of-pie
            // main pie.
            double mid = (rw - unu / 2) % 360.0;

            double rw2 = mid * Math.PI / 180.0;
            double x4;
            x1 = 0.0;
            y1 = 0.0;

            switch (fc.ajdi())
            {
                case LabelPosition.Center:
                    x4 = offset + r2 * 0.5;

                    x1 = x4 * Math.Cos(rw2);
                    y1 = x4 * Math.Sin(rw2);
                    x1 -= sf1f.Width / 2f;
                    y1 += sf1f.Height / 2f;

                    break;
                case LabelPosition.InsideEnd:
                    x4 = offset + r2 * 0.97;

                    x1 = x4 * Math.Cos(rw2);
                    y1 = x4 * Math.Sin(rw2);
                    OffsetInsideLabel(ref x1, ref y1, mid, sf1f);

                    break;
                default:
                    x4 = offset + r2 * 1.03;

                    x1 = x4 * Math.Cos(rw2);
                    y1 = x4 * Math.Sin(rw2);

                    OffsetOutsideLabel(ref x1, ref y1, mid, sf1f);

                    if (fc.ajdi() == LabelPosition.Moved)
                    {
                        if (!fc.ajcz().bebt())
                        {
                            rw2 = rw2 - fc.ajcz().akwa() * Math.PI / 180;
                            rw2 = rw2 % (2 * Math.PI);
                        }
                        if (!fc.ajcz().bebu())
                        {
                            x4 = x4 + r2 * fc.ajcz().akwb() / 500;
                        }
                        x1 = x4 * Math.Cos(rw2);
                        y1 = x4 * Math.Sin(rw2);
                        OffsetOutsideLabel(ref x1, ref y1, mid, sf1f);
                    }

                    break;
            }

            x1 = x + x1;
            y1 = y - y1;

            RectangleF rect2 = new RectangleF((float)x1, (float)y1, sf1f.Width, sf1f.Height);
            DrawSliceLabel(g, chart, seriesIndex, jt, share, rect2, (double)valuesBig[0]);

            rw = rw - unu;
        }

        // Bar labels walk the segments from the top again, with the same heights as the drawing
        // loop.
        barTop = y2 - barWidth;
        fc = series.bwye();

        for (int i = 0; i < valuesSmall.Count; i++)
        {
            if ((double)valuesSmall[i] == 0.0)
                continue;

            DataPoint2 point = (DataPoint2)fbs3[i];

            int jt = point.bxph();
            if (point != null)
            {
                fc = point.bxpd();
            }

            float dV;
            if (fc.ajcz().akvs().aedk())
                dV = chart.cdjb * 0.175f;
            else
                dV = chart.cdjb * 0.2f;

            double segment = Math.Abs((double)valuesSmall[i]) / sz2 * 2 * barWidth;

            // y1 takes the segment's top before barTop advances to the next segment.
            x1 = x2;
            y1 = barTop;
            barTop += segment;
            double share = s2 == 0 ? 0 : (double)valuesSmall[i] / s2;

            SizeF sf1f = MeasureSliceLabel(g, chart.axnq(), seriesIndex, jt, share,
                dV, size9, (double)valuesBig[0]);

            switch (fc.ajdi())
            {
                // Center: the box is centered both ways within its segment.
                case LabelPosition.Center:
                    x1 += (barWidth - sf1f.Width) / 2f;
                    y1 += (segment - sf1f.Height) / 2.0;
                    break;
                // InsideEnd: centered horizontally at the top of the segment.
                case LabelPosition.InsideEnd:
                    x1 += (barWidth - sf1f.Width) / 2f;
                    break;
                // Any other position puts the box 1 pixel to the right of the bar, centered on the
                // segment vertically.
                default:
                    x1 = x1 + barWidth + 1;
                    y1 += (segment - sf1f.Height) / 2.0;
                    break;
            }
            RectangleF rect2 = new RectangleF((float)x1, (float)y1, sf1f.Width, sf1f.Height);

            DrawSliceLabel(g, chart, seriesIndex, jt, share, rect2, (double)valuesBig[0]);
        }
    }

    /// <summary>
    /// Draws one concentric ring per series, the first series innermost, all using the first
    /// series' start angle and hole size. Each slice is a closed path of inner arc, radial edge,
    /// reversed outer arc and second radial edge. Only the outermost ring is exploded. A second
    /// loop labels every slice at the middle of its ring.
    /// </summary>
    private static void DrawDoughnut(Canvas g, ChartContext chart, Rectangle r, IList seriesList)
    {
        ChartSeries3 first = (ChartSeries3)seriesList[0];
        int startAngle = first.koa();
        int holeSize = first.koc();

        double ru = r.Width / 2.0;
        // With a 200-pixel width, hole size 50 and two series: ru is 100, the hole radius r6 is
        // 50, and each ring is r02 = 25 thick, giving rings 50–75 and 75–100.
        double r6 = ru * holeSize / 100;

        double r02 = (ru - r6) / seriesList.Count;

        double ox = r.X + r.Width / 2.0;
        double oy = r.Y + r.Height / 2.0;

        // rF starts as the hole's circle and grows by r02 on every side after each ring, so it is
        // always the current ring's inner circle.
        RectangleF rF = new RectangleF(r.X, r.Y, r.Width, r.Height);
        rF.X += (float)(ru - r6);
        rF.Y += (float)(ru - r6);
        rF.Width -= 2f * (float)(ru - r6);
        rF.Height -= 2f * (float)(ru - r6);

        double rz = r6;
        for (int i = 0; i < seriesList.Count; i++)
        {
            ItemCollection7 sum = ((ChartSeries3)seriesList[i]).bwyn();

            double fi = 0.0;
            for (int j = 0; j < sum.Count; j++)
            {
                fi += Math.Abs(sum[j].bnrv());
            }

            // GDI+ start angle; koa() of 0 puts the first slice at twelve o'clock.
            double cv = startAngle - 90f;

            double um = 0.0;

            for (int row = 0; row < sum.Count; row++)
            {
                DataPoint2 point = sum.GetItem(row);

                // Zero-valued points get no path and do not advance the angle.
                if (sum[row].bnrv() != 0)
                {
                    um = SliceAngle(sum[row].bnrv(), fi);
                    if (um == 0) um = 0.001;

                    // Only the last series, the outer ring, is exploded: its center moves by ru *
                    // bnsd() / 100 along the slice middle and rF is rebuilt around the new center,
                    // while inner rings keep the true center.
                    if (i == seriesList.Count - 1)
                    {
                        // 360 - cv - um / 2 turns the GDI+ middle into the counter-clockwise
                        // convention used with the subtracted y.
                        double mid = (360 - cv - um / 2) * Math.PI / 180;
                        double shift = ru * point.bnsd() / 100;
                        double dx = shift * Math.Cos(mid);
                        double dy = shift * Math.Sin(mid);
                        ox = r.X + r.Width / 2.0 + dx;
                        oy = r.Y + r.Height / 2.0 - dy;

                        rF.X = (float)(ox - rz);
                        rF.Y = (float)(oy - rz);
                        rF.Width = (float)(2 * rz);
                        rF.Height = (float)(2 * rz);
                    }

                    GraphicsPath path = new GraphicsPath();
                    RectangleF rF2r = ExportHelper.CopyRectangleF(rF);
                    path.AddArc(rF2r, (float)cv, (float)um);

                    // The end edge angle in the counter-clockwise convention; the two points below
                    // are that edge on the inner and outer circles.
                    double edge = (360 - cv - um) * Math.PI / 180;
                    double px = rz * Math.Cos(edge);
                    double py = rz * Math.Sin(edge);
                    px = ox + px;
                    py = oy - py;
                    PointF pf = new PointF((float)px, (float)py);

                    px = (rz + r02) * Math.Cos(edge);
                    py = (rz + r02) * Math.Sin(edge);
                    px = ox + px;
                    py = oy - py;
                    PointF pF = new PointF((float)px, (float)py);

                    path.AddLine(pf, pF);

                    // The outer circle is the inner circle grown by the ring thickness; its arc
                    // runs backward so the path stays one closed outline.
                    RectangleF rf1r = ExportHelper.CopyRectangleF(rF);
                    rf1r.X -= (float)r02;
                    rf1r.Y -= (float)r02;
                    rf1r.Width += 2f * (float)r02;
                    rf1r.Height += 2f * (float)r02;

                    path.AddArc(rf1r, (float)(cv + um), -(float)um);

                    // The start edge, walked from the outer circle back to the inner one to close
                    // the path.
                    edge = (360 - cv) * Math.PI / 180;
                    px = rz * Math.Cos(edge);
                    py = rz * Math.Sin(edge);
                    px = ox + px;
                    py = oy - py;
                    PointF pf2 = new PointF((float)px, (float)py);

                    px = (rz + r02) * Math.Cos(edge);
                    py = (rz + r02) * Math.Sin(edge);
                    px = ox + px;
                    py = oy - py;
                    PointF pF2 = new PointF((float)px, (float)py);

                    path.AddLine(pF2, pf2);
                    path.CloseFigure();
                    RectangleF rl = ImageTextHelper.GetPathBounds(path);

                    Brush brush = BrushFactory.bvjk(point.bxpa(), rl);
                    try
                    {
                        g.lpn(brush, path);
                    }
                    finally
                    {
                        if (brush != null)
                            brush.Dispose();
                    }

                    OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());
                    try
                    {
                        g.lpn(pen, path);
                    }
                    finally
                    {
                        if (pen != null)
                            pen.Dispose();
                    }

                    // The rectangle overload stores the center and the outer radius, bxoy the
                    // inner radius, and the float overload and bxpg the GDI+ start and end angles.
                    point.bxox(new RectangleF(rf1r.X + rf1r.Width / 2f,
                        rf1r.Y + rf1r.Height / 2f,
                        rf1r.Width / 2f,
                        rf1r.Height / 2f));
                    point.bxoy(rF2r.Width / 2f);

                    point.bxox((float)cv);
                    point.bxpg((float)(cv + um));

                    cv += um;
                }
            }
            // Move outward to the next ring.
            rz += r02;
            rF.X -= (float)r02;
            rF.Y -= (float)r02;
            rF.Width += 2f * (float)r02;
            rF.Height += 2f * (float)r02;
        }

        // Labels start from the true center; only the outer ring moves it per slice.
        ox = r.X + r.Width / 2.0;
        oy = r.Y + r.Height / 2.0;

        float len;
        // When axnr().bebt() is true the label width limit is the full diameter, otherwise 20
        // percent of cdjb.
        if (chart.axnr().bebt())
            len = (float)(2 * ru);
        else
            len = chart.cdjb * 0.2f;

        float size2 = chart.cdjc;
        for (int i = 0; i < seriesList.Count; i++)
        {
            ChartSeries3 current = (ChartSeries3)seriesList[i];
            // Each ring passes its own series index to the label code.
            int jt = current.bwzc();
            ItemCollection7 fo = current.bwyn();

            double d28 = startAngle - 90f;
            double d29 = 0.0;

            double unu2 = 0.0;
            for (int j = 0; j < fo.Count; j++)
            {
                unu2 += Math.Abs(fo[j].bnrv());
            }

            for (int j2 = 0; j2 < fo.Count; j2++)
            {
                DataPoint2 point = fo.GetItem(j2);
                LabelBox cm = point.bxpd();

                double jm = unu2 == 0 ? 0 : Math.Abs(point.bnrv()) / unu2;

                SizeF sf1 = MeasureSliceLabel(g, chart.axnq(), jt, j2, jm, len, size2, 0);
                d29 = SliceAngle(fo[j2].bnrv(), unu2);

                // Outer-ring labels follow their slice's explosion by moving the center they are
                // measured from.
                if (i == seriesList.Count - 1)
                {
                    double row0 = (360 - d28 - d29 / 2) * Math.PI / 180;
                    double shift = ru * fo[j2].bnsd() / 100;
                    double und2 = shift * Math.Cos(row0);
                    double und1 = shift * Math.Sin(row0);

                    ox = r.X + r.Width / 2.0 + und2;
                    oy = r.Y + r.Height / 2.0 - und1;
                }

                double rw2 = (360 - d28 - d29 / 2) * Math.PI / 180;

                // The label sits on the ring's middle circle; with the 50-pixel hole and 25-pixel
                // rings, the outer ring labels sit 87.5 pixels from the center.
                double row = r6 + i * r02 + r02 / 2;

                double z_ax2 = row * Math.Cos(rw2);
                double y_ax2 = row * Math.Sin(rw2);

                // Moved labels rotate by akwa() degrees unless bebt() is true and scale their
                // distance by akwb() / 500 unless bebu() is true.
                if (cm.ajdi() == LabelPosition.Moved)
                {
                    if (!cm.ajcz().bebt())
                    {
                        rw2 -= cm.ajcz().akwa() * Math.PI / 180;
                        rw2 %= 2 * Math.PI;
                    }
                    if (!cm.ajcz().bebu())
                    {
                        row += row * cm.ajcz().akwb() / 500;
                    }
                    z_ax2 = row * Math.Cos(rw2);
                    y_ax2 = row * Math.Sin(rw2);
                }

                z_ax2 = ox + z_ax2;
                y_ax2 = oy - y_ax2;

                // The box is centered on the computed point.
                z_ax2 -= sf1.Width / 2f;
                y_ax2 -= sf1.Height / 2f;

                RectangleF rl = new RectangleF((float)z_ax2, (float)y_ax2, sf1.Width, sf1.Height);
                DrawSliceLabel(g, chart, jt, j2, jm, rl, 0);

                d28 += d29;
            }
        }
    }

    /// <summary>
    /// Same rings as DrawDoughnut, but the outer radius is first shrunk by kpu() percent so
    /// exploded outer slices stay within r; the hole size is a percentage of that smaller radius.
    /// </summary>
    private static void DrawExplodedDoughnut(Canvas g, ChartContext chart, Rectangle r, IList seriesList)
    {
        ChartSeries3 first = (ChartSeries3)seriesList[0];
        int startAngle = first.koa();
        int holeSize = first.koc();

        double rx = r.Width / 2.0 / (1f + first.kpu() / 100f);
        double r6 = rx * holeSize / 100;

        double r02 = (rx - r6) / seriesList.Count;

        double ox = r.X + r.Width / 2.0;
        double oy = r.Y + r.Height / 2.0;

        double rz = r6;

        // Starts as the hole's circle around the true center.
        RectangleF rF = RectangleF.Empty;
        rF.X = (float)(ox - rz);
        rF.Y = (float)(oy - rz);
        rF.Width = (float)(2 * rz);
        rF.Height = (float)(2 * rz);

        for (int i = 0; i < seriesList.Count; i++)
        {
            ItemCollection7 sum = ((ChartSeries3)seriesList[i]).bwyn();

            double total = 0.0;
            for (int j = 0; j < sum.Count; j++)
            {
                total += Math.Abs(sum[j].bnrv());
            }

            double cv = startAngle - 90f;

            double um = 0.0;
            for (int j2 = 0; j2 < sum.Count; j2++)
            {
                DataPoint2 point = sum.GetItem(j2);

                // Zero-valued points are skipped without advancing the angle.
                if (sum[j2].bnrv() == 0)
                    continue;
                um = SliceAngle(sum[j2].bnrv(), total);
                if (um == 0) um = 0.001;

                // Only the outer ring is exploded, by rx * bnsd() / 100 along the slice middle.
                if (i == seriesList.Count - 1)
                {
                    double mid = (360 - cv - um / 2) * Math.PI / 180;
                    double shift = rx * point.bnsd() / 100;
                    double dx = shift * Math.Cos(mid);
                    double dy = shift * Math.Sin(mid);
                    ox = r.X + r.Width / 2.0 + dx;
                    oy = r.Y + r.Height / 2.0 - dy;

                    rF.X = (float)(ox - rz);
                    rF.Y = (float)(oy - rz);
                    rF.Width = (float)(2 * rz);
                    rF.Height = (float)(2 * rz);
                }

                // Path order as in DrawDoughnut: inner arc, end edge outward, reversed outer arc,
                // start edge inward, closed.
                GraphicsPath path = new GraphicsPath();
                RectangleF rF2r = ExportHelper.CopyRectangleF(rF);
                path.AddArc(rF2r, (float)cv, (float)um);

                double iB4 = (360 - cv - um) * Math.PI / 180;
                double alF2 = rz * Math.Cos(iB4);
                double rI15 = rz * Math.Sin(iB4);

                alF2 = ox + alF2;
                rI15 = oy - rI15;
                PointF pf = new PointF((float)alF2, (float)rI15);

                alF2 = (rz + r02) * Math.Cos(iB4);
                rI15 = (rz + r02) * Math.Sin(iB4);

                alF2 = ox + alF2;
                rI15 = oy - rI15;
                PointF pF = new PointF((float)alF2, (float)rI15);

                path.AddLine(pf, pF);

                RectangleF rf1r = ExportHelper.CopyRectangleF(rF);
                rf1r.X -= (float)r02;
                rf1r.Y -= (float)r02;
                rf1r.Width += 2f * (float)r02;
                rf1r.Height += 2f * (float)r02;

                path.AddArc(rf1r, (float)(cv + um), -(float)um);

                iB4 = (360 - cv) * Math.PI / 180;
                alF2 = rz * Math.Cos(iB4);
                rI15 = rz * Math.Sin(iB4);
                alF2 = ox + alF2;
                rI15 = oy - rI15;
                PointF pf2 = new PointF((float)alF2, (float)rI15);

                alF2 = (rz + r02) * Math.Cos(iB4);
                rI15 = (rz + r02) * Math.Sin(iB4);
                alF2 = ox + alF2;
                rI15 = oy - rI15;
                PointF pF2 = new PointF((float)alF2, (float)rI15);

                path.AddLine(pF2, pf2);
                path.CloseFigure();
                RectangleF rl = ImageTextHelper.GetPathBounds(path);

                Brush brush = BrushFactory.bvjk(point.bxpa(), rl);
                try
                {
                    g.lpn(brush, path);
                }
                finally
                {
                    if (brush != null)
                        brush.Dispose();
                }

                OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());
                try
                {
                    g.lpn(pen, path);
                }
                finally
                {
                    if (pen != null)
                        pen.Dispose();
                }

                // Stores the center and outer radius, the inner radius through bxoy, and the GDI+
                // start and end angles.
                point.bxox(new RectangleF(rf1r.X + rf1r.Width / 2f,
                    rf1r.Y + rf1r.Height / 2f,
                    rf1r.Width / 2f,
                    rf1r.Height / 2f));
                point.bxoy(rF2r.Width / 2f);

                point.bxox((float)cv);
                point.bxpg((float)(cv + um));

                cv += um;
            }
            // rz ends the loop at the outer radius, which the label width limit below uses.
            rz += r02;
            rF.X -= (float)r02;
            rF.Y -= (float)r02;
            rF.Width += 2f * (float)r02;
            rF.Height += 2f * (float)r02;
        }

        // Labels are measured from the true center, except on the outer ring where each slice's
        // explosion moves it.
        ox = r.X + r.Width / 2.0;
        oy = r.Y + r.Height / 2.0;

        float len;
        // When axnr().bebt() is true the width limit is the outer diameter, 2 * rz after the ring
        // loop.
        if (chart.axnr().bebt())
            len = (float)(2 * rz);
        else
            len = chart.cdjb * 0.2f;

        float size2 = chart.cdjc;
        for (int i = 0; i < seriesList.Count; i++)
        {
            ChartSeries3 current = (ChartSeries3)seriesList[i];
            int jt = current.bwzc();
            ItemCollection7 fo = current.bwyn();

            double d28 = startAngle - 90f;
            double d29 = 0.0;

            double unu2 = 0.0;
            for (int j = 0; j < fo.Count; j++)
            {
                unu2 += Math.Abs(fo[j].bnrv());
            }

            for (int j2 = 0; j2 < fo.Count; j2++)
            {
                DataPoint2 point = fo.GetItem(j2);
                LabelBox cm = point.bxpd();

                double jm = unu2 == 0 ? 0 : Math.Abs(point.bnrv()) / unu2;

                SizeF sf1 = MeasureSliceLabel(g, chart.axnq(), jt, j2, jm, len, size2, 0);
                d29 = SliceAngle(fo[j2].bnrv(), unu2);

                if (i == seriesList.Count - 1)
                {
                    double row0 = (360 - d28 - d29 / 2) * Math.PI / 180;
                    double shift = rx * fo[j2].bnsd() / 100;

                    double und2 = shift * Math.Cos(row0);
                    double und1 = shift * Math.Sin(row0);

                    ox = r.X + r.Width / 2.0 + und2;
                    oy = r.Y + r.Height / 2.0 - und1;
                }

                // Label radius is the middle of this series' ring.
                double row = r6 + i * r02 + r02 / 2;
                double rw2 = (360 - d28 - d29 / 2) * Math.PI / 180;

                double z_ax2 = row * Math.Cos(rw2);
                double y_ax2 = row * Math.Sin(rw2);

                // Moved labels are rotated and pushed outward by the same akwa() and akwb() rules
                // as DrawDoughnut.
                if (cm.ajdi() == LabelPosition.Moved)
                {
                    if (!cm.ajcz().bebt())
                    {
                        rw2 -= cm.ajcz().akwa() * Math.PI / 180;
                        rw2 %= 2 * Math.PI;
                    }
                    if (!cm.ajcz().bebu())
                    {
                        row += row * cm.ajcz().akwb() / 500;
                    }
                    z_ax2 = row * Math.Cos(rw2);
                    y_ax2 = row * Math.Sin(rw2);
                }

                z_ax2 = ox + z_ax2;
                y_ax2 = oy - y_ax2;

                z_ax2 -= sf1.Width / 2f;
                y_ax2 -= sf1.Height / 2f;

                RectangleF rl = new RectangleF((float)z_ax2, (float)y_ax2, sf1.Width, sf1.Height);
                DrawSliceLabel(g, chart, jt, j2, jm, rl, 0);

                d28 += d29;
            }
        }
    }

    /// <summary>
    /// Lays out the labels of a plain or exploded pie and may shrink r, which the caller then uses
    /// as the pie's rectangle. DrawLabels only computes label rectangles; nothing is drawn here.
    /// Labels are placed, then when axnr().bebt() is true r shrinks by how far non-overlapping
    /// labels stick out, and finally up to ten rounds move and spread overlapping groups.
    /// </summary>
    internal static void LayoutAndDrawSeries(Canvas g, ChartContext chart, ref Rectangle r, ChartSeries3 series)
    {
        // First placement in the full rectangle, giving MeasureLabelInset positions to measure.
        DrawLabels(g, chart, r, series);

        ArrayList overlaps;

        if (series.bwyd().axnr().bebt())
        {
            float val = 0;
            // The inset is capped at 30 percent of the width; a 300-pixel rectangle can lose at
            // most 90 pixels on each side.
            val = MeasureLabelInset(r, series);
            if (val > r.Width * 0.3f)
                val = r.Width * 0.3f;

            RectangleF dataRect = new RectangleF();
            dataRect.X = r.X + val;
            dataRect.Width = r.Width - 2f * val;

            dataRect.Y = r.Y + val;
            dataRect.Height = r.Height - 2f * val;
            // A trial placement in the inset rectangle, used only to find which labels overlap
            // there.
            PlaceLabels(g, chart, dataRect, series);

            overlaps = FindOverlaps(series, r);

            // Labels are placed again in the full rectangle, so the overflow below is measured
            // against r with the overlap groups from the trial layout.
            DrawLabels(g, chart, r, series);

            // Labels that sit in an overlap group are left out, since they will be moved later;
            // the largest overflow of the rest decides the shrink.
            float overflow = 0f;
            for (int i = 0; i < series.bwyn().Count; i++)
            {
                bool found = false;

                for (int j1 = 0; j1 < overlaps.Count; j1++)
                {
                    ArrayList group = (ArrayList)overlaps[j1];
                    for (int j2 = 0; j2 < group.Count; j2++)
                    {
                        if ((int)group[j2] == i)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                        break;
                }

                if (!found)
                {
                    LabelBox fc = series.bwyn().GetItem(i).bxpd();

                    // BestFit and OutsideEnd labels are measured at their placed box, Moved labels
                    // at ajcd, the outside position before their manual move.
                    if (fc.ajdi() == LabelPosition.BestFit || fc.ajdi() == LabelPosition.OutsideEnd)
                    {
                        ExpandOverflow(r, fc.ajce, ref overflow);
                    }
                    else if (fc.ajdi() == LabelPosition.Moved)
                    {
                        ExpandOverflow(r, fc.ajcd, ref overflow);
                    }
                }
            }

            // Same 30 percent cap; r then loses that amount on every side, so with an overflow of
            // 12 a 300 by 300 rectangle becomes 276 by 276.
            if (overflow > r.Width * 0.3f)
                overflow = r.Width * 0.3f;
            r.X += (int)overflow;
            r.Width -= (int)(overflow * 2f);

            r.Y += (int)overflow;
            r.Height -= (int)(overflow * 2f);
        }

        // Final placement in the possibly smaller rectangle; every later step adjusts these boxes.
        DrawLabels(g, chart, r, series);

        // Moved labels receive leader points measured from their final boxes; half the width
        // stands in as the radius.
        SetLeaderPoints(series, r.Width / 2f);

        overlaps = FindOverlaps(series, r);

        // At most ten rounds, stopping early when no overlap groups remain.
        for (int i = 0; i < 10 && overlaps.Count > 0; i++)
        {
            // Overlapping labels without leader points are first moved beside their anchors.
            MoveOverlappingLabels(series, r.Width / 2f, overlaps);
            // Deep copies of the groups are taken before spreading and later passed to
            // ResetLeaderPoints.
            ArrayList copies = new ArrayList();
            for (int j1 = 0; j1 < overlaps.Count; j1++)
            {
                ArrayList group = (ArrayList)overlaps[j1];

                ArrayList copy = new ArrayList();
                for (int j2 = 0; j2 < group.Count; j2++)
                {
                    copy.Add(group[j2]);
                }
                copies.Add(copy);
            }

            ArrayList reset = new ArrayList();
            // Spreads each group; labels listed in reset get their placed box back and lose their
            // leader points.
            SpreadGroups(series, overlaps, r, r, reset);
            // Members of the copied groups not listed in reset get leader points rebuilt from
            // their new boxes.
            ResetLeaderPoints(series, r.Width / 2f, copies, reset);

            overlaps = FindOverlaps(series, r);

            int overlapCount = 0;
            foreach (ArrayList group in overlaps)
            {
                overlapCount += group.Count;
            }

            // The loop also stops when the reset list's size equals the summed size of the
            // remaining groups.
            if (reset.Count == overlapCount)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Converts the rectangle and measures how far labels overflow it.
    /// </summary>
    internal static float MeasureLabelInset(Rectangle r, ChartSeries3 series)
    {
        RectangleF area = new RectangleF(r.X, r.Y, r.Width, r.Height);

        return MeasureLabelPadding(area, series);
    }

    /// <summary>
    /// Returns the largest distance by which any label that is in no overlap group sticks out past
    /// dataRect on any side, or 0 when none does. A box whose right edge is at 215 against a right
    /// edge of 200 gives 15.
    /// </summary>
    internal static float MeasureLabelPadding(RectangleF dataRect, ChartSeries3 series)
    {
        ArrayList overlaps = FindOverlaps(series, dataRect);

        float val = 0;
        for (int i = 0; i < series.bwyn().Count; i++)
        {
            bool found = false;

            for (int j1 = 0; j1 < overlaps.Count; j1++)
            {
                ArrayList group = (ArrayList)overlaps[j1];
                for (int j2 = 0; j2 < group.Count; j2++)
                {
                    if ((int)group[j2] == i)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                    break;
            }

            if (!found)
            {
                LabelBox fc = series.bwyn().GetItem(i).bxpd();

                // BestFit and OutsideEnd labels are tested at their placed box, Moved labels at
                // ajcd, their unmoved outside box.
                if (fc.ajdi() == LabelPosition.BestFit || fc.ajdi() == LabelPosition.OutsideEnd)
                {
                    ExpandOverflow(dataRect, fc.ajce, ref val);
                }
                else if (fc.ajdi() == LabelPosition.Moved)
                {
                    ExpandOverflow(dataRect, fc.ajcd, ref val);
                }
            }
        }

        return val;
    }

    /// <summary>
    /// Only computes label rectangles, through PlaceLabels; nothing is drawn.
    /// </summary>
    internal static void DrawLabels(Canvas g, ChartContext chart, Rectangle bounds, ChartSeries3 series)
    {
        RectangleF area = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        PlaceLabels(g, chart, area, series);
    }

    /// <summary>
    /// Computes each point's label box for a pie filling r's width and stores it in ajce and ajcf,
    /// the slice middle in ajcs, and the rim anchor in ajcp. Angles are in the counter-clockwise
    /// convention, starting at 90 - koa() and falling by each sweep, so with koa() of 0 the middles
    /// run from 90 down toward -270.
    /// </summary>
    internal static void PlaceLabels(Canvas g, ChartContext chart, RectangleF r, ChartSeries3 series)
    {
        int seriesIndex = series.bwzc();

        ItemCollection7 points = series.bwyn();
        double total = 0.0;
        for (int i = 0; i < points.Count; i++)
        {
            total += Math.Abs(points[i].bnrv());
        }

        double cx = r.X + r.Width / 2.0;
        double cy = r.Y + r.Height / 2.0;

        double angle = 90f - series.koa();

        double sweep = 0.0;

        for (int i = 0; i < points.Count; i++)
        {
            DataPoint2 point = points.GetItem(i);
            LabelBox label = point.bxpd();

            // The width limit for the label text is 17.5 percent of cdjb when akvs().aedk() is
            // true, 20 percent otherwise; the height limit is cdjc.
            float maxWidth;
            if (label.ajcz().akvs().aedk())
                maxWidth = chart.cdjb * 0.175f;
            else
                maxWidth = chart.cdjb * 0.2f;

            float maxHeight = chart.cdjc;

            // share is the fraction of the absolute total; a zero total gives 0.
            double share = total == 0 ? 0 : Math.Abs(points[i].bnrv()) / total;
            SizeF size = MeasureSliceLabel(g, chart.axnq(), seriesIndex, i, share, maxWidth, maxHeight, 0);

            sweep = SliceAngle(points[i].bnrv(), total);

            // The middle stays in degrees for the offset helpers and goes to radians for
            // placement; the modulo keeps it above -360.
            double mid = (angle - sweep / 2.0) % 360;
            double rad = mid * Math.PI / 180;
            label.ajcs = rad;

            double explode = point.bnsd() / 100f;
            double radius;

            // When addw() is Pie the radius is the full half-width; otherwise it is shrunk by the
            // slice's own explosion so the moved slice still fits.
            if (chart.addw() == ChartType2.Pie)
                radius = r.Width / 2.0;
            else
                radius = r.Width / 2.0 / (1 + explode);

            double offset = radius * explode;

            // The anchor is on the moved slice's rim: (1 + explosion) times the radius along the
            // middle, y flipped for the screen.
            double ax = (explode + 1) * radius * Math.Cos(rad);
            double ay = (explode + 1) * radius * Math.Sin(rad);
            label.ajcp = new PointF((float)(cx + ax), (float)(cy - ay));

            double lx = 0;
            double ly = 0;
            double dist;

            switch (label.ajdi())
            {
                // Center: half a radius out plus the explosion, with the box centered; the added
                // half height becomes a centered box after the y flip.
                case LabelPosition.Center:
                    dist = offset + radius * 0.5;
                    lx = dist * Math.Cos(rad);
                    ly = dist * Math.Sin(rad);
                    lx -= size.Width / 2f;
                    ly += size.Height / 2f;
                    break;
                // InsideEnd: 97 percent of the radius out, pulled inward by OffsetInsideLabel.
                case LabelPosition.InsideEnd:
                    dist = offset + radius * 0.97;
                    lx = dist * Math.Cos(rad);
                    ly = dist * Math.Sin(rad);
                    OffsetInsideLabel(ref lx, ref ly, mid, size);
                    break;
                // Every other position, BestFit and OutsideEnd included, starts 3 percent outside
                // the rim and is pushed outward by OffsetOutsideLabel.
                default:
                    dist = offset + radius * 1.03;
                    lx = dist * Math.Cos(rad);
                    ly = dist * Math.Sin(rad);
                    OffsetOutsideLabel(ref lx, ref ly, mid, size);
                    // ajcd records this outside box before any manual move; the overflow measures
                    // use it for Moved labels.
                    label.ajcd = new RectangleF((float)(cx + lx), (float)(cy - ly), size.Width, size.Height);
                    // A Moved label rotates clockwise by akwa() degrees unless bebt() is true and
                    // moves out by akwb() / 500 of the radius unless bebu() is true.
                    if (label.ajdi() == LabelPosition.Moved)
                    {
                        if (!label.ajcz().bebt())
                        {
                            rad -= label.ajcz().akwa() * Math.PI / 180;
                            rad %= 2 * Math.PI;
                        }
                        if (!label.ajcz().bebu())
                        {
                            dist += radius * label.ajcz().akwb() / 500;
                        }
                        lx = dist * Math.Cos(rad);
                        ly = dist * Math.Sin(rad);
                        OffsetOutsideLabel(ref lx, ref ly, mid, size);
                    }
                    break;
            }

            // Offsets were measured with y up; adding to the center with y subtracted gives the
            // box's top-left on screen.
            lx = cx + lx;
            ly = cy - ly;

            RectangleF rect = new RectangleF((float)lx, (float)ly, size.Width, size.Height);
            angle -= sweep;
            // ajce is the box later steps move; ajcf keeps this placement so SpreadGroups can
            // restore it.
            label.ajce = rect;
            label.ajcf = rect;
        }
    }

    /// <summary>
    /// Moves a label's top-left, given as an offset with y up, so the box lies outside the pie on
    /// the side the angle points to. Angles are in degrees, counter-clockwise, from 90 down to
    /// -360. Near the top and bottom the box slides gradually across its own width, on the left it
    /// shifts fully left, and on the right it is left unshifted.
    /// </summary>
    private static void OffsetOutsideLabel(ref double x, ref double y, double angle, SizeF size)
    {
        double margin = 17.5;
        double span = 2 * margin;

        // Around the bottom (-90 plus or minus 17.5) the shift grows from 0 to the full width: -90
        // moves the box left by half its width, centering it under the anchor.
        if (angle <= -90 + margin && angle >= -90 - margin)
        {
            x = x - (-90 + margin - angle) * size.Width / span;
        }
        else if (angle <= -90 - margin && angle >= -270 + margin)
        {
            // Left side: the box moves its full width left so it ends at the anchor.
            x = x - size.Width;
        }
        else if (angle <= -270 + margin && angle >= -270 - margin)
        {
            // Around the top (-270 plus or minus 17.5) the shift falls back from the full width to
            // 0.
            x = x - (angle - (-270 - margin)) * size.Width / span;
        }
        else if (angle >= 90 - margin && angle <= 90)
        {
            // The top seen from the other side, 72.5 to 90 degrees: 90 gives half the width,
            // matching -270.
            x = x - (angle - (90 - margin)) * size.Width / span;
        }

        // Vertical placement, where adding height lifts the box after the y flip. On the left it
        // slides from below the anchor at -135 to centered at -180 to above at -225.
        if (angle <= -135 && angle >= -225)
        {
            y = y + (-135 - angle) * size.Height / 90;
        }
        else if (angle <= -225 && angle >= -315 || angle <= 90 && angle >= 45)
        {
            // Upper arcs put the box fully above the anchor; lower arcs, -45 to -135, leave it
            // below.
            y = y + size.Height;
        }
        else if (angle < -315 && angle >= -360)
        {
            // From -315 to -360 the right side wraps: -315 gives the full height and -360 half of
            // it, matching 0 degrees.
            y = y + (angle + 405) * size.Height / 90;
        }
        else if (angle <= 45 && angle >= -45)
        {
            // Right side: -45 gives 0, 0 gives half the height, 45 the full height.
            y = y + (angle + 45) * size.Height / 90;
        }
    }

    /// <summary>
    /// The inward counterpart of OffsetOutsideLabel: moves the box so it lies inside the rim at the
    /// given angle, in the same counter-clockwise degree convention. Right-side labels shift their
    /// full width left and lower-half labels their full height up, with gradual slides in 45-degree
    /// bands around the four axis directions.
    /// </summary>
    private static void OffsetInsideLabel(ref double x, ref double y, double angle, SizeF size)
    {
        // Around the bottom the shift grows from 0 at -112.5 to the full width at -67.5, with half
        // at -90.
        if (angle >= -112.5 && angle <= -67.5)
        {
            x = x - (angle + 112.5) * size.Width / 45;
        }
        else if (angle >= -292.5 && angle <= -247.5)
        {
            // Around the top the shift grows from 0 at -247.5 to the full width at -292.5, with
            // half at -270.
            x = x - (-247.5 - angle) * size.Width / 45;
        }
        else if (angle > 67.5 && angle <= 90)
        {
            // The top seen from the positive side: 90 degrees gives half the width, matching -270.
            x = x - (112.5 - angle) * size.Width / 45;
        }
        else if (angle >= -67.5 && angle <= 67.5 || angle <= -292.5)
        {
            // Right side and angles below -292.5: the box moves its full width left, toward the
            // center.
            x = x - size.Width;
        }

        // Around the right axis the lift slides from the full height at -22.5 to 0 at 22.5,
        // centering the box at 0.
        if (angle <= 22.5 && angle >= -22.5)
        {
            y = y + (22.5 - angle) * size.Height / 45;
        }
        else if (angle <= -337.5)
        {
            // Below -337.5 the right axis wraps: -360 gives half the height, matching 0 degrees.
            y = y + (-337.5 - angle) * size.Height / 45;
        }
        else if (angle >= -202.5 && angle <= -157.5)
        {
            // Around the left axis the lift grows from 0 at -202.5 to the full height at -157.5.
            y = y + (angle + 202.5) * size.Height / 45;
        }
        else if (angle >= -157.5 && angle <= -22.5)
        {
            // Lower half: the box is lifted its full height so it sits above the anchor, inside
            // the rim.
            y = y + size.Height;
        }
    }

    /// <summary>
    /// Gives Moved labels leader points when koh() is true: the end ajcr at the middle of the box's
    /// left side, or of its right side when ajej() is true, and the elbow ajcq one leader length
    /// further out. A radius of 100 puts the elbow 5 pixels from the box.
    /// </summary>
    private static void SetLeaderPoints(ChartSeries3 series, double radius)
    {
        ItemCollection7 points = series.bwyn();
        double leader = radius * LeaderLengthRatio;

        if (series.koh())
        {
            for (int i = 0; i < points.Count; i++)
            {
                if (points.GetItem(i).bxpd().ajdi() == LabelPosition.Moved)
                {
                    LabelBox label = points.GetItem(i).bxpd();
                    label.ajct = true;
                    // Labels that already have an elbow point keep it.
                    if (label.ajcq.IsEmpty)
                    {
                        if (!label.ajej())
                        {
                            label.ajcr = new PointF(label.ajce.X, label.ajce.Y + label.ajce.Height / 2f);
                            label.ajcq = new PointF(label.ajce.X - (float)leader, label.ajcr.Y);
                        }
                        else
                        {
                            label.ajcr = new PointF(label.ajce.Right, label.ajce.Top + label.ajce.Height / 2f);
                            label.ajcq = new PointF(label.ajce.Right + (float)leader, label.ajcr.Y);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places each label of each overlap group beside its anchor, unless it already has an elbow
    /// point, and gives it leader points. The box goes leader + step * |cos| to the right of the
    /// anchor, or the mirror to the left when ajej() is true, and its middle sits step * |sin|
    /// below the anchor when ajek() is true, above otherwise.
    /// </summary>
    private static void MoveOverlappingLabels(ChartSeries3 series, double radius, ArrayList groups)
    {
        double leader = radius * LeaderLengthRatio;
        // The extra step equals the leader length; with a radius of 100 and a middle of 0, the
        // box's left edge lands 10 pixels right of the anchor.
        double step = leader;
        for (int i = 0; i < groups.Count; i++)
        {
            ArrayList group = (ArrayList)groups[i];
            for (int j = 0; j < group.Count; j++)
            {
                LabelBox label = series.bwyn().GetItem((int)group[j]).bxpd();
                label.ajct = true;
                if (label.ajcq.IsEmpty)
                {
                    if (!label.ajej())
                    {
                        label.ajce.X = (float)(label.ajcp.X + leader + step * Math.Abs(Math.Cos(label.ajcs)));
                    }
                    else
                    {
                        label.ajce.X = (float)(label.ajcp.X - label.ajce.Width - leader - step * Math.Abs(Math.Cos(label.ajcs)));
                    }
                    if (label.ajek())
                    {
                        label.ajce.Y = (float)(label.ajcp.Y + step * Math.Abs(Math.Sin(label.ajcs)) - label.ajce.Height / 2f);
                    }
                    else
                    {
                        label.ajce.Y = (float)(label.ajcp.Y - step * Math.Abs(Math.Sin(label.ajcs)) - label.ajce.Height / 2f);
                    }
                    // Leader points are rebuilt from the new box, on the side facing the anchor.
                    if (!label.ajej())
                    {
                        label.ajcr = new PointF(label.ajce.X, label.ajce.Y + label.ajce.Height / 2f);
                        label.ajcq = new PointF(label.ajce.X - (float)leader, label.ajcr.Y);
                    }
                    else
                    {
                        label.ajcr = new PointF(label.ajce.Right, label.ajce.Top + label.ajce.Height / 2f);
                        label.ajcq = new PointF(label.ajce.Right + (float)leader, label.ajcr.Y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds leader points from the current boxes for every group member not listed in excluded,
    /// overwriting any earlier points.
    /// </summary>
    private static void ResetLeaderPoints(ChartSeries3 series, double radius, ArrayList groups, ArrayList excluded)
    {
        double leader = radius * LeaderLengthRatio;
        for (int i = 0; i < groups.Count; i++)
        {
            ArrayList group = (ArrayList)groups[i];
            for (int j = 0; j < group.Count; j++)
            {
                // A linear search; k reaches excluded.Count only when the index is absent from the
                // list.
                int k = 0;
                for (; k < excluded.Count; k++)
                {
                    if ((int)group[j] == (int)excluded[k])
                    {
                        break;
                    }
                }
                if (k == excluded.Count)
                {
                    LabelBox label = series.bwyn().GetItem((int)group[j]).bxpd();
                    if (!label.ajej())
                    {
                        label.ajcr = new PointF(label.ajce.X, label.ajce.Y + label.ajce.Height / 2f);
                        label.ajcq = new PointF(label.ajce.X - (float)leader, label.ajcr.Y);
                    }
                    else
                    {
                        label.ajcr = new PointF(label.ajce.Right, label.ajce.Top + label.ajce.Height / 2f);
                        label.ajcq = new PointF(label.ajce.Right + (float)leader, label.ajcr.Y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spreads every group in turn, then returns every label listed in reset to its first placed
    /// box, ajcf, and clears its leader points.
    /// </summary>
    private static void SpreadGroups(ChartSeries3 series, ArrayList groups, Rectangle bounds, Rectangle area, ArrayList reset)
    {
        for (int i = 0; i < groups.Count; i++)
        {
            ArrayList group = (ArrayList)groups[i];
            SpreadGroup(series, group, bounds, area, reset);
        }

        for (int i = 0; i < reset.Count; i++)
        {
            LabelBox label = series.bwyn().GetItem((int)reset[i]).bxpd();
            label.ajce = label.ajcf;
            label.ajcr = PointF.Empty;
            label.ajcq = PointF.Empty;
        }
    }

    /// <summary>
    /// Spreads one group of mutually overlapping labels inside axml of the series' chart. The
    /// group's indices are put in slice order, the middle label is nudged, and the others are
    /// pushed away from it one after another. Which directions are used depends on the middle
    /// label's ajel() value. Finally every box in the group is clamped into axml.
    /// </summary>
    private static void SpreadGroup(ChartSeries3 series, ArrayList group, Rectangle bounds, Rectangle area, ArrayList reset)
    {
        Rectangle plot = series.bwyd().axml;
        // A single label has nothing to separate from.
        if (group.Count <= 1)
        {
            return;
        }

        // Pixels left between pushed boxes.
        float gap = 2f;
        // Builds a run of indices that follow on from the group's first index; a jump is allowed
        // only when every label skipped over has an empty box.
        ArrayList run = new ArrayList();
        run.Add(group[0]);

        int k = 1;
        for (; k < group.Count; k++)
        {
            int last = (int)run[run.Count - 1];
            int current = (int)group[k];
            if (current == last + 1)
            {
                run.Add(group[k]);
            }
            else
            {
                int j = last + 1;
                for (; j < current; j++)
                {
                    LabelBox between = series.bwyn().GetItem(j).bxpd();
                    if (between.ajce.Width != 0f && between.ajce.Height != 0f)
                    {
                        break;
                    }
                }
                // A skipped label with a real box ends the run; k then marks the first index that
                // does not follow on.
                if (j != current)
                {
                    break;
                }
                run.Add(group[k]);
            }
        }

        ArrayList ordered = new ArrayList();
        // When the run covers the whole group the order stays sorted; otherwise the rest comes
        // first, so a cluster that wraps from the last slices to the first is ordered around the
        // circle. With nine labelled points, group {0, 1, 7, 8} becomes {7, 8, 0, 1}.
        if (k == group.Count)
        {
            ordered.AddRange(group);
        }
        else
        {
            for (int i = k; i < group.Count; i++)
            {
                ordered.Add(group[i]);
            }
            ordered.AddRange(run);
        }

        // With two labels the first is the middle, so the second is pushed away from it.
        int middle = ordered.Count / 2;
        if (ordered.Count == 2)
        {
            middle = 0;
        }

        ItemCollection7 points = series.bwyn();
        LabelBox label;
        // Each ajel() value from 1 to 8 selects a fixed pattern of nudges and pushes; any other
        // value leaves the boxes unmoved before the final clamp.
        switch (points.GetItem((int)ordered[middle]).bxpd().ajel())
        {
            // Pattern 1: the middle moves up half its height and right half its width within axml;
            // earlier labels are pushed left past their neighbour and up a full height, later ones
            // pushed below their neighbour and right.
            case 1:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajce.Y > plot.Y)
                {
                    if (label.ajce.Y - label.ajce.Height / 2f > plot.Y)
                        label.ajce.Y -= label.ajce.Height / 2f;
                    else
                        label.ajce.Y = plot.Y;
                }
                if (label.ajce.Right < plot.Right)
                {
                    if (label.ajce.Right + label.ajce.Width / 2f < plot.Right)
                        label.ajce.X += label.ajce.Width / 2f;
                    else
                        label.ajce.X = plot.Right - label.ajce.Width;
                }
                // Each push measures the current gap or overlap to the previous box and moves by
                // it plus the gap, so neighbouring boxes end up touching with 2 pixels between
                // them.
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.X - other.ajce.Right);
                    other.ajce.X -= shift + gap;
                    label = other;
                    if (label.ajce.Y > plot.Y)
                    {
                        if (label.ajce.Y - label.ajce.Height > plot.Y)
                            label.ajce.Y -= label.ajce.Height;
                        else
                            label.ajce.Y = plot.Y;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                    other.ajce.Y += shift + gap;
                    label = other;
                    if (label.ajce.Right < plot.Right)
                    {
                        if (label.ajce.Right + label.ajce.Width / 2f < plot.Right)
                            label.ajce.X += label.ajce.Width / 2f;
                        else
                            label.ajce.X = plot.Right - label.ajce.Width;
                    }
                }
                break;
            // Pattern 2: every label first moves right by half its width within axml; earlier
            // labels are then stacked above the middle and later ones below it.
            case 2:
                for (int i = 0; i < ordered.Count; i++)
                {
                    label = points.GetItem((int)ordered[i]).bxpd();
                    if (label.ajce.Right < plot.Right)
                    {
                        if (label.ajce.Right + label.ajce.Width / 2f < plot.Right)
                            label.ajce.X += label.ajce.Width / 2f;
                        else
                            label.ajce.X = plot.Right - label.ajce.Width;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                    other.ajce.Y -= shift + gap;
                    label = other;
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                    other.ajce.Y += shift + gap;
                    label = other;
                }
                break;
            // Pattern 3: the middle moves down and right by half its size; earlier labels are
            // stacked above it and nudged right, later ones stacked below it.
            case 3:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajce.Bottom < plot.Bottom)
                {
                    if (label.ajce.Bottom + label.ajce.Height / 2f < plot.Bottom)
                        label.ajce.Y += label.ajce.Height / 2f;
                    else
                        label.ajce.Y = plot.Bottom - label.ajce.Height;
                }
                if (label.ajce.Right < plot.Right)
                {
                    if (label.ajce.Right + label.ajce.Width / 2f < plot.Right)
                        label.ajce.X += label.ajce.Width / 2f;
                    else
                        label.ajce.X = plot.Right - label.ajce.Width;
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                    other.ajce.Y -= shift + gap;
                    label = other;
                    if (label.ajce.Right < plot.Right)
                    {
                        if (label.ajce.Right + label.ajce.Width / 2f < plot.Right)
                            label.ajce.X += label.ajce.Width / 2f;
                        else
                            label.ajce.X = plot.Right - label.ajce.Width;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                    other.ajce.Y += shift + gap;
                    label = other;
                }
                break;
            // Pattern 4: the middle moves down by its full height, and first moves left half its
            // width when ajcs is above -pi / 2 and there are more than two labels; the others are
            // lined up sideways from it and then spread down toward the bottom of axml.
            case 4:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajcs > -Math.PI / 2 && ordered.Count > 2)
                {
                    label.ajce.X -= label.ajce.Width / 2f;
                }
                if (label.ajce.Bottom < plot.Bottom)
                {
                    if (label.ajce.Bottom + label.ajce.Height < plot.Bottom)
                        label.ajce.Y += label.ajce.Height;
                    else
                        label.ajce.Y = plot.Bottom - label.ajce.Height;
                }
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Right - other.ajce.X);
                    other.ajce.X += shift + gap;
                    label = other;
                }
                // With at least two labels before the middle, the space between the last of them
                // and the bottom of axml is split into equal steps; each label moves either past
                // its neighbour plus the gap or by one step.
                if (middle >= 2)
                {
                    float spacing = plot.Bottom - points.GetItem((int)ordered[middle - 1]).bxpd().ajce.Bottom;
                    spacing /= middle - 1;
                    label = points.GetItem((int)ordered[0]).bxpd();
                    for (int i = 1; i < middle; i++)
                    {
                        LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                        float distance = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                        if (distance < spacing)
                            other.ajce.Y += distance + gap;
                        else if (spacing > 0f)
                            other.ajce.Y += spacing;
                        label = other;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.X - other.ajce.Right);
                    other.ajce.X -= shift + gap;
                    label = other;
                }
                // The same spreading for the labels after the middle, walked back from the last
                // one toward the middle.
                if (ordered.Count - (middle + 1) >= 2)
                {
                    label = points.GetItem((int)ordered[ordered.Count - 1]).bxpd();
                    float spacing = plot.Bottom - points.GetItem((int)ordered[middle + 1]).bxpd().ajce.Bottom;
                    spacing /= ordered.Count - middle - 2;
                    for (int i = ordered.Count - 2; i > middle; i--)
                    {
                        LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                        float distance = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                        if (distance < spacing)
                            other.ajce.Y += distance + gap;
                        else if (spacing > 0f)
                            other.ajce.Y += spacing;
                        label = other;
                    }
                }
                break;
            // Pattern 5: the middle moves down and left by half its size; earlier labels are
            // pushed right of their neighbour and lowered, later ones pushed above and moved left.
            case 5:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajce.Bottom < plot.Bottom)
                {
                    if (label.ajce.Bottom + label.ajce.Height / 2f < plot.Bottom)
                        label.ajce.Y += label.ajce.Height / 2f;
                    else
                        label.ajce.Y = plot.Bottom - label.ajce.Height;
                }
                if (label.ajce.X > plot.X)
                {
                    if (label.ajce.X - label.ajce.Width / 2f > plot.X)
                        label.ajce.X -= label.ajce.Width / 2f;
                    else
                        label.ajce.X = plot.X;
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Right - other.ajce.X);
                    other.ajce.X += shift + gap;
                    label = other;
                    if (label.ajce.Bottom < plot.Bottom)
                    {
                        if (label.ajce.Bottom + label.ajce.Height < plot.Bottom)
                            label.ajce.Y += label.ajce.Height;
                        else
                            label.ajce.Y = plot.Bottom - label.ajce.Height;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                    other.ajce.Y -= shift + gap;
                    label = other;
                    if (label.ajce.X > plot.X)
                    {
                        if (label.ajce.X - label.ajce.Width > plot.X)
                            label.ajce.X -= label.ajce.Width;
                        else
                            label.ajce.X = plot.X;
                    }
                }
                break;
            // Pattern 6: every label first moves left by half its width within axml; later labels
            // are stacked above the middle and earlier ones below it.
            case 6:
                for (int i = 0; i < ordered.Count; i++)
                {
                    label = points.GetItem((int)ordered[i]).bxpd();
                    if (label.ajce.X > plot.X)
                    {
                        if (label.ajce.X - label.ajce.Width / 2f > plot.X)
                            label.ajce.X -= label.ajce.Width / 2f;
                        else
                            label.ajce.X = plot.X;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                    other.ajce.Y -= shift + gap;
                    label = other;
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                    other.ajce.Y += shift + gap;
                    label = other;
                }
                break;
            // Pattern 7: the middle moves up and left by half its size; earlier labels are stacked
            // below it and moved left, later ones pushed right and raised.
            case 7:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajce.Y > plot.Y)
                {
                    if (label.ajce.Y - label.ajce.Height / 2f > plot.Y)
                        label.ajce.Y -= label.ajce.Height / 2f;
                    else
                        label.ajce.Y = plot.Y;
                }
                if (label.ajce.X > plot.X)
                {
                    if (label.ajce.X - label.ajce.Width / 2f > plot.X)
                        label.ajce.X -= label.ajce.Width / 2f;
                    else
                        label.ajce.X = plot.X;
                }
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Bottom - other.ajce.Y);
                    other.ajce.Y += shift + gap;
                    label = other;
                    if (label.ajce.X > plot.X)
                    {
                        if (label.ajce.X - label.ajce.Width > plot.X)
                            label.ajce.X -= label.ajce.Width;
                        else
                            label.ajce.X = plot.X;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Right - other.ajce.X);
                    other.ajce.X += shift + gap;
                    label = other;
                    if (label.ajce.Y > plot.Y)
                    {
                        if (label.ajce.Y - label.ajce.Height > plot.Y)
                            label.ajce.Y -= label.ajce.Height;
                        else
                            label.ajce.Y = plot.Y;
                    }
                }
                break;
            // Pattern 8: the middle moves up by its full height, and first right by half its width
            // when ajcs lies between -3pi/2 and 0 with more than two labels; the others are lined
            // up sideways and then spread up toward the top of axml.
            case 8:
                label = points.GetItem((int)ordered[middle]).bxpd();
                if (label.ajcs < 0 && label.ajcs > -3 * Math.PI / 2 && ordered.Count > 2)
                {
                    label.ajce.X += label.ajce.Width / 2f;
                }
                if (label.ajce.Y > plot.Y)
                {
                    if (label.ajce.Y - label.ajce.Height > plot.Y)
                        label.ajce.Y -= label.ajce.Height;
                    else
                        label.ajce.Y = plot.Y;
                }
                for (int i = middle - 1; i >= 0; i--)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.X - other.ajce.Right);
                    other.ajce.X -= shift + gap;
                    label = other;
                }
                // The space between the top of axml and the label just before the middle is split
                // into equal steps for the earlier labels.
                if (middle >= 2)
                {
                    float spacing = points.GetItem((int)ordered[middle - 1]).bxpd().ajce.Y - plot.Y;
                    spacing /= middle - 1;
                    label = points.GetItem((int)ordered[0]).bxpd();
                    for (int i = 1; i < middle; i++)
                    {
                        LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                        float distance = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                        if (distance < spacing)
                            other.ajce.Y -= distance + gap;
                        else if (spacing > 0f)
                            other.ajce.Y -= spacing;
                        label = other;
                    }
                }
                label = points.GetItem((int)ordered[middle]).bxpd();
                for (int i = middle + 1; i < ordered.Count; i++)
                {
                    LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                    float shift = Math.Abs(label.ajce.Right - other.ajce.X);
                    other.ajce.X += shift + gap;
                    label = other;
                }
                // Same upward spreading for the labels after the middle, walked back from the last
                // one.
                if (ordered.Count - (middle + 1) >= 2)
                {
                    label = points.GetItem((int)ordered[ordered.Count - 1]).bxpd();
                    float spacing = points.GetItem((int)ordered[middle + 1]).bxpd().ajce.Y - plot.Y;
                    spacing /= ordered.Count - middle - 2;
                    for (int i = ordered.Count - 2; i > middle; i--)
                    {
                        LabelBox other = points.GetItem((int)ordered[i]).bxpd();
                        float distance = Math.Abs(label.ajce.Y - other.ajce.Bottom);
                        if (distance < spacing)
                            other.ajce.Y -= distance + gap;
                        else if (spacing > 0f)
                            other.ajce.Y -= spacing;
                        label = other;
                    }
                }
                break;
        }

        // Final clamp keeps each box inside axml, left and top first; a box wider or taller than
        // axml ends flush with its right or bottom edge.
        for (int i = 0; i < ordered.Count; i++)
        {
            label = points.GetItem((int)ordered[i]).bxpd();
            if (label.ajce.X < plot.X)
            {
                label.ajce.X = plot.X;
            }
            if (label.ajce.Y < plot.Y)
            {
                label.ajce.Y = plot.Y;
            }
            if (label.ajce.Right > plot.Right)
            {
                label.ajce.X = plot.Right - label.ajce.Width;
            }
            if (label.ajce.Bottom > plot.Bottom)
            {
                label.ajce.Y = plot.Bottom - label.ajce.Height;
            }
        }
    }

    /// <summary>
    /// Overlap test on copies inflated by gap / 2 on every side; a zero-size box never overlaps.
    /// With gap -2, boxes spanning x 0–10 and 10–20 shrink to 1–9 and 11–19 and do not overlap;
    /// with gap 0.6 they grow to -0.3–10.3 and 9.7–20.3 and do.
    /// </summary>
    private static bool Overlaps(RectangleF first, RectangleF second, float gap)
    {
        RectangleF a = new RectangleF(first.X, first.Y, first.Width, first.Height);
        RectangleF b = new RectangleF(second.X, second.Y, second.Width, second.Height);
        if (a.Width == 0f || a.Height == 0f || b.Width == 0f || b.Height == 0f)
        {
            return false;
        }

        a.Inflate(gap / 2f, gap / 2f);
        b.Inflate(gap / 2f, gap / 2f);

        // True when one of b's vertical edges lies within a's horizontal span and one of its
        // horizontal edges within a's vertical span.
        if ((b.Left >= a.Left && b.Left <= a.Right || b.Right >= a.Left && b.Right <= a.Right)
            && (b.Bottom >= a.Top && b.Bottom <= a.Bottom || b.Top >= a.Top && b.Top <= a.Bottom))
        {
            return true;
        }

        // The same test is repeated with the roles swapped, catching a box that holds the other's
        // edges.
        RectangleF swap = a;
        a = b;
        b = swap;

        if ((b.Left >= a.Left && b.Left <= a.Right || b.Right >= a.Left && b.Right <= a.Right)
            && (b.Bottom >= a.Top && b.Bottom <= a.Bottom || b.Top >= a.Top && b.Top <= a.Bottom))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Converts the rectangle and defers to the float overload.
    /// </summary>
    private static ArrayList FindOverlaps(ChartSeries3 series, Rectangle bounds)
    {
        RectangleF area = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

        return FindOverlaps(series, area);
    }

    /// <summary>
    /// Builds overlap groups among labels that are BestFit or for which ajeq() is true and that
    /// have a non-empty box. Each such label forms a sorted group of itself and every qualifying
    /// label it overlaps, and groups contained in another group are then dropped. If 0 overlaps 1
    /// and 1 overlaps 2, the groups {0, 1}, {0, 1, 2} and {1, 2} reduce to {0, 1, 2}.
    /// </summary>
    private static ArrayList FindOverlaps(ChartSeries3 series, RectangleF area)
    {
        float gap;
        ItemCollection7 points = series.bwyn();
        ArrayList result = new ArrayList();

        for (int i = 0; i < points.Count; i++)
        {
            LabelBox label = points.GetItem(i).bxpd();
            if (label.ajdi() == LabelPosition.BestFit || label.ajeq())
            {
                if (label.ajce.Width != 0f && label.ajce.Height != 0f)
                {
                    ArrayList group = new ArrayList();
                    bool overlapping = false;
                    for (int j = 0; j < points.Count; j++)
                    {
                        LabelBox other = points.GetItem(j).bxpd();
                        if (other.ajdi() == LabelPosition.BestFit || other.ajeq())
                        {
                            if (other.ajce.Width != 0f && other.ajce.Height != 0f && i != j)
                            {
                                // The gap depends on the outer label only, so checking a pair from
                                // either side can use different gaps.
                                if (label.ajcz().akvs().aedk())
                                    gap = LabelGap;
                                else
                                    gap = -2f;

                                if (Overlaps(label.ajce, other.ajce, gap))
                                {
                                    overlapping = true;
                                    group.Add(j);
                                }
                            }
                        }
                    }
                    // A label that overlaps nothing forms no group.
                    if (overlapping)
                    {
                        group.Add(i);
                        group.Sort();
                        result.Add(group);
                    }
                }
            }
        }

        // Duplicate groups collapse as well: when the earlier group is no larger and is contained
        // in the later one, the earlier one is removed and the scan restarts at the same position.
        for (int i = 0; i < result.Count; i++)
        {
            ArrayList first = (ArrayList)result[i];
            for (int j = i + 1; j < result.Count; j++)
            {
                ArrayList second = (ArrayList)result[j];
                if (first.Count <= second.Count)
                {
                    if (!IsSubset(first, second))
                    {
                        continue;
                    }
                    result.RemoveAt(i);
                    i--;
                    break;
                }
                // A smaller later group contained in the current one is removed and the inner loop
                // stays at the same position.
                if (IsSubset(second, first))
                {
                    result.RemoveAt(j);
                    j--;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// True when every entry of items occurs in container; an empty items list is always a subset.
    /// </summary>
    private static bool IsSubset(ArrayList items, ArrayList container)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (!container.Contains(items[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Converts the rectangle and defers to the float overload.
    /// </summary>
    private static void ExpandOverflow(Rectangle bounds, RectangleF rect, ref float overflow)
    {
        ExpandOverflow(new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height), rect, ref overflow);
    }

    /// <summary>
    /// Raises overflow to the largest distance by which rect crosses any side of bounds; it never
    /// lowers it, so calls for several rectangles accumulate a maximum.
    /// </summary>
    private static void ExpandOverflow(RectangleF bounds, RectangleF rect, ref float overflow)
    {
        if (rect.Left < bounds.Left)
        {
            float d = bounds.Left - rect.Left;
            if (d > overflow) overflow = d;
        }
        if (rect.Top < bounds.Top)
        {
            float d = bounds.Top - rect.Top;
            if (d > overflow) overflow = d;
        }
        if (rect.Right > bounds.Right)
        {
            float d = rect.Right - bounds.Right;
            if (d > overflow) overflow = d;
        }
        if (rect.Bottom > bounds.Bottom)
        {
            float d = rect.Bottom - bounds.Bottom;
            if (d > overflow) overflow = d;
        }
    }

    /// <summary>
    /// Converts a value into degrees of a full circle: 25 of a total of 200 gives 45. A zero total
    /// gives 0 rather than dividing by zero; callers pass totals summed from absolute values.
    /// </summary>
    private static double SliceAngle(double a, double b)
    {
        if (b == 0)
            return 0;

        return (Math.Abs(a) / b) * 360;
    }

    /// <summary>
    /// Converts the rectangle and returns the widened pie bounds.
    /// </summary>
    internal static RectangleF ToPieBounds(Rectangle r, double i, double j)
    {
        return GetWidenedPieBounds(new RectangleF(r.X, r.Y, r.Width, r.Height), i, j);
    }

    /// <summary>
    /// Bounds of the pie wedge with GDI+ start i and sweep j, widened by a 1-pixel black pen, so
    /// the result is slightly larger than the bare wedge; callers use it for brush bounds and the
    /// fit test in ApplyExplosion.
    /// </summary>
    internal static RectangleF GetWidenedPieBounds(RectangleF r, double i, double j)
    {
        RectangleF result = new RectangleF();

        // The pen is disposed in the finally block even if building or widening the path throws.
        OutlinePen lineP = new OutlinePen(Color.Black, 1f);

        try
        {
            GraphicsPath path = new GraphicsPath();

            path.AddPie(r.X, r.Y, r.Width, r.Height, (float)i, (float)j);

            path.Widen(lineP.auqc());

            RectangleF r2 = ImageTextHelper.GetPathBounds(path);
            path.Dispose();

            result = r2;
        }
        finally
        {
            lineP.Dispose();
        }

        return result;
    }

    /// <summary>
    /// Measures the label box for one point without drawing, building the same text as
    /// DrawSliceLabel. An index of -1 labels the combined slice of pie-of-pie or bar-of-pie, using
    /// adeh() as category text and otherValue as value. Empty text gives a zero size; otherwise
    /// padding is added, plus the ajed() width when ajdd() is true.
    /// </summary>
    internal static SizeF MeasureSliceLabel(Canvas g, SeriesCollection3 seriesList, int seriesIndex, int pointIndex, double share, float width, float height, double otherValue)
    {
        ChartSeries3 t = seriesList.azfl(seriesIndex);
        ChartContext u = t.bwyd();

        DataPoint2 point = t.bwyn().GetItem(pointIndex);

        // When GetItem gives null the series' bwyb() point supplies the label settings.
        if (point == null)
        {
            point = t.bwyb();
        }
        else if (point.bnrw() == DataType.Empty && point.bnrj())
        {
            // An Empty-type point with bnrj() set gets no label space at all.
            return new SizeF(0, 0);
        }

        Axis2 hs;
        ArrayList categories;

        // Category values and formats come from the primary or secondary axis set, matching the
        // series' axis group.
        if (t.bwyy() == AxisGroup.Primary)
        {
            hs = u.axnk();
            categories = u.axnq().azfl();
        }
        else
        {
            hs = u.axnl();
            categories = u.axnq().azfm();
        }

        LabelBox fc = point.bxpd();
        bool LTM = fc.ajdx();
        bool LTP = fc.ajdw();

        // When ajde() is true the value is formatted with an empty format string; otherwise ajdv()
        // is used.
        string valueFormat = fc.ajde() ? string.Empty : fc.ajdv();

        // The percent format is ajdv(), or the pooled default string when ajdv() is empty.
        string percentFormat;
        if (fc.ajdv() == string.Empty)
        {
            percentFormat = StringPool.Lookup(-187824775);
        }
        else
        {
            percentFormat = fc.ajdv();
        }

        string seriesName = t.knd();
        string categoryText = string.Empty;
        // Categories beyond the axis's value count leave the category text empty.
        if (pointIndex == -1)
        {
            categoryText = u.adeh();
        }
        else if (pointIndex < hs.aaur.Count)
        {
            categoryText = CellRenderer.FormatValue(u.adex(), hs.aaur[pointIndex], valueFormat,
                LTM, u.aded());
        }

        // When ajdw() is true the category uses its own format and flag from the matching
        // categories entry, and a point's value uses its own bnry() format and bnrz() flag.
        if (LTP)
        {
            string categoryFormat = (pointIndex >= 0 && pointIndex < categories.Count) ? ((StyleNode)categories[pointIndex]).bcce() : string.Empty;
            bool LTo = (pointIndex >= 0 && pointIndex < categories.Count) ? ((StyleNode)categories[pointIndex]).bccd() : false;
            if (pointIndex == -1)
            {
                categoryText = u.adeh();
            }
            else if (pointIndex < hs.aaur.Count)
            {
                categoryText = CellRenderer.FormatValue(u.adex(), hs.aaur[pointIndex], categoryFormat,
                    LTo, u.aded());
            }
        }

        string valueText;

        if (pointIndex == -1)
        {
            valueText = CellRenderer.FormatValue(u.adex(), otherValue, valueFormat,
                LTM, u.aded());
        }
        else
        {
            valueText = CellRenderer.FormatValue(u.adex(), point.bnrv(), valueFormat,
                LTM, u.aded());
        }

        if (LTP)
        {
            if (pointIndex == -1)
            {
                valueText = CellRenderer.FormatValue(u.adex(), otherValue, valueFormat,
                    LTM, u.aded());
            }
            else
            {
                valueText = CellRenderer.FormatValue(u.adex(), point.bnrv(), point.bnry(),
                    point.bnrz(), u.aded());
            }
        }

        // The percent text is formatted from share without the rounding correction that
        // DrawSliceLabel adds, so the two texts can differ slightly in width.
        string percentText = CellRenderer.FormatValue(u.adex(), share, percentFormat,
            LTM, u.aded());

        string separator = fc.ajdl();
        Font f_font = fc.ajcz().akvu();
        int rotation = fc.ajdm();
        TextAlignment2 horizontal = fc.ajdn();
        TextAlignment2 vertical = fc.ajdo();

        SizeF sf = new SizeF((float)fc.ajed(), (float)fc.ajef());

        string text = string.Empty;

        // Parts are joined in the fixed order series name, category, value, percent, with the
        // separator only between non-empty parts; a non-null ajdy() replaces the built text
        // entirely.
        if (fc.ajdy() == null)
        {
            if (fc.ajdg())
            {
                text += seriesName;
            }
            if (fc.ajdc())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += categoryText;
            }
            if (fc.ajdf())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += valueText;
            }
            if (fc.ajde())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += percentText;
            }
        }
        else
        {
            text = fc.ajdy();
        }

        SizeF sF = new SizeF(width, height);

        // Wrapped within the width and height limits; the result's size is integral.
        Size j0 = TextMeasurer3.MeasureWrapped(g, text, rotation, f_font,
            sF, horizontal, vertical, u.rno());
        if (text == string.Empty)
        {
            SizeF result = new SizeF(0, 0);
            return result;
        }

        SizeF value_Size22;

        // When ajdd() is true there is room for an ajed()-wide item beside the text and for
        // horizontal padding on both sides.
        if (fc.ajdd())
        {
            value_Size22 = new SizeF(j0.Width + sf.Width,
                j0.Height);
        }
        else
        {
            value_Size22 = new SizeF(j0.Width,
                j0.Height);
        }

        if (fc.ajdd())
        {
            value_Size22.Width += 2 * CellRenderer.CellPadding;
        }
        // Vertical padding is added on both sides in every case.
        value_Size22.Height += 2 * CellRenderer.CellPadding;

        return value_Size22;
    }

    /// <summary>
    /// Draws one point's label into rect, after axnj may adjust rect: background and border through
    /// aasc, an optional item to the left of the text, and the text. The text is built as in
    /// MeasureSliceLabel, and an index of -1 again means the combined slice.
    /// </summary>
    internal static void DrawSliceLabel(Canvas g, ChartContext v, int seriesIndex, int pointIndex, double share, RectangleF rect, double otherValue)
    {
        v.axnj(ref rect);

        ChartSeries3 t = v.axnq().azfl(seriesIndex);

        DataPoint2 point = t.bwyn().GetItem(pointIndex);

        // Same fallback as MeasureSliceLabel: a null point uses bwyb(), and an Empty-type point
        // with bnrj() set draws nothing.
        if (point == null)
        {
            point = t.bwyb();
        }
        else if (point.bnrw() == DataType.Empty && point.bnrj())
        {
            return;
        }

        ArrayList categories;
        Axis2 hs;

        if (t.bwyy() == AxisGroup.Primary)
        {
            hs = v.axnk();
            categories = v.axnq().azfl();
        }
        else
        {
            hs = v.axnl();
            categories = v.axnq().azfm();
        }

        LabelBox fc = point.bxpd();
        bool LTM = fc.ajdx();
        bool LTP = fc.ajdw();
        string valueFormat = fc.ajde() ? string.Empty : fc.ajdv();

        string percentFormat = fc.ajdv() == string.Empty ? StringPool.Lookup(-187824775) : fc.ajdv();

        string seriesName = t.knd();
        string categoryText = string.Empty;
        if (pointIndex == -1)
        {
            categoryText = v.adeh();
        }
        else if (pointIndex < hs.aaur.Count)
        {
            categoryText = CellRenderer.FormatValue(v.adex(), hs.aaur[pointIndex], valueFormat,
                LTM, v.aded());
        }

        // Set when ajdw() is true and IsNegativeValue reports the category value as negative under
        // its own format; it turns the text red.
        bool LTO = false;

        if (LTP)
        {
            string categoryFormat = (pointIndex >= 0 && pointIndex < categories.Count) ? ((StyleNode)categories[pointIndex]).bcce() : string.Empty;
            bool LTo = (pointIndex >= 0 && pointIndex < categories.Count) ? ((StyleNode)categories[pointIndex]).bccd() : false;
            if (pointIndex == -1)
            {
                categoryText = v.adeh();
            }
            else if (pointIndex < hs.aaur.Count)
            {
                categoryText = CellRenderer.FormatValue(v.adex(), hs.aaur[pointIndex], categoryFormat,
                    LTo, v.aded());
            }

            if (pointIndex >= 0 && pointIndex < hs.aaur.Count)
            {
                LTO = CellRenderer.IsNegativeValue(hs.aaur[pointIndex], categoryFormat);
            }
        }

        string valueText;

        if (pointIndex == -1)
        {
            valueText = CellRenderer.FormatValue(v.adex(), otherValue, valueFormat,
                LTM, v.aded());
        }
        else
        {
            valueText = CellRenderer.FormatValue(v.adex(), point.bnrv(), valueFormat,
                LTM, v.aded());
        }

        // Set the same way for the point's value under its own format.
        bool LTC = false;

        if (LTP)
        {
            if (pointIndex == -1)
            {
                valueText = CellRenderer.FormatValue(v.adex(), otherValue, valueFormat,
                    LTM, v.aded());
            }
            else
            {
                valueText = CellRenderer.FormatValue(v.adex(), point.bnrv(), point.bnry(),
                    point.bnrz(), v.aded());
                if (pointIndex != -1)
                {
                    LTC = CellRenderer.IsNegativeValue(point.bnrv(), point.bnry());
                }
            }
        }

        // Adds the correction stored by RoundPercentages, so a label can show, for instance, 34
        // percent for a 33.3 percent slice and make the labels total 100.
        share += fc.ajcu;

        string percentText = CellRenderer.FormatValue(v.adex(), share, percentFormat,
            LTM, v.aded());

        string separator = fc.ajdl();
        Font f_font = fc.ajcz().akvu();
        Color textColor = fc.ajcz().akvx();
        int rotation = fc.ajdm();
        TextAlignment2 horizontal = fc.ajdn();
        TextAlignment2 vertical = fc.ajdo();

        SizeF sf = new SizeF((float)fc.ajed(), (float)fc.ajef());

        // The box's integer rectangle is written to both akvj and bebl before aasc renders the
        // background and border.
        fc.ajcz().akvj = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width,
            (int)rect.Height);

        fc.ajcz().bebl = fc.ajcz().akvj;

        ChartRenderer.aasc(g, fc.ajcz());
        // The text box is inset by the padding; horizontal padding applies only when ajdd() is
        // true, matching MeasureSliceLabel.
        int textX;
        if (fc.ajdd())
            textX = (int)(rect.X + CellRenderer.CellPadding);
        else
            textX = (int)rect.X;

        int textY = (int)rect.Y + CellRenderer.CellPadding;
        int textWidth;
        if (fc.ajdd())
            textWidth = (int)(rect.Width - 2 * CellRenderer.CellPadding);
        else
            textWidth = (int)rect.Width;

        int textHeight = (int)rect.Height - 2 * CellRenderer.CellPadding;

        // The item is drawn in an ajed() by ajef() box at the padded top-left, and the text moves
        // right by its width.
        if (fc.ajdd())
        {
            RectangleF dataRect = new RectangleF(rect.X + CellRenderer.CellPadding,
                rect.Y + CellRenderer.CellPadding, sf.Width, sf.Height);

            BorderStyleFactory.DrawItemAt(g, dataRect, t, pointIndex);
            textX += (int)sf.Width;
            textWidth -= (int)sf.Width;
        }

        string text = string.Empty;

        if (fc.ajdy() == null)
        {
            if (fc.ajdg())
            {
                text += seriesName;
            }
            if (fc.ajdc())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += categoryText;
            }
            if (fc.ajdf())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += valueText;
            }
            if (fc.ajde())
            {
                if (text != string.Empty)
                {
                    text += separator;
                }
                text += percentText;
            }
        }
        else
        {
            text = fc.ajdy();
        }

        // Empty text draws nothing further, but the background and border above are already drawn.
        if (text != string.Empty)
        {
            Rectangle rectangle = new Rectangle(textX, textY, textWidth, textHeight);

            if (LTO | LTC)
            {
                textColor = Color.Red;
            }

            CellRenderer.DrawRotatedText(g, fc, rectangle, text, rotation, f_font, textColor,
                horizontal, vertical);
        }
    }

    /// <summary>
    /// Stores per-label corrections in ajcu so rounded percentages of a series add up to 100. It
    /// finds the point with the largest fraction below .5, which rounds down, and the one with the
    /// smallest fraction above .5, which rounds up, and pushes one or two of them across the
    /// rounding line. Three equal values give 33.33 each and a rounded sum of 99, so the first
    /// point gets +0.667 and shows 34.
    /// </summary>
    public static void RoundPercentages(ItemCollection7 cs)
    {
        double rp;
        double um;

        double rx = 0;

        for (int i = 0; i < cs.Count; i++)
        {
            rx += Math.Abs(cs[i].bnrv());
        }

        // An all-zero series gets no corrections.
        if (rx == 0)
            return;

        double max_big = 0;
        double min_big = 1;
        int maxIndex0 = -1;
        int minIndex1 = -1;

        int roundedSum = 0;
        for (int j = 0; j < cs.Count; j++)
        {
            um = (Math.Abs(cs[j].bnrv()) / rx) * 100;

            // Percents are rounded half up, matching the sum the corrections aim at.
            roundedSum += (int)(um + 0.5);

            rp = um - (int)um;

            // Strict comparisons keep the first of several equal fractions, and a fraction of
            // exactly .5 is never a candidate.
            if (rp < 0.5 && rp > max_big)
            {
                max_big = rp;
                maxIndex0 = j;
            }

            if (rp > 0.5 && rp < min_big)
            {
                min_big = rp;
                minIndex1 = j;
            }
        }

        double max_big2 = 0;
        double min_big2 = 1;

        int maxIndex3 = -1;
        int minIndex2 = -1;

        // Second candidates are looked for only when the rounded sum is off by more than one.
        if (roundedSum < 99 || roundedSum > 101)
        {
            for (int i2 = 0; i2 < cs.Count; i2++)
            {
                um = (Math.Abs(cs[i2].bnrv()) / rx) * 100;

                rp = um - (int)um;

                // The second candidates are the next-best fractions after the first, excluding the
                // first candidate's own index.
                if (i2 != maxIndex0 && rp <= max_big && rp > max_big2)
                {
                    max_big2 = rp;
                    maxIndex3 = i2;
                }

                if (i2 != minIndex1 && rp >= min_big && rp < min_big2)
                {
                    min_big2 = rp;
                    minIndex2 = i2;
                }
            }
        }

        // Corrections apply only when the label's effective percent format is the pooled default
        // string, the same fallback DrawSliceLabel uses; any other format keeps its own rounding.
        if (maxIndex0 != -1 && roundedSum < 100)
        {
            LabelBox fe = cs.GetItem(maxIndex0).bxpd();
            string st;
            if (fe.ajdw())
                st = StringPool.Lookup(-187824775);
            else
                st = (fe.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : fe.ajdv();
            if (st == StringPool.Lookup(-187824775))
            {
                // Adds 1 minus the fraction, in share units: a 33.4 percent slice gains 0.006 and
                // shows 34.
                fe.ajcu = (1.0 - max_big) / 100.0;
            }
        }

        // A sum below 99 needs a second point pushed up as well.
        if (maxIndex3 != -1 && roundedSum < 99)
        {
            LabelBox fe2 = cs.GetItem(maxIndex3).bxpd();
            string st;
            if (fe2.ajdw())
                st = StringPool.Lookup(-187824775);
            else
                st = (fe2.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : fe2.ajdv();
            if (st == StringPool.Lookup(-187824775))
            {
                fe2.ajcu = (1.0 - max_big2) / 100.0;
            }
        }

        if (minIndex1 != -1 && roundedSum > 100)
        {
            LabelBox fe3 = cs.GetItem(minIndex1).bxpd();
            string st;
            if (fe3.ajdw())
                st = StringPool.Lookup(-187824775);
            else
                st = (fe3.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : fe3.ajdv();
            if (st == StringPool.Lookup(-187824775))
            {
                // Subtracts 1 minus the fraction: a 33.7 percent slice loses 0.003, becomes 33.4
                // and rounds to 33.
                fe3.ajcu = (min_big - 1.0) / 100.0;
            }
        }

        // A sum above 101 needs a second point pushed down as well.
        if (minIndex2 != -1 && roundedSum > 101)
        {
            LabelBox fe4 = cs.GetItem(minIndex2).bxpd();
            string st;
            if (fe4.ajdw())
                st = StringPool.Lookup(-187824775);
            else
                st = (fe4.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : fe4.ajdv();
            if (st == StringPool.Lookup(-187824775))
            {
                fe4.ajcu = (min_big2 - 1.0) / 100.0;
            }
        }
    }
}
