internal partial struct PieChartRenderer2
{
    /// <summary>
    /// Draws text centred in bounds at a rotation. The GraphicsState taken from lpx at the start is
    /// passed back to the canvas at the end, around the hint change and the lpt and lpn calls.
    /// Rotation 0 draws the text directly. A rotation of plus or minus 90 swaps the box's width and
    /// height. Any other angle measures the text on one line and draws it in a box of that measured
    /// size.
    /// </summary>
    public static void DrawRotatedText(Canvas canvas, DataLabel2 label, System.Drawing.RectangleF bounds, string text, int rotation, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontalAlignment, TextAlignment2 verticalAlignment)
    {
        System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
        // Anti-aliasing is forced only when both nested label settings return true and the label
        // is OutsideEnd or BestFit. Otherwise the canvas keeps its current hint.
        if (label.atob().auwu().adcp().auww().bcgw())
        {
            if (label.atob().auww().bcgw())
            {
                if (label.ajdi() == LabelPosition.OutsideEnd || label.ajdi() == LabelPosition.BestFit)
                {
                    if (canvas.lqi() != System.Drawing.Text.TextRenderingHint.AntiAlias)
                    {
                        canvas.lpn(System.Drawing.Text.TextRenderingHint.AntiAlias, false);
                    }
                }
            }
        }

        System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
        format.Alignment = TextLayoutHelper.ToStringAlignment(horizontalAlignment);
        format.LineAlignment = TextLayoutHelper.ToStringAlignment(verticalAlignment);
        System.Drawing.Brush brush = new System.Drawing.SolidBrush(color);
        // Only the magnitude picks the branch. The sign still reaches the canvas through
        // -rotation, so 90 and -90 both take the second branch.
        System.Int32 angle = System.Math.Abs(rotation);
        if (angle == 0)
        {
            canvas.lpn(text, font, brush, bounds, format);
        }
        else if (angle == 90)
        {
            canvas.lpt(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            canvas.lpn((float)-rotation);
            // The box is laid out again around the origin with its sides swapped. For example,
            // bounds 40 wide and 100 high become a 100 by 40 box at (-50, -20), centred on the
            // point passed to lpt.
            bounds = new System.Drawing.RectangleF(-bounds.Height / 2f, -bounds.Width / 2f, bounds.Height, bounds.Width);
            bounds.Height += 0.5f;
            canvas.lpn(text, font, brush, bounds, format);
        }
        else
        {
            // The diagonal is the longest straight line that fits inside bounds. For example, a 30
            // by 40 box gives 50, which becomes the width limit for measuring with NoWrap.
            double diagonal = System.Math.Sqrt(System.Math.Pow(bounds.Width, 2d) + System.Math.Pow(bounds.Height, 2d));
            format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            System.Drawing.SizeF size = canvas.lpn(text, font, (int)diagonal, format);
            canvas.lpt(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            canvas.lpn((float)-rotation);
            System.Drawing.RectangleF rotated = new System.Drawing.RectangleF(-size.Width / 2f, -size.Height / 2f, size.Width, size.Height);
            canvas.lpn(text, font, brush, rotated, format);
        }

        brush.Dispose();
        canvas.lpn(state);
    }

    /// <summary>
    /// Computes rounding corrections for whole-number percentages and stores them in the atnv field
    /// of point labels. Each share is abs(value) / total * 100, rounded half up. If the rounded sum
    /// is below 100, the point that lost the most by rounding down gets a positive correction. If
    /// the sum is above 100, the point that gained the least by rounding up gets a negative one. A
    /// runner-up is also corrected when the sum is off by two or more.
    /// </summary>
    public static void AdjustPercentages(DataPointCollection points)
    {
        System.Int32 roundedSum;
        System.Int32 second;
        System.Int32 first;
        double fraction;
        double secondFraction;
        double total = 0d;
        System.Int32 index;
        for (index = 0; index < points.Count; index++)
        {
            total += System.Math.Abs(points[index].GetOpacity());
            continue;
        }

        // If all values are zero or there are no points, every label stays unchanged and no
        // division by zero happens.
        if (total == 0d)
        {
            return;
        }

        // Low tracks the largest fraction below 0.5, and high tracks the smallest fraction above
        // 0.5. A fraction of exactly 0.5 or 0 is never chosen. Because the comparisons are strict,
        // ties keep the earlier point.
        double lowFraction = 0d;
        double highFraction = 1d;
        System.Int32 lowIndex = -1;
        System.Int32 highIndex = -1;
        roundedSum = 0;
        DataLabel2 lowLabel, nextLowLabel, highLabel, nextHighLabel;
        System.Double percent;
        for (first = 0; first < points.Count; first++)
        {
            points.aqjd(first);
            percent = System.Math.Abs(points[first].GetOpacity()) / total * 100d;
            // For a non-negative percent, adding 0.5 before the cast rounds half up, so 33.33
            // gives 33 and 33.6 gives 34.
            roundedSum += (System.Int32)(percent + 0.5);
            fraction = percent - (System.Int32)percent;
            if (fraction < 0.5 && fraction > lowFraction)
            {
                lowFraction = fraction;
                lowIndex = first;
            }

            if (fraction > 0.5 && fraction < highFraction)
            {
                highFraction = fraction;
                highIndex = first;
            }
        }

        double nextLowFraction = 0d;
        double nextHighFraction = 1d;
        System.Int32 nextLowIndex = -1;
        System.Int32 nextHighIndex = -1;
        // Runner-ups are used only when the sum is below 99 or above 101, so the second pass runs
        // only then.
        if (roundedSum < 99 || roundedSum > 101)
        {
            for (second = 0; second < points.Count; second++)
            {
                points.aqjd(second);
                System.Double secondPercent = System.Math.Abs(points[second].GetOpacity()) / total * 100d;
                secondFraction = secondPercent - (System.Int32)secondPercent;
                // Because of the <= and >= comparisons, a runner-up must be a different point but
                // may tie the first pick's fraction.
                if (second != lowIndex && secondFraction <= lowFraction && secondFraction > nextLowFraction)
                {
                    nextLowFraction = secondFraction;
                    nextLowIndex = second;
                }

                if (second != highIndex && secondFraction >= highFraction && secondFraction < nextHighFraction)
                {
                    nextHighFraction = secondFraction;
                    nextHighIndex = second;
                }
            }
        }

        // Example: three equal values give 33.333 each, which round to 33 for a sum of 99. Point 0
        // is the low pick with fraction 0.333, so it gets (1 - 0.333) / 100 = 0.00667, which lifts
        // its share from 0.3333 to 0.34. Since 99 is not below 99, no runner-up is changed.
        if (lowIndex != -1 && roundedSum < 100)
        {
            lowLabel = points.aqjd(lowIndex).GetLineFormat();
            System.String lowMode = System.String.Empty;
            // If ajdw is true or ajdv is empty, the mode falls back to the same pooled string the
            // check below needs, so the correction applies. Any other ajdv value leaves the label
            // untouched.
            if (lowLabel.ajdw())
            {
                lowMode = StringPool.Lookup(-187824775);
            }
            else
            {
                lowMode = lowLabel.ajdv() == System.String.Empty ? StringPool.Lookup(-187824775) : lowLabel.ajdv();
            }

            if (lowMode == StringPool.Lookup(-187824775))
            {
                lowLabel.atnv = (1d - lowFraction) / 100d;
            }
        }

        if (nextLowIndex != -1 && roundedSum < 99)
        {
            nextLowLabel = points.aqjd(nextLowIndex).GetLineFormat();
            System.String nextLowMode = System.String.Empty;
            if (nextLowLabel.ajdw())
            {
                nextLowMode = StringPool.Lookup(-187824775);
            }
            else
            {
                nextLowMode = nextLowLabel.ajdv() == System.String.Empty ? StringPool.Lookup(-187824775) : nextLowLabel.ajdv();
            }

            if (nextLowMode == StringPool.Lookup(-187824775))
            {
                nextLowLabel.atnv = (1d - nextLowFraction) / 100d;
            }
        }

        if (highIndex != -1 && roundedSum > 100)
        {
            highLabel = points.aqjd(highIndex).GetLineFormat();
            System.String highMode = System.String.Empty;
            if (highLabel.ajdw())
            {
                highMode = StringPool.Lookup(-187824775);
            }
            else
            {
                highMode = highLabel.ajdv() == System.String.Empty ? StringPool.Lookup(-187824775) : highLabel.ajdv();
            }

            if (highMode == StringPool.Lookup(-187824775))
            {
                // The high correction is negative. For example, 33.6, 33.6 and 32.8 round to 34,
                // 34 and 33, a sum of 101. The first 33.6 has the smallest fraction above 0.5, so
                // it gets (0.6 - 1) / 100 = -0.004, taking its share from 0.336 to 0.332.
                highLabel.atnv = (highFraction - 1d) / 100d;
            }
        }

        if (nextHighIndex != -1 && roundedSum > 101)
        {
            nextHighLabel = points.aqjd(nextHighIndex).GetLineFormat();
            System.String nextHighMode = System.String.Empty;
            if (nextHighLabel.ajdw())
            {
                nextHighMode = StringPool.Lookup(-187824775);
            }
            else
            {
                nextHighMode = nextHighLabel.ajdv() == System.String.Empty ? StringPool.Lookup(-187824775) : nextHighLabel.ajdv();
            }

            if (nextHighMode == StringPool.Lookup(-187824775))
            {
                nextHighLabel.atnv = (nextHighFraction - 1d) / 100d;
            }
        }
    }

    /// <summary>
    /// Builds one ring segment per point and places its label. Every point gets the same sweep of
    /// 360/count degrees, starting at the first-slice angle minus 90. The value divided by the
    /// largest value scales the segment's radial size, and the explosion percentage moves its
    /// centre outward. The paths go to each point's frame and text frame. Label entries and
    /// optional leader lines are added to the caller's lists.
    /// </summary>
    public static void DrawPieSlices(Canvas canvas, Series series, System.Drawing.Rectangle bounds, System.Collections.ArrayList labelEntries, System.Collections.ArrayList leaderLines)
    {
        DataLabel2 label;
        double ringRadius, px, py, ringWidth, startAngle, outerRadius;
        DataPointCollection points;
        double sweep, edgeAngle;
        System.Int32 pointIndex;
        ShapeNode3 point;
        double labelX, labelY;
        System.Single leaderLength;
        double innerRadius, centerX, centerY;
        System.Drawing.Drawing2D.GraphicsPath path;
        System.Int32 index;
        System.Object[] entry;
        System.Int32 sliceIndex, pathIndex;
        ChartArea chartArea = series.kmm();
        double total, labelAngle;
        System.Collections.ArrayList nodes, paths;
        System.Int32 count;
        System.Double maxValue;
        System.Int32 pathCursor;
        ShapeNode3 current;
        System.Drawing.Drawing2D.GraphicsPath leaderPath;
        System.Object[] leaderEntry;
        System.Int32 firstSliceAngle = series.koa();
        System.Int32 seriesIndex;
        System.Double midAngle;
        System.Single labelScale;
        System.Double share, labelDegrees;
        System.Drawing.Region overlap;
        System.Int32 holeSize = series.koc();
        // The radii come from the width only. For example, width 200 with hole size 50 gives an
        // outer radius of 100, an inner radius of 50 and a ring width of 50.
        outerRadius = bounds.Width / 2d;
        innerRadius = outerRadius * holeSize / 100d;
        ringWidth = outerRadius - innerRadius;
        centerX = bounds.X + bounds.Width / 2d;
        centerY = bounds.Y + bounds.Height / 2d;
        System.Drawing.RectangleF ringBounds = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        ringRadius = innerRadius;
        nodes = new System.Collections.ArrayList();
        paths = new System.Collections.ArrayList();
        System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
        canvas.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        seriesIndex = series.kpe();
        total = 0d;
        points = series.knl();
        count = points.Count;
        // maxValue takes the largest signed value, while total adds absolute values, so a negative
        // point adds to total but never sets the scale.
        maxValue = System.Double.MinValue;
        for (index = 0; index < count; index++)
        {
            total += System.Math.Abs(points[index].GetOpacity());
            maxValue = System.Math.Max(maxValue, points[index].GetOpacity());
        }

        startAngle = firstSliceAngle - 90f;
        // With no points, the division gives infinity instead of an exception, and every loop
        // below is skipped.
        sweep = 360d / count;
        System.Double offsetX, offsetY;
        System.Drawing.RectangleF innerBounds, outerBounds;
        System.Drawing.Drawing2D.GraphicsPath nodePath;
        System.Single labelWidth;
        System.Drawing.SizeF labelSize;
        for (sliceIndex = 0; sliceIndex < count; sliceIndex++)
        {
            point = points.aqjd(sliceIndex);
            // Degrees are converted to the counter-clockwise, y-up convention that Cos and Sin
            // use, because GDI+ arcs turn clockwise with y pointing down. For example, startAngle
            // -90 with sweep 90 gives 360 + 90 - 45 = 405, which points the same way as 45.
            midAngle = (360d - startAngle - sweep / 2d) * System.Math.PI / 180d;
            // GetWidth is treated as a percentage of the outer radius. For example, 10 on a radius
            // of 100 moves the centre 10 units along the middle angle.
            System.Double explosion = outerRadius * point.GetWidth() / 100d;
            offsetX = explosion * System.Math.Cos(midAngle);
            offsetY = explosion * System.Math.Sin(midAngle);
            centerX = bounds.X + bounds.Width / 2d + offsetX;
            centerY = bounds.Y + bounds.Height / 2d - offsetY;
            ringBounds.X = (System.Single)(centerX - ringRadius);
            ringBounds.Y = (System.Single)(centerY - ringRadius);
            ringBounds.Width = (System.Single)(2d * ringRadius);
            // Width is the full inner diameter, but height is the inner radius plus the value's
            // share of the outer radius. For example, 50 + 100 * 0.5 = 100.
            ringBounds.Height = (System.Single)(ringRadius + outerRadius * point.GetOpacity() / maxValue);
            path = new System.Drawing.Drawing2D.GraphicsPath();
            innerBounds = ExportHelper.CopyRectangleF(ringBounds);
            // AddArc rejects a zero-sized rectangle, which occurs when the hole size is 0, so the
            // inner arc is skipped in that case.
            if (innerBounds.Width > 0f && innerBounds.Height > 0f)
            {
                path.AddArc(innerBounds, (System.Single)startAngle, (System.Single)sweep);
            }

            edgeAngle = (360d - startAngle - sweep) * System.Math.PI / 180d;
            px = ringRadius * System.Math.Cos(edgeAngle);
            py = ringRadius * System.Math.Sin(edgeAngle);
            px = centerX + px;
            py = centerY - py;
            System.Drawing.PointF innerStart = new System.Drawing.PointF((System.Single)px, (System.Single)py);
            px = ringRadius * System.Math.Cos(edgeAngle);
            py = ringRadius * System.Math.Sin(edgeAngle);
            px = centerX + px;
            py = centerY - py;
            System.Drawing.PointF innerEnd = new System.Drawing.PointF((System.Single)px, (System.Single)py);
            path.AddLine(innerStart, innerEnd);
            // The outer rectangle is the inner one grown by ringWidth on each side. Its arc runs
            // backwards with a negative sweep, so the outline continues from the end angle.
            outerBounds = ExportHelper.CopyRectangleF(ringBounds);
            outerBounds.X -= (System.Single)ringWidth;
            outerBounds.Y -= (System.Single)ringWidth;
            outerBounds.Width += 2f * (System.Single)ringWidth;
            outerBounds.Height += 2f * (System.Single)ringWidth;
            path.AddArc(outerBounds, (System.Single)(startAngle + sweep), -(System.Single)sweep);
            // The closing edge lies along the start angle and runs from the outer radius back to
            // the inner one before CloseFigure.
            edgeAngle = (360d - startAngle) * System.Math.PI / 180d;
            px = ringRadius * System.Math.Cos(edgeAngle);
            py = ringRadius * System.Math.Sin(edgeAngle);
            px = centerX + px;
            py = centerY - py;
            System.Drawing.PointF innerPoint = new System.Drawing.PointF((System.Single)px, (System.Single)py);
            px = (ringRadius + ringWidth) * System.Math.Cos(edgeAngle);
            py = (ringRadius + ringWidth) * System.Math.Sin(edgeAngle);
            px = centerX + px;
            py = centerY - py;
            System.Drawing.PointF outerPoint = new System.Drawing.PointF((System.Single)px, (System.Single)py);
            path.AddLine(outerPoint, innerPoint);
            path.CloseFigure();
            // Zero-valued points still get a path, bounds and angles, but their frame never
            // receives the path.
            if (points[sliceIndex].GetOpacity() != 0d)
            {
                point.GetFrame().asub(path);
            }

            nodes.Add(point);
            paths.Add(path);
            point.SetBounds(new System.Drawing.RectangleF(outerBounds.X + outerBounds.Width / 2f, outerBounds.Y + outerBounds.Height / 2f, outerBounds.Width / 2f, outerBounds.Height / 2f));
            point.SetRotation(innerBounds.Width / 2f);
            point.SetPosX((System.Single)startAngle);
            point.SetPosY((System.Single)(startAngle + sweep));
            startAngle += sweep;
        }

        // Text frames get their paths only after every segment is built, matched to their points
        // by the shared index.
        for (pathIndex = 0; pathIndex < nodes.Count; pathIndex++)
        {
            ShapeNode3 node = (ShapeNode3)nodes[pathIndex];
            nodePath = (System.Drawing.Drawing2D.GraphicsPath)paths[pathIndex];
            node.GetTextFrame().cbll(nodePath);
        }

        canvas.lpn(state);
        labelWidth = chartArea.cden;
        pathCursor = -1;
        startAngle = firstSliceAngle - 90f;
        // Labels sit half a ring width past the outer edge: with inner radius 50 and ring width
        // 50, that is 50 + 50 + 25 = 125.
        ringRadius = innerRadius + ringWidth + ringWidth / 2d;
        for (pointIndex = 0; pointIndex < points.Count; pointIndex++)
        {
            current = points.aqjd(pointIndex);
            label = current.GetLineFormat();
            // pathCursor advances for every point, including skipped ones, so it stays equal to
            // pointIndex and selects that point's path.
            pathCursor++;
            if (!IsRenderable(current))
            {
                if (label.atob().auwx().aedk())
                {
                    labelScale = chartArea.cdem * 0.175f;
                }
                else
                {
                    labelScale = chartArea.cdem * 0.2f;
                }

                share = total == 0d ? 0d : points[pointIndex].GetOpacity() / total;
                labelSize = MeasureLabel(canvas, chartArea.addj(), seriesIndex, pointIndex, share, labelScale, labelWidth, 0d);
                labelDegrees = 360d - startAngle - sweep / 2d;
                labelAngle = labelDegrees * System.Math.PI / 180d;
                labelX = ringRadius * System.Math.Cos(labelAngle);
                labelY = ringRadius * System.Math.Sin(labelAngle);
                if (label.ajdi() == LabelPosition.OutsideEnd)
                {
                    // OutsideEnd takes the explosion out of the radius and then adds it back as
                    // distance. For example, width 220 with explosion 10 gives 220 / 2 / 1.1 = 100
                    // and a distance of 10 + 100 * (1 + LabelInset).
                    outerRadius = bounds.Width / 2d / (1f + points[pointIndex].GetWidth() / 100f);
                    System.Double labelDistance = outerRadius * points[pointIndex].GetWidth() / 100d + outerRadius * (1f + LabelInset);
                    labelX = labelDistance * System.Math.Cos(labelAngle);
                    labelY = labelDistance * System.Math.Sin(labelAngle);
                    OffsetLabelByQuadrant(ref labelX, ref labelY, labelDegrees - 360d, labelSize);
                }

                // The polar offsets become screen coordinates around the current centre. Y is
                // subtracted because screen y grows downward.
                labelX = centerX + labelX;
                labelY = centerY - labelY;
                label.atnq = new System.Drawing.PointF((System.Single)labelX, (System.Single)labelY);
                label.atnw = new System.Drawing.PointF((System.Single)labelX, (System.Single)labelY);
                // Other positions centre the box on the point. OutsideEnd keeps the corner set by
                // the quadrant offset.
                if (label.ajdi() != LabelPosition.OutsideEnd)
                {
                    labelX -= labelSize.Width / 2f;
                    labelY -= labelSize.Height / 2f;
                }

                label.atob().auwq = new System.Drawing.Rectangle(ExportHelper.CeilingToInt(labelX), ExportHelper.CeilingToInt(labelY), ExportHelper.CeilingToInt(labelSize.Width), ExportHelper.CeilingToInt(labelSize.Height));
                // akvv runs before bebl is read, and the recorded entry uses bebl, not the
                // rectangle just given to auwq.
                label.atob().akvv();
                System.Drawing.RectangleF labelBounds = new System.Drawing.RectangleF(label.atob().bebl.X, label.atob().bebl.Y, label.atob().bebl.Width, label.atob().bebl.Height);
                entry = new System.Object[]{seriesIndex, pointIndex, share, labelBounds, 0d};
                labelEntries.Add(entry);
                // A leader line is considered only for BestFit labels in series where koh is true.
                // It is drawn only when lpo().nut returns true for the intersection of the segment
                // and the label, or when the value is zero.
                if (series.koh() && label.ajdi() == LabelPosition.BestFit)
                {
                    overlap = new System.Drawing.Region((System.Drawing.Drawing2D.GraphicsPath)paths[pathCursor]);
                    System.Drawing.RectangleF labelRect = new System.Drawing.RectangleF(labelBounds.X, labelBounds.Y, labelBounds.Width, labelBounds.Height);
                    overlap.Intersect(labelRect);
                    if (canvas.lpo().nut(overlap) || current.GetOpacity() == 0d)
                    {
                        leaderLength = (System.Single)(outerRadius * DistanceScale);
                        // A label to the right of its anchor attaches at the middle of its left
                        // edge with a horizontal elbow when the gap exceeds leaderLength.
                        // Otherwise it attaches at the top if it is below the anchor, or at the
                        // bottom if above, with a vertical elbow. A label overlapping the anchor
                        // horizontally gets no elbow. The next branch mirrors this for labels on
                        // the left.
                        if (labelBounds.X > label.atnq.X)
                        {
                            if (labelBounds.X - leaderLength > label.atnq.X)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.X, labelBounds.Y + labelBounds.Height / 2f);
                                label.atnr = new System.Drawing.PointF(label.atns.X - leaderLength, label.atns.Y);
                            }
                            else if (labelBounds.Y > label.atnq.Y)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.X + labelBounds.Width / 2f, labelBounds.Y);
                                label.atnr = new System.Drawing.PointF(label.atns.X, label.atns.Y - leaderLength);
                            }
                            else if (labelBounds.Bottom < label.atnq.Y)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.X + labelBounds.Width / 2f, labelBounds.Bottom);
                                label.atnr = new System.Drawing.PointF(label.atns.X, label.atns.Y + leaderLength);
                            }
                        }
                        else if (labelBounds.Right < label.atnq.X)
                        {
                            if (labelBounds.Right + leaderLength < label.atnq.X)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.Right, labelBounds.Y + labelBounds.Height / 2f);
                                label.atnr = new System.Drawing.PointF(label.atns.X + leaderLength, label.atns.Y);
                            }
                            else if (labelBounds.Y > label.atnq.Y)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.X + labelBounds.Width / 2f, labelBounds.Y);
                                label.atnr = new System.Drawing.PointF(label.atns.X, label.atns.Y - leaderLength);
                            }
                            else if (labelBounds.Bottom < label.atnq.Y)
                            {
                                label.atns = new System.Drawing.PointF(labelBounds.X + labelBounds.Width / 2f, labelBounds.Bottom);
                                label.atnr = new System.Drawing.PointF(label.atns.X, label.atns.Y + leaderLength);
                            }
                        }

                        // The path runs from the anchor to the elbow and then to the attachment
                        // point. Only two of the five entry slots are filled.
                        if (!label.atnr.IsEmpty)
                        {
                            leaderPath = new System.Drawing.Drawing2D.GraphicsPath();
                            leaderPath.AddLine(label.atnq, label.atnr);
                            leaderPath.AddLine(label.atnr, label.atns);
                            leaderEntry = new System.Object[5];
                            leaderEntry[0] = leaderPath;
                            leaderEntry[1] = series.koj();
                            leaderLines.Add(leaderEntry);
                        }
                    }

                    overlap.Dispose();
                }

                // startAngle advances only inside this branch.
                startAngle += sweep;
            }
        }
    }
}
