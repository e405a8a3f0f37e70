/*
 * Sizes and draws the three-dimensional plot box for 3D bar, column, area and line charts,
 * skipping 3D pie types. LayoutBarInRect fits a box into a bounds rectangle from the category
 * count, series count, depth and gap percentages, elevation and rotation. It stores width, height,
 * depth and origin through chart.axnw() setters (awku, awkw, awkv, awks, awkt). DrawBar3D reads
 * those values back, builds eight corner points for the current rotation octant, appends them to
 * chart.axnw().awkq, fills the floor and two walls, and draws grid lines for up to three axes
 * through DrawWallGridLines. It then draws the box edges and, when the crossing value is not at
 * the axis start, one more line at the crossing. LayoutBarInRect must therefore run before
 * DrawBar3D for the same chart.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Stateless holder: every member is static and all state lives on the ChartContext passed in.
/// </summary>
internal struct BarRenderer3D
{
    /// <summary>
    /// Picks the largest box that fits inside bounds once its receding depth and elevation lift are
    /// added. It tries one width limited by the horizontal extent and one limited by the vertical
    /// extent, keeps the tighter one and centres the result. Results go only to chart.axnw(), so on
    /// an early return the earlier values stay in place.
    /// </summary>
    internal static void LayoutBarInRect(ChartContext chart, Rectangle bounds, bool horizontal)
    {
        // A 3D pie or an empty rectangle leaves the stored box untouched.
        if (IsPie3D(chart) || ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        double depthFactor;
        int categoryCount = 0;
        // depthScale, gapScale and seriesGapScale are percentages turned into ratios, so 150
        // becomes 1.5.
        double heightRatio,
            elevationSin,
            rotationSin,
            width,
            altWidth,
            widthA,
            widthB,
            height,
            altHeight,
            heightA,
            heightB,
            depthScale = chart.adct() / 100D,
            gapScale = chart.adcu() / 100D,
            seriesGapScale = chart.adcv() / 100D;
        // pointCount comes from azfq() on the series collection and seriesCount is its Count.
        int pointCount = chart.axnq().azfq(),
            seriesCount = chart.axnq().Count;
        bool stacked = IsStackedType(chart.addw());
        // Stacked types put every series in one depth slot, so they count as a single series in
        // the depth formula.
        if (stacked)
        {
            seriesCount = 1;
        }
        // On a date axis the category count is the number of aaxg() periods between aaxw() and
        // aaya(), found with AxisPainter.DateDifference, instead of the point count.
        if (chart.axnk().aaxh() == AxisKind3.Date)
        {
            if (IsTickPlottedType(chart.addw()))
            {
                // For area and line types the categories are normally the gaps between ticks. When
                // aaxb() or addc() is set, one more slot is added, as for bars.
                if (chart.axnk().aaxb() || chart.addc())
                {
                    categoryCount = AxisPainter.DateDifference(chart.axnk().aaxg(), (int)chart.axnk().aaxw(), (int)chart.axnk().aaya(), chart.aded()) + 1;
                }
                else
                {
                    categoryCount = AxisPainter.DateDifference(chart.axnk().aaxg(), (int)chart.axnk().aaxw(), (int)chart.axnk().aaya(), chart.aded());
                    // A single-period span would give zero categories, and zero would make
                    // depthFactor zero, which every later width formula divides by. It is raised
                    // to 1.
                    if (categoryCount == 0)
                    {
                        categoryCount = 1;
                    }
                }
            }
            else
            {
                categoryCount = AxisPainter.DateDifference(chart.axnk().aaxg(), (int)chart.axnk().aaxw(), (int)chart.axnk().aaya(), chart.aded()) + 1;
            }
        }
        else if (IsTickPlottedType(chart.addw()))
        {
            if (chart.axnk().aaxb() || chart.addc())
            {
                categoryCount = pointCount;
            }
            else
            {
                // With one point this gives 0, which is raised to 1 below for the same reason as
                // on the date axis.
                categoryCount = pointCount - 1;
                if (categoryCount == 0)
                {
                    categoryCount = 1;
                }
            }
        }
        else
        {
            // Bar and column types use one category per point.
            categoryCount = pointCount;
        }

        // depthFactor is the ratio of box width to box depth. A larger value means a shallower box
        // relative to its width.
        depthFactor = 0D;
        if (stacked)
        {
            // Example: 4 categories with depthScale 1.0 give 4, so the depth is a quarter of the
            // width.
            depthFactor = categoryCount / depthScale;
        }
        else if (!IsOutlinedKind(chart))
        {
            // Example: 4 categories, 2 series, seriesGapScale 1.5, depthScale 1.0 and gapScale 1.5
            // give 4 * 3.5 / 2.5 = 5.6.
            depthFactor = categoryCount * (seriesCount + seriesGapScale) / (depthScale + gapScale * depthScale);
        }
        else
        {
            // For the six types in IsOutlinedKind the depth is shared per series: 4 categories, 2
            // series and depthScale 1.0 give 2.
            depthFactor = categoryCount / (seriesCount * depthScale);
        }

        // The absolute value makes a negative elevation lift the box by the same amount as the
        // matching positive one.
        elevationSin = Math.Abs(Math.Sin(chart.adcw() * Math.PI / 180));
        int octant,
            rotation = chart.addg() % 90;
        // The rotation is folded to its distance from the nearest multiple of 90, from 0 to 45.
        // For example, 60 gives 30 and 130 gives 40.
        if (rotation >= 45)
        {
            rotation = 90 - rotation;
        }

        rotationSin = Math.Sin(rotation * Math.PI / 180);
        // octant is the 45-degree sector of addg(), from 0 to 8, so 130 gives 2 and 360 gives 8.
        // The folded sine above is reused in every sector.
        octant = chart.addg() / 45;
        // In this branch the box keeps the aspect ratio of bounds. The other branch uses the
        // height percentage from adcx().
        if (chart.adcy())
        {
            float heightFactor = 1f;
            // A single-series plain, conical, cylindrical or pyramid column chart is made shorter,
            // to 67 percent of the fitted height.
            if (chart.axnq().Count == 1)
            {
                if (chart.addw() == ChartType2.Column3D || chart.addw() == ChartType2.ConicalColumn3D || chart.addw() == ChartType2.CylindricalColumn3D || chart.addw() == ChartType2.PyramidColumn3D)
                {
                    heightFactor = 0.67f;
                }
            }

            widthA = 0D;
            heightA = 0D;
            widthB = 0D;
            heightB = 0D;
            // Octants 0, 3, 4, 7 and 8 put the width across the front. Octants 1, 2, 5 and 6 swap
            // width and depth, matching the swap in DrawBar3D. Any other octant leaves all four
            // values at zero.
            switch (octant)
            {
                case 0:
                case 3:
                case 4:
                case 7:
                case 8:
                    if (!horizontal)
                    {
                        // Horizontal fit: the extent is w plus the skew (w / depthFactor) *
                        // rotationSin, so w = Width / (1 + rotationSin / depthFactor).
                        widthA = bounds.Width / (1 + rotationSin / depthFactor);
                        // Vertical fit: the height is w * H / W plus the lift (w / depthFactor) *
                        // elevationSin, and setting that equal to H gives this w.
                        widthB = bounds.Height * bounds.Width / (bounds.Width * elevationSin / depthFactor + bounds.Height);
                    }
                    else
                    {
                        // In horizontal bar charts the depth follows the height, so the skew term
                        // uses Height and the lift term uses the width fraction instead.
                        widthA = bounds.Width * bounds.Width / (bounds.Height * rotationSin / depthFactor + bounds.Width);
                        widthB = bounds.Width / (1 + elevationSin / depthFactor);
                    }

                    break;
                case 1:
                case 2:
                case 5:
                case 6:
                    // Here the front edge is the depth, w / depthFactor, and the receding edge is
                    // the full width, so the skew and lift scale with w directly.
                    widthA = bounds.Width / (1 / depthFactor + rotationSin);
                    widthB = bounds.Height * bounds.Width / (bounds.Width * elevationSin + bounds.Height);
                    break;
            }

            // Both candidates keep the bounds aspect ratio, so each height follows from its width.
            heightA = widthA * bounds.Height / bounds.Width;
            heightB = widthB * bounds.Height / bounds.Width;
            // The smaller height marks the limiting candidate. For bounds 400x300, depthFactor 4,
            // rotationSin 0.5 and elevationSin about 0.259, widthA is 355.6 (height 266.7) and
            // widthB is 368.2 (height 276.2), so widthA wins.
            if (heightA < heightB)
            {
                chart.axnw().awku((float)widthA);
                chart.axnw().awkw((float)heightA);
            }
            else
            {
                chart.axnw().awku((float)widthB);
                chart.axnw().awkw((float)heightB);
            }

            // The column reduction is applied after the fit, so the box only gets shorter and
            // never overflows.
            chart.axnw().awkw(chart.axnw().awkz() * heightFactor);
            // Depth is the stored width divided by depthFactor, or the stored height for
            // horizontal bars. In the example above it is 355.6 / 4 = 88.9.
            chart.axnw().awkv(!horizontal ? (float)(chart.axnw().awkx() / depthFactor) : (float)(chart.axnw().awkz() / depthFactor));
            // Centres the box horizontally: in the example X is bounds.X + (400 - 355.6) / 2 =
            // bounds.X + 22.2.
            chart.axnw().awks(bounds.X + (bounds.Width - chart.axnw().awkx()) / 2f);
            // The stored Y is the bottom edge of the vertically centred box: in the example
            // bounds.Y + 300 - 16.7 = bounds.Y + 283.3.
            chart.axnw().awkt(bounds.Y + bounds.Height - (bounds.Height - chart.axnw().awkz()) / 2f);
            return;
        }

        // heightRatio is the box height as a share of its width. For example, 50 gives 0.5.
        heightRatio = chart.adcx() / 100D;
        if (chart.axnq().Count == 1)
        {
            if (chart.addw() == ChartType2.Column3D || chart.addw() == ChartType2.ConicalColumn3D || chart.addw() == ChartType2.CylindricalColumn3D || chart.addw() == ChartType2.PyramidColumn3D)
            {
                // The single-series column reduction is built into the ratio here, before the fit,
                // unlike the branch above.
                heightRatio = heightRatio * 0.67f;
            }
        }

        width = 0D;
        height = 0D;
        altWidth = 0D;
        altHeight = 0D;
        // Same octant grouping as the aspect-preserving branch, but the vertical extent is height
        // (width * heightRatio) plus lift.
        switch (octant)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                if (!horizontal)
                {
                    // altWidth solves w * heightRatio + (w / depthFactor) * elevationSin = Height
                    // for w.
                    width = bounds.Width / (1 + rotationSin / depthFactor);
                    altWidth = bounds.Height / (heightRatio + elevationSin / depthFactor);
                }
                else
                {
                    // Horizontal bars store height = width / heightRatio, and depth follows the
                    // height, so heightRatio divides the skew term.
                    width = bounds.Width / (1 + rotationSin / depthFactor / heightRatio);
                    altWidth = bounds.Height * heightRatio / (1 + elevationSin / depthFactor);
                }

                break;
            case 1:
            case 2:
            case 5:
            case 6:
                // Width and depth swap roles in these octants, as in the other branch.
                width = bounds.Width / (1 / depthFactor + rotationSin);
                altWidth = bounds.Height / (elevationSin + heightRatio);
                break;
        }

        // Derives both candidate heights from their widths with the same ratio, so the comparison
        // below finds the limiting one.
        if (!horizontal)
        {
            height = width * heightRatio;
            altHeight = altWidth * heightRatio;
        }
        else
        {
            height = width / heightRatio;
            altHeight = altWidth / heightRatio;
        }

        // The candidate with the smaller height is the one that fits both limits.
        if (height < altHeight)
        {
            chart.axnw().awku((float)width);
            chart.axnw().awkw((float)height);
        }
        else
        {
            chart.axnw().awku((float)altWidth);
            chart.axnw().awkw((float)altHeight);
        }

        // Depth and centring follow the same rules as the aspect-preserving branch.
        chart.axnw().awkv(!horizontal ? (float)(chart.axnw().awkx() / depthFactor) : (float)(chart.axnw().awkz() / depthFactor));
        chart.axnw().awks(bounds.X + (bounds.Width - chart.axnw().awkx()) / 2f);
        chart.axnw().awkt(bounds.Y + bounds.Height - (bounds.Height - chart.axnw().awkz()) / 2f);
    }

    /// <summary>
    /// True for the 16 stacked and 100 percent stacked bar, column, conical, cylindrical and
    /// pyramid types. Those draw all series in one depth slot.
    /// </summary>
    private static bool IsStackedType(ChartType2 type)
    {
        switch (type)
        {
            case ChartType2.Bar3DStacked:
            case ChartType2.Bar3D100PercentStacked:
            case ChartType2.Column3DStacked:
            case ChartType2.Column3D100PercentStacked:
            case ChartType2.ConicalBarStacked:
            case ChartType2.ConicalBar100PercentStacked:
            case ChartType2.ConicalColumnStacked:
            case ChartType2.ConicalColumn100PercentStacked:
            case ChartType2.CylindricalBarStacked:
            case ChartType2.CylindricalBar100PercentStacked:
            case ChartType2.CylindricalColumnStacked:
            case ChartType2.CylindricalColumn100PercentStacked:
            case ChartType2.PyramidBarStacked:
            case ChartType2.PyramidBar100PercentStacked:
            case ChartType2.PyramidColumnStacked:
            case ChartType2.PyramidColumn100PercentStacked:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True for the 3D area types and Line3D. These count categories between ticks unless aaxb() or
    /// addc() is set.
    /// </summary>
    private static bool IsTickPlottedType(ChartType2 type)
    {
        if (type == ChartType2.Area3D || type == ChartType2.Area3DStacked || type == ChartType2.Area3D100PercentStacked ||
            type == ChartType2.Line3D)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Draws the box that LayoutBarInRect sized. Corners 0 to 3 form the base ring, centred on
    /// (awla(), awkw()). Corners 4 to 7 are the same points raised by the stored height awkz().
    /// Faces, grid lines and edges are then drawn in a fixed order so that later strokes sit on top
    /// of the fills.
    /// </summary>
    internal static void DrawBar3D(Canvas canvas, ChartContext chart, bool horizontal)
    {
        // Nothing is drawn for 3D pies, or when axnr().becc() is true.
        if (IsPie3D(chart) || chart.axnr().becc())
        {
            return;
        }

        PointF[] corners, axisPoints;
        float centerX = chart.axnw().awla();
        float centerY = chart.axnw().awkw();
        PointF center = new PointF(centerX, centerY);
        float frontWidth,
            depth,
            skew,
            lift;
        // Folded exactly as in LayoutBarInRect, so skew matches the skew used when sizing.
        int rotation = chart.addg() % 90;
        if (rotation >= 45)
        {
            rotation = 90 - rotation;
        }

        int octant = chart.addg() / 45;
        // Matches the layout's width/depth swap: in octants 1, 2, 5 and 6 the stored depth runs
        // across the front. Any octant outside 0 to 8 also takes this branch.
        switch (octant)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                frontWidth = chart.axnw().awkx();
                depth = chart.axnw().awky();
                break;
            case 1:
            case 2:
            case 5:
            case 6:
            default:
                frontWidth = chart.axnw().awky();
                depth = chart.axnw().awkx();
                break;
        }

        // skew is the horizontal offset of the receding edge and lift its vertical offset. Unlike
        // the layout, the elevation is not made absolute here, so a negative adcw() flips the
        // lift.
        skew = depth * (float)Math.Sin(rotation * Math.PI / 180);
        lift = depth * (float)Math.Sin(chart.adcw() * Math.PI / 180);
        corners = new PointF[8];
        ExportHelper.ClearPoints(corners);
        // Each octant lays out the base ring so that it spans frontWidth + skew across and lift up
        // and down, centred on center. Only the order and direction of the corners change. An
        // unlisted octant leaves the corners as ClearPoints set them.
        switch (octant)
        {
            default:
                break;
            case 0:
            case 8:
                // Example for octant 0: center (200,250), frontWidth 100, skew 20 and lift 10 give
                // corners (140,255), (240,255), (260,245) and (160,245).
                corners[0].X = center.X - (frontWidth + skew) / 2;
                corners[1].X = corners[0].X + frontWidth;
                corners[2].X = corners[1].X + skew;
                corners[3].X = corners[0].X + skew;
                corners[0].Y = center.Y + lift / 2;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - lift;
                corners[3].Y = corners[2].Y;
                break;
            case 1:
                // From octant 1 the receding edge comes first: corner 1 is offset by skew and lift
                // before frontWidth is added.
                corners[0].X = center.X - (frontWidth + skew) / 2;
                corners[1].X = corners[0].X + skew;
                corners[2].X = corners[1].X + frontWidth;
                corners[3].X = corners[0].X + frontWidth;
                corners[0].Y = center.Y - lift / 2;
                corners[1].Y = corners[0].Y + lift;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                break;
            case 2:
                corners[1].X = center.X - (frontWidth + skew) / 2;
                corners[0].X = corners[1].X + skew;
                corners[2].X = corners[1].X + frontWidth;
                corners[3].X = corners[0].X + frontWidth;
                corners[0].Y = center.Y - lift / 2;
                corners[1].Y = corners[0].Y + lift;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                break;

            case 3:
                corners[1].X = center.X - (frontWidth + skew) / 2;
                corners[0].X = corners[1].X + frontWidth;
                corners[2].X = corners[1].X + skew;
                corners[3].X = corners[2].X + frontWidth;
                corners[0].Y = center.Y - lift / 2;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + lift;
                corners[3].Y = corners[2].Y;
                break;

            case 4:
                // Octants 4 to 7 mirror 0 to 3, starting from the right edge center.X +
                // (frontWidth + skew) / 2 and subtracting.
                corners[0].X = center.X + (frontWidth + skew) / 2;
                corners[1].X = corners[0].X - frontWidth;
                corners[2].X = corners[1].X - skew;
                corners[3].X = corners[2].X + frontWidth;
                corners[0].Y = center.Y - lift / 2;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + lift;
                corners[3].Y = corners[2].Y;
                break;

            case 5:
                corners[0].X = center.X + (frontWidth + skew) / 2;
                corners[1].X = corners[0].X - skew;
                corners[2].X = corners[1].X - frontWidth;
                corners[3].X = corners[0].X - frontWidth;
                corners[0].Y = center.Y + lift / 2;
                corners[1].Y = corners[0].Y - lift;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                break;

            case 6:
                corners[1].X = center.X + (frontWidth + skew) / 2;
                corners[0].X = corners[1].X - skew;
                corners[2].X = corners[1].X - frontWidth;
                corners[3].X = corners[0].X - frontWidth;
                corners[0].Y = center.Y + lift / 2;
                corners[1].Y = corners[0].Y - lift;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                break;
            case 7:
                corners[1].X = center.X + (frontWidth + skew) / 2;
                corners[0].X = corners[1].X - frontWidth;
                corners[2].X = corners[1].X - skew;
                corners[3].X = corners[2].X - frontWidth;
                corners[0].Y = center.Y + lift / 2;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - lift;
                corners[3].Y = corners[2].Y;
                break;
        }

        // The top ring keeps the base X values and moves up by the box height: with height 150,
        // (140,255) becomes (140,105).
        corners[4].X = corners[0].X;
        corners[5].X = corners[1].X;
        corners[6].X = corners[2].X;
        corners[7].X = corners[3].X;
        corners[4].Y = corners[0].Y - (float)chart.axnw().awkz();
        corners[5].Y = corners[1].Y - (float)chart.axnw().awkz();
        corners[6].Y = corners[2].Y - (float)chart.axnw().awkz();
        corners[7].Y = corners[3].Y - (float)chart.axnw().awkz();
        // Appends copies of all eight corners in index order to awkq, so readers see the base ring
        // followed by the top ring.
        for (int i = 0; i <= 7; i++)
        {
            PointF corner = new PointF(corners[i].X, corners[i].Y);
            chart.axnw().awkq.Add(corner);
        }

        // Each grid call gets six points. DrawWallGridLines measures the axis direction from point
        // 0 to point 1 and draws each line through points 0, 2 and 4, shifted along that
        // direction.
        axisPoints = new PointF[6];
        ExportHelper.ClearPoints(axisPoints);
        if (horizontal)
        {
            // Horizontal bars fill the face 0-3-7-4 with the axno().agen() style even at zero
            // elevation. The vertical branch needs a positive elevation.
            if (chart.adcw() >= 0)
            {
                RectangleF floorBounds = GetBounds(new[] { corners[0], corners[3], corners[7], corners[4] });
                using (Brush floorBrush = BrushFactory.bvjk(chart.axno().agen(), floorBounds))
                {
                    canvas.lpo(floorBrush, new[] { corners[0], corners[3], corners[7], corners[4] });
                }
            }

            // Two walls, 0-1-2-3 and 2-3-7-6, get a brush from axnw().awku() sized to the bounds
            // of that face.
            RectangleF backBounds = GetBounds(new[] { corners[0], corners[1], corners[2], corners[3] });
            using (Brush backBrush = BrushFactory.bvjk(chart.axnw().awku(), backBounds))
            {
                canvas.lpo(backBrush, new[] { corners[0], corners[1], corners[2], corners[3] });
            }

            RectangleF sideBounds = GetBounds(new[] { corners[2], corners[3], corners[7], corners[6] });
            using (Brush sideBrush = BrushFactory.bvjk(chart.axnw().awku(), sideBounds))
            {
                canvas.lpo(sideBrush, new[] { corners[2], corners[3], corners[7], corners[6] });
            }

            // When aaxo() is true each pair is swapped, so offsets run from the opposite end of
            // the axis. This matches GetCrossOffset measuring from max in that case.
            if (!chart.axns().aaxo())
            {
                axisPoints[0] = corners[0];
                axisPoints[1] = corners[1];
                axisPoints[2] = corners[3];
                axisPoints[3] = corners[2];
                axisPoints[4] = corners[7];
                axisPoints[5] = corners[6];
            }
            else
            {
                axisPoints[0] = corners[1];
                axisPoints[1] = corners[0];
                axisPoints[2] = corners[2];
                axisPoints[3] = corners[3];
                axisPoints[4] = corners[6];
                axisPoints[5] = corners[7];
            }

            // The axns() lines run along 0 to 1 and bend through 3 and 7. The axnk() lines below
            // run along 0 to 4.
            DrawWallGridLines(canvas, chart.axns(), axisPoints);
            if (!chart.axnk().aaxo())
            {
                axisPoints[0] = corners[0];
                axisPoints[1] = corners[4];
                axisPoints[2] = corners[3];
                axisPoints[3] = corners[7];
                axisPoints[4] = corners[2];
                axisPoints[5] = corners[6];
            }
            else
            {
                axisPoints[0] = corners[4];
                axisPoints[1] = corners[0];
                axisPoints[2] = corners[7];
                axisPoints[3] = corners[3];
                axisPoints[4] = corners[6];
                axisPoints[5] = corners[2];
            }

            DrawWallGridLines(canvas, chart.axnk(), axisPoints);
            // Floor outlines are drawn after the grid lines so they stay visible over them.
            DrawWallEdges(canvas, chart, corners, horizontal);
            // The box edges use the axnw().awkt() style. Each pen is disposed by its using block.
            using (OutlinePen edgePen = ShapeDrawing2.aibm(chart.axnw().awkt()))
            {
                canvas.lpn(edgePen, corners[0], corners[1]);
                canvas.lpn(edgePen, corners[1], corners[2]);
                canvas.lpn(edgePen, corners[2], corners[3]);
                canvas.lpn(edgePen, corners[0], corners[3]);
                canvas.lpn(edgePen, corners[2], corners[6]);
                canvas.lpn(edgePen, corners[6], corners[7]);
                canvas.lpn(edgePen, corners[7], corners[3]);
            }
        }
        else
        {
            // For columns the floor is the base ring 0-1-2-3, filled only when the elevation is
            // positive.
            if (chart.adcw() > 0)
            {
                RectangleF floorBounds = GetBounds(new[] { corners[0], corners[1], corners[2], corners[3] });
                using (Brush floorBrush = BrushFactory.bvjk(chart.axno().agen(), floorBounds))
                {
                    canvas.lpo(floorBrush, new[] { corners[0], corners[1], corners[2], corners[3] });
                }
            }

            using (OutlinePen edgePen = ShapeDrawing2.aibm(chart.axnw().awkt()))
            {
                // Each octant fills the two walls facing away from the viewer and draws grid lines
                // on them for the axns(), axnk() and axnu() axes, in that order. It then outlines
                // the floor and draws seven box edges.
                switch (octant)
                {
                    default:
                        break;
                    case 0:
                    case 1:
                    case 8:
                        // The GraphicsPath objects here are only used to compute bounds and are
                        // disposed once the brush has been used.
                        GraphicsPath leftPath = new GraphicsPath();
                        leftPath.AddPolygon(new[] { corners[0], corners[3], corners[7], corners[4] });
                        using (Brush leftBrush = BrushFactory.bvjk(chart.axnw().awku(), ImageTextHelper.GetPathBounds(leftPath)))
                        {
                            canvas.lpo(leftBrush, new[] { corners[0], corners[3], corners[7], corners[4] });
                        }

                        leftPath.Dispose();
                        GraphicsPath backPath = new GraphicsPath();
                        backPath.AddPolygon(new[] { corners[2], corners[3], corners[7], corners[6] });
                        using (Brush backBrush = BrushFactory.bvjk(chart.axnw().awku(), ImageTextHelper.GetPathBounds(backPath)))
                        {
                            canvas.lpo(backBrush, new[] { corners[2], corners[3], corners[7], corners[6] });
                        }

                        backPath.Dispose();

                        // axns() lines run up from the base (0 to 4) and across the two walls
                        // through corners 3 and 2.
                        if (!chart.axns().aaxo())
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[4];
                            axisPoints[2] = corners[3];
                            axisPoints[3] = corners[7];
                            axisPoints[4] = corners[2];
                            axisPoints[5] = corners[6];
                        }
                        else
                        {
                            axisPoints[0] = corners[4];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[7];
                            axisPoints[3] = corners[3];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[2];
                        }

                        DrawWallGridLines(canvas, chart.axns(), axisPoints);
                        // axnk() lines run along the base from 0 to 1 and climb the back wall
                        // through corners 3 and 2 to 7 and 6.
                        if (!chart.axnk().aaxo())
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[1];
                            axisPoints[2] = corners[3];
                            axisPoints[3] = corners[2];
                            axisPoints[4] = corners[7];
                            axisPoints[5] = corners[6];
                        }
                        else
                        {
                            axisPoints[0] = corners[1];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[2];
                            axisPoints[3] = corners[3];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[7];
                        }

                        DrawWallGridLines(canvas, chart.axnk(), axisPoints);
                        // The third axis, axnu(), runs along edge 1 to 2 and crosses the floor
                        // toward corner 0 and up to corner 4.
                        if (!chart.axnu().aaxo())
                        {
                            axisPoints[0] = corners[1];
                            axisPoints[1] = corners[2];
                            axisPoints[2] = corners[0];
                            axisPoints[3] = corners[3];
                            axisPoints[4] = corners[4];
                            axisPoints[5] = corners[7];
                        }
                        else
                        {
                            axisPoints[0] = corners[2];
                            axisPoints[1] = corners[1];
                            axisPoints[2] = corners[3];
                            axisPoints[3] = corners[0];
                            axisPoints[4] = corners[7];
                            axisPoints[5] = corners[4];
                        }

                        DrawWallGridLines(canvas, chart.axnu(), axisPoints);
                        DrawWallEdges(canvas, chart, corners, horizontal);
                        // These seven edges outline the two back walls and the base and top lines
                        // between them.
                        canvas.lpn(edgePen, corners[0], corners[4]);
                        canvas.lpn(edgePen, corners[3], corners[7]);
                        canvas.lpn(edgePen, corners[2], corners[6]);
                        canvas.lpn(edgePen, corners[0], corners[3]);
                        canvas.lpn(edgePen, corners[3], corners[2]);
                        canvas.lpn(edgePen, corners[7], corners[4]);
                        canvas.lpn(edgePen, corners[7], corners[6]);
                        break;
                    case 2:
                    case 3:
                        // In octants 2 and 3 the far walls are 0-3-7-4 and 0-1-5-4, so grid lines
                        // and edges move to those faces.
                        RectangleF leftBounds = GetBounds(new[] { corners[0], corners[3], corners[7], corners[4] });
                        using (Brush leftBrush = BrushFactory.bvjk(chart.axnw().awku(), leftBounds))
                        {
                            canvas.lpo(leftBrush, new[] { corners[0], corners[3], corners[7], corners[4] });
                        }

                        RectangleF frontBounds = GetBounds(new[] { corners[0], corners[1], corners[5], corners[4] });
                        using (Brush frontBrush = BrushFactory.bvjk(chart.axnw().awku(), frontBounds))
                        {
                            canvas.lpo(frontBrush, new[] { corners[0], corners[1], corners[5], corners[4] });
                        }

                        if (!chart.axns().aaxo())
                        {
                            axisPoints[0] = corners[1];
                            axisPoints[1] = corners[5];
                            axisPoints[2] = corners[0];
                            axisPoints[3] = corners[4];
                            axisPoints[4] = corners[3];
                            axisPoints[5] = corners[7];
                        }
                        else
                        {
                            axisPoints[0] = corners[5];
                            axisPoints[1] = corners[1];
                            axisPoints[2] = corners[4];
                            axisPoints[3] = corners[0];
                            axisPoints[4] = corners[7];
                            axisPoints[5] = corners[3];
                        }

                        DrawWallGridLines(canvas, chart.axns(), axisPoints);
                        if (!chart.axnk().aaxo())
                        {
                            axisPoints[0] = corners[3];
                            axisPoints[1] = corners[2];
                            axisPoints[2] = corners[0];
                            axisPoints[3] = corners[1];
                            axisPoints[4] = corners[4];
                            axisPoints[5] = corners[5];
                        }
                        else
                        {
                            axisPoints[0] = corners[2];
                            axisPoints[1] = corners[3];
                            axisPoints[2] = corners[1];
                            axisPoints[3] = corners[0];
                            axisPoints[4] = corners[5];
                            axisPoints[5] = corners[4];
                        }

                        DrawWallGridLines(canvas, chart.axnk(), axisPoints);
                        if (!chart.axnu().aaxo())
                        {
                            axisPoints[0] = corners[1];
                            axisPoints[1] = corners[2];
                            axisPoints[2] = corners[0];
                            axisPoints[3] = corners[3];
                            axisPoints[4] = corners[4];
                            axisPoints[5] = corners[7];
                        }
                        else
                        {
                            axisPoints[0] = corners[2];
                            axisPoints[1] = corners[1];
                            axisPoints[2] = corners[3];
                            axisPoints[3] = corners[0];
                            axisPoints[4] = corners[7];
                            axisPoints[5] = corners[4];
                        }

                        DrawWallGridLines(canvas, chart.axnu(), axisPoints);
                        DrawWallEdges(canvas, chart, corners, horizontal);
                        canvas.lpn(edgePen, corners[0], corners[4]);
                        canvas.lpn(edgePen, corners[3], corners[7]);
                        canvas.lpn(edgePen, corners[1], corners[5]);
                        canvas.lpn(edgePen, corners[0], corners[3]);
                        canvas.lpn(edgePen, corners[0], corners[1]);
                        canvas.lpn(edgePen, corners[7], corners[4]);
                        canvas.lpn(edgePen, corners[4], corners[5]);
                        break;
                    case 4:
                    case 5:
                        // In octants 4 and 5 the far walls are 0-1-5-4 and 1-2-6-5.
                        RectangleF nearBounds = GetBounds(new[] { corners[0], corners[1], corners[5], corners[4] });
                        using (Brush nearBrush = BrushFactory.bvjk(chart.axnw().awku(), nearBounds))
                        {
                            canvas.lpo(nearBrush, new[] { corners[0], corners[1], corners[5], corners[4] });
                        }

                        RectangleF rightBounds = GetBounds(new[] { corners[1], corners[2], corners[6], corners[5] });
                        using (Brush rightBrush = BrushFactory.bvjk(chart.axnw().awku(), rightBounds))
                        {
                            canvas.lpo(rightBrush, new[] { corners[1], corners[2], corners[6], corners[5] });
                        }

                        if (!chart.axns().aaxo())
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[4];
                            axisPoints[2] = corners[1];
                            axisPoints[3] = corners[5];
                            axisPoints[4] = corners[2];
                            axisPoints[5] = corners[6];
                        }
                        else
                        {
                            axisPoints[0] = corners[4];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[5];
                            axisPoints[3] = corners[1];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[2];
                        }

                        DrawWallGridLines(canvas, chart.axns(), axisPoints);
                        if (!chart.axnk().aaxo())
                        {
                            axisPoints[0] = corners[3];
                            axisPoints[1] = corners[2];
                            axisPoints[2] = corners[0];
                            axisPoints[3] = corners[1];
                            axisPoints[4] = corners[4];
                            axisPoints[5] = corners[5];
                        }
                        else
                        {
                            axisPoints[0] = corners[2];
                            axisPoints[1] = corners[3];
                            axisPoints[2] = corners[1];
                            axisPoints[3] = corners[0];
                            axisPoints[4] = corners[5];
                            axisPoints[5] = corners[4];
                        }

                        DrawWallGridLines(canvas, chart.axnk(), axisPoints);
                        if (!chart.axnu().aaxo())
                        {
                            axisPoints[0] = corners[3];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[2];
                            axisPoints[3] = corners[1];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[5];
                        }
                        else
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[3];
                            axisPoints[2] = corners[1];
                            axisPoints[3] = corners[2];
                            axisPoints[4] = corners[5];
                            axisPoints[5] = corners[6];
                        }

                        DrawWallGridLines(canvas, chart.axnu(), axisPoints);
                        DrawWallEdges(canvas, chart, corners, horizontal);
                        canvas.lpn(edgePen, corners[0], corners[4]);
                        canvas.lpn(edgePen, corners[1], corners[5]);
                        canvas.lpn(edgePen, corners[2], corners[6]);
                        canvas.lpn(edgePen, corners[0], corners[1]);
                        canvas.lpn(edgePen, corners[1], corners[2]);
                        canvas.lpn(edgePen, corners[4], corners[5]);
                        canvas.lpn(edgePen, corners[5], corners[6]);
                        break;
                    case 6:
                    case 7:
                        // In octants 6 and 7 the far walls are 1-2-6-5 and 2-3-7-6.
                        RectangleF sideBounds = GetBounds(new[] { corners[1], corners[2], corners[6], corners[5] });
                        using (Brush sideBrush = BrushFactory.bvjk(chart.axnw().awku(), sideBounds))
                        {
                            canvas.lpo(sideBrush, new[] { corners[1], corners[2], corners[6], corners[5] });
                        }

                        RectangleF farBounds = GetBounds(new[] { corners[2], corners[3], corners[7], corners[6] });
                        using (Brush farBrush = BrushFactory.bvjk(chart.axnw().awku(), farBounds))
                        {
                            canvas.lpo(farBrush, new[] { corners[2], corners[3], corners[7], corners[6] });
                        }

                        if (!chart.axns().aaxo())
                        {
                            axisPoints[0] = corners[3];
                            axisPoints[1] = corners[7];
                            axisPoints[2] = corners[2];
                            axisPoints[3] = corners[6];
                            axisPoints[4] = corners[1];
                            axisPoints[5] = corners[5];
                        }
                        else
                        {
                            axisPoints[0] = corners[7];
                            axisPoints[1] = corners[3];
                            axisPoints[2] = corners[6];
                            axisPoints[3] = corners[2];
                            axisPoints[4] = corners[5];
                            axisPoints[5] = corners[1];
                        }

                        DrawWallGridLines(canvas, chart.axns(), axisPoints);
                        if (!chart.axnk().aaxo())
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[1];
                            axisPoints[2] = corners[3];
                            axisPoints[3] = corners[2];
                            axisPoints[4] = corners[7];
                            axisPoints[5] = corners[6];
                        }
                        else
                        {
                            axisPoints[0] = corners[1];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[2];
                            axisPoints[3] = corners[3];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[7];
                        }

                        DrawWallGridLines(canvas, chart.axnk(), axisPoints);
                        if (!chart.axnu().aaxo())
                        {
                            axisPoints[0] = corners[3];
                            axisPoints[1] = corners[0];
                            axisPoints[2] = corners[2];
                            axisPoints[3] = corners[1];
                            axisPoints[4] = corners[6];
                            axisPoints[5] = corners[5];
                        }
                        else
                        {
                            axisPoints[0] = corners[0];
                            axisPoints[1] = corners[3];
                            axisPoints[2] = corners[1];
                            axisPoints[3] = corners[2];
                            axisPoints[4] = corners[5];
                            axisPoints[5] = corners[6];
                        }

                        DrawWallGridLines(canvas, chart.axnu(), axisPoints);
                        DrawWallEdges(canvas, chart, corners, horizontal);
                        canvas.lpn(edgePen, corners[3], corners[7]);
                        canvas.lpn(edgePen, corners[1], corners[5]);
                        canvas.lpn(edgePen, corners[2], corners[6]);
                        canvas.lpn(edgePen, corners[2], corners[3]);
                        canvas.lpn(edgePen, corners[1], corners[2]);
                        canvas.lpn(edgePen, corners[6], corners[7]);
                        canvas.lpn(edgePen, corners[5], corners[6]);
                        break;
                }
            }
        }

        // Pixel distance from the start of axns() to its crossing value. Zero means the crossing
        // sits on the edge already drawn, so nothing more is added.
        int crossOffset = GetCrossOffset(chart.axns(), horizontal);
        if (crossOffset != 0)
        {
            PointF[] boxCorners = CalloutLayout.GetBoxCorners(chart);
            if (horizontal)
            {
                // Horizontal bars get a vertical segment offset right from box corner 2, as tall
                // as the box, drawn with axnk().bnul().
                ShapeDrawing2.FillRegion(canvas, boxCorners[2].X + crossOffset, boxCorners[2].Y, boxCorners[2].X + crossOffset, boxCorners[2].Y - chart.axnw().awkz(),
                    chart.axnk().bnul());
                return;
            }

            // Columns get a segment from box corner 2 to box corner 3, raised by the offset.
            ShapeDrawing2.FillRegion(canvas, boxCorners[2].X, boxCorners[2].Y - crossOffset, boxCorners[3].X, boxCorners[3].Y - crossOffset, chart.axnk().bnul());
        }
    }

    /// <summary>
    /// Outlines the floor face, using the same quads the floor fills use: 0-3-7-4 for horizontal
    /// bars and 0-1-2-3 otherwise. It uses the axno().agel() style.
    /// </summary>
    private static void DrawWallEdges(Canvas canvas, ChartContext chart, PointF[] corners, bool horizontal)
    {
        using (OutlinePen pen = ShapeDrawing2.aibm(chart.axno().agel()))
        {
            // Only a positive elevation outlines the floor, even for horizontal bars, whose floor
            // is also filled at zero elevation.
            if (chart.adcw() > 0)
            {
                if (horizontal)
                {
                    canvas.lpn(pen, corners[0], corners[3]);
                    canvas.lpn(pen, corners[3], corners[7]);
                    canvas.lpn(pen, corners[7], corners[4]);
                    canvas.lpn(pen, corners[4], corners[0]);
                }
                else
                {
                    canvas.lpn(pen, corners[0], corners[1]);
                    canvas.lpn(pen, corners[1], corners[2]);
                    canvas.lpn(pen, corners[2], corners[3]);
                    canvas.lpn(pen, corners[3], corners[0]);
                }
            }
        }
    }

    /// <summary>
    /// Draws major and then minor grid lines for one axis. A value v maps to the offset (v - min)
    /// along the points[0] to points[1] direction. Each line is two segments, from the shifted
    /// point 0 to the shifted point 2 and then to the shifted point 4, bending across two walls.
    /// </summary>
    private static void DrawWallGridLines(Canvas canvas, Axis2 axis, PointF[] points)
    {
        ChartContext chart = axis.bnuk();
        double majorPosition, minorPosition, majorOffset, minorOffset, span, stepX, stepY;
        DateUnit unit = axis.aaxg();
        // On a logarithmic axis (aaxl()) the bounds and units are taken through SafeLog10, so the
        // stepping below is linear in log space.
        double max = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw();
        double min = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya();
        double majorUnit = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxu()) : axis.aaxu();
        double minorUnit = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxy()) : axis.aaxy();
        // A date axis with aaxf() equal to 0 measures its span in whole aaxg() periods plus one.
        // Other axes use max - min.
        if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
        {
            span = AxisPainter.DateDifference(unit, (int)max, (int)min, chart.aded()) + 1;
        }
        else
        {
            span = max - min;
        }

        // Example: max 100, min 0 and points running from Y 300 to Y 100 give stepY = -2 pixels
        // per unit.
        stepX = (points[1].X - points[0].X) / span;
        stepY = (points[1].Y - points[0].Y) / span;
        if (axis.bnun().aedk())
        {
            // A positive unit is required. With zero or a negative unit the position would never
            // pass max.
            if (majorUnit > 0D)
            {
                if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
                {
                    majorPosition = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)min, chart.aded());
                }
                else
                {
                    // The first major line is one unit past min, so the edge at min is not drawn
                    // again. In the example, lines fall at offsets 20, 40, 60, 80 and 100, which
                    // is Y 260, 220, 180, 140 and 100.
                    majorPosition = min + majorUnit;
                }

                // Working copies are taken so that the points array passed in is not moved.
                PointF start = ExportHelper.ClonePoint(points[0]), corner = ExportHelper.ClonePoint(points[2]), end = ExportHelper.ClonePoint(points[4]);
                // The loop includes max, so a line at the far edge is drawn when the range is a
                // whole number of units.
                while (majorPosition <= max || ((int)axis.aaxf() == 0) && ((axis.aaxh() == AxisKind3.Date) && majorPosition <= max))
                {
                    if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
                    {
                        // On a date axis the offset is counted in periods from min, which matches
                        // the period span used for the step.
                        majorOffset = AxisPainter.DateDifference(unit, (int)majorPosition, (int)min, chart.aded());
                    }
                    else
                    {
                        majorOffset = majorPosition - min;
                    }

                    start.X = points[0].X + (float)(stepX * majorOffset);
                    start.Y = points[0].Y + (float)(stepY * majorOffset);
                    corner.X = points[2].X + (float)(stepX * majorOffset);
                    corner.Y = points[2].Y + (float)(stepY * majorOffset);
                    end.X = points[4].X + (float)(stepX * majorOffset);
                    end.Y = points[4].Y + (float)(stepY * majorOffset);
                    // Both segments use the major-line style from bnun().
                    ShapeDrawing2.FillLine(canvas, start, corner, axis.bnun());
                    ShapeDrawing2.FillLine(canvas, corner, end, axis.bnun());
                    if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
                    {
                        // Date axes advance by AddPeriods from aaxv() and the major unit, so the
                        // months or years step by the calendar.
                        majorPosition = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)majorPosition, chart.aded());
                    }
                    else
                    {
                        majorPosition = majorPosition + majorUnit;
                    }
                }
            }
        }

        // Minor lines follow the same scheme with bnuo() styling and the minor unit. For date axes
        // the period comes from aaxz() and the unit from aaxy().
        if (axis.bnuo().aedk() && minorUnit > 0D)
        {
            if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
            {
                minorPosition = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)min, chart.aded());
            }
            else
            {
                minorPosition = min + minorUnit;
            }

            PointF start = ExportHelper.ClonePoint(points[0]);
            PointF corner = ExportHelper.ClonePoint(points[2]);
            PointF end = ExportHelper.ClonePoint(points[4]);
            while (minorPosition <= max || ((int)axis.aaxf() == 0) && ((axis.aaxh() == AxisKind3.Date) && minorPosition <= max))
            {
                if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
                {
                    minorOffset = AxisPainter.DateDifference(unit, (int)minorPosition, (int)min, chart.aded());
                }
                else
                {
                    minorOffset = minorPosition - min;
                }

                start.X = points[0].X + (float)(stepX * minorOffset);
                start.Y = points[0].Y + (float)(stepY * minorOffset);
                corner.X = points[2].X + (float)(stepX * minorOffset);
                corner.Y = points[2].Y + (float)(stepY * minorOffset);
                end.X = points[4].X + (float)(stepX * minorOffset);
                end.Y = points[4].Y + (float)(stepY * minorOffset);
                ShapeDrawing2.FillLine(canvas, start, corner, axis.bnuo());
                ShapeDrawing2.FillLine(canvas, corner, end, axis.bnuo());
                if (((int)axis.aaxf() == 0) && (axis.aaxh() == AxisKind3.Date))
                {
                    minorPosition = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)minorPosition, axis.bnuk().aded());
                }
                else
                {
                    // The step uses minorUnit, which on a logarithmic axis is in log space
                    // like min and max.
                    minorPosition = minorPosition + minorUnit;
                }
            }
        }
    }

    /// <summary>
    /// Returns the pixel distance from the axis start to its crossing value aaxi(), scaled to the
    /// box height, or to the width for horizontal bars. Logarithmic axes are measured in log space.
    /// </summary>
    private static int GetCrossOffset(Axis2 axis, bool horizontal)
    {
        ChartContext chart = axis.bnuk();
        double crossAt = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxi()) : axis.aaxi(),
            max = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw(),
            min = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya();
        // A reversed axis measures the crossing from max, matching the swapped point pairs in
        // DrawBar3D.
        if (axis.aaxo())
        {
            crossAt = max - crossAt;
        }
        else
        {
            crossAt = crossAt - min;
        }

        float length = chart.axnw().awkz();
        if (horizontal)
        {
            length = chart.axnw().awkx();
        }

        // Example: min 0, max 100, crossAt 25 and height 200 give 50. The cast truncates, so a
        // distance under one pixel becomes 0 and nothing is drawn for it.
        return (int)(crossAt / (max - min) * length);
    }

    /// <summary>
    /// True only for Pie3D and Pie3DExploded, which both public methods skip.
    /// </summary>
    private static bool IsPie3D(ChartContext chart)
    {
        ChartType2 type = chart.addw();
        if (type == ChartType2.Pie3D || type == ChartType2.Pie3DExploded)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True for Area3D, Column3D, ConicalColumn3D, CylindricalColumn3D, Line3D and PyramidColumn3D.
    /// LayoutBarInRect divides their depth among the series.
    /// </summary>
    internal static bool IsOutlinedKind(ChartContext chart)
    {
        ChartType2 type = chart.addw();
        if (type == ChartType2.Area3D || type == ChartType2.Column3D || type == ChartType2.ConicalColumn3D ||
            type == ChartType2.CylindricalColumn3D || type == ChartType2.Line3D || type == ChartType2.PyramidColumn3D)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the axis-aligned rectangle around the given points, used to size each face's brush.
    /// </summary>
    private static RectangleF GetBounds(PointF[] points)
    {
        float minY = 2147483647f,
            minX = 2147483647f,
            maxY = 0f,
            maxX = 0f;

        for (int i = 0; i < points.Length; i++)
        {
            PointF point = points[i];
            if (point.X < minX)
            {
                minX = point.X;
            }

            if (point.X > maxX)
            {
                maxX = point.X;
            }

            if (point.Y < minY)
            {
                minY = point.Y;
            }

            if (point.Y > maxY)
            {
                maxY = point.Y;
            }
        }

        // All four values are truncated to whole numbers. Corners (140,255), (160,245), (160,95)
        // and (140,105) give X 140, Y 95, width 20 and height 160.
        return new RectangleF((int)minX, (int)minY, (int)(maxX - minX), (int)(maxY - minY));
    }
}
