internal partial struct ChartSeriesLayout
{
    /// <summary>
    /// Draws one data point from two Hashtables keyed by integer angle 0 to 360, one holding the
    /// front outline and one the back. When depth is nonzero, it first builds the side wall from
    /// startAngle to endAngle, shifted by the context rotation, as a run of four-sided strips. It
    /// then fills and outlines one face, chosen by the signs of chartContext.adcw() and depth.
    /// Last, it joins the leftmost and rightmost points of the two outlines.
    /// </summary>
    private static void DrawRing(Canvas canvas, DataPoint2 dataPoint, System.Collections.Hashtable frontPoints, System.Collections.Hashtable backPoints, float depth, int startAngle, int endAngle)
    {
        ChartContext chartContext = dataPoint.bxoz();
        if (chartContext.axom())
        {
            return;
        }
        dataPoint.bxoy().afqb();
        ColorFillFormat fillFormat = dataPoint.bxpa();
        int rotation = chartContext.addg();
        System.Drawing.PointF frontRight;
        System.Drawing.PointF frontLeft;
        int frontRightKey;
        int frontLeftKey;
        // The leftmost and rightmost points of each outline, with their angle keys, bound the side
        // wall and are the ends of the connecting edges drawn at the end.
        FindExtremePoints(frontPoints, out frontRight, out frontLeft, out frontRightKey, out frontLeftKey);
        System.Drawing.PointF backRight;
        System.Drawing.PointF backLeft;
        int backRightKey;
        int backLeftKey;
        FindExtremePoints(backPoints, out backRight, out backLeft, out backRightKey, out backLeftKey);
        if (depth != 0f)
        {
            float shade = 0.5f;
            // The angular step shrinks as the outline gets wider and is clamped to 1..10 degrees:
            // a width of 72 gives 5, a width of 20 gives 18 and so 10, and a width of 720 gives
            // 0.5 and so 1.
            float step = 360f / (frontRight.X - frontLeft.X);
            if (step > 10f)
            {
                step = 10f;
            }
            else if (step < 1f)
            {
                step = 1f;
            }
            // Angles run with the rotation added, so with rotation 30 a range of 0..180 is walked
            // as 30..210.
            float angle = startAngle + rotation;
            while (angle <= endAngle + rotation)
            {
                // The cast truncates a fractional angle to the integer key below it, and angles
                // past 360 wrap, so 370 reads key 10.
                int index = (int)(angle % 360f);
                System.Drawing.PointF frontStart = (System.Drawing.PointF)frontPoints[index];
                System.Drawing.PointF backStart = (System.Drawing.PointF)backPoints[index];
                // The first strip starts exactly at the leftmost points rather than at a sampled
                // key.
                if (angle == startAngle + rotation)
                {
                    frontStart = frontLeft;
                    backStart = backLeft;
                }
                float stepSize = step;
                // At these offsets from startAngle, some only in certain rotation bands, the strip
                // spans two steps, so one sampled angle is skipped.
                if ((angle - startAngle == 45f && rotation <= 30) || (angle - startAngle == 135f && rotation > 30) || (angle - startAngle == 90f) || (angle - startAngle == 180f) || (angle - startAngle == 225f && rotation > 120) || (angle - startAngle == 270f) || (angle - startAngle == 315f && rotation > 210) || (angle - startAngle == 360f) || (angle - startAngle == 405f && rotation > 300) || (angle - startAngle == 450f))
                {
                    stepSize = 2f * step;
                }
                if (angle == startAngle + rotation)
                {
                    // The first strip is shortened so that later strips fall on whole steps from
                    // startAngle: with step 10 and rotation 25 it spans 5, moving the angle from
                    // startAngle+25 to startAngle+30.
                    stepSize = step - (float)rotation % step;
                }
                // A step that would overshoot the end is cut back to the end angle's key.
                int nextIndex = (angle + stepSize > endAngle + rotation) ? ((endAngle + rotation) % 360) : ((int)((angle + stepSize) % 360f));
                System.Drawing.PointF frontEnd = (System.Drawing.PointF)frontPoints[nextIndex];
                System.Drawing.PointF backEnd = (System.Drawing.PointF)backPoints[nextIndex];
                // The last strip ends exactly at the rightmost points.
                if (angle + stepSize >= endAngle + rotation)
                {
                    frontEnd = frontRight;
                    backEnd = backRight;
                }
                // The strip is the quadrilateral front start, front end, back end, back start.
                System.Drawing.Drawing2D.GraphicsPath sidePath = new System.Drawing.Drawing2D.GraphicsPath();
                sidePath.AddLine(frontStart, frontEnd);
                sidePath.AddLine(frontEnd, backEnd);
                sidePath.AddLine(backEnd, backStart);
                sidePath.AddLine(backStart, frontStart);
                // Shade rises linearly to a peak and then falls, and the peak sits at a different
                // offset for each rotation band. A rotation outside 0..360 matches no band and
                // keeps the shade of the previous strip, or the initial 0.5.
                if (rotation >= 0 && rotation <= 30)
                {
                    if (angle - (float)startAngle < 45f)
                    {
                        shade = 0.75f + 0.5f * ((angle - (float)startAngle) / 90f);
                    }
                    else
                    {
                        shade = 1.125f - 0.5f * ((angle - (float)startAngle) / 180f);
                    }
                }
                else if (rotation > 30 && rotation <= 120)
                {
                    if (angle - (float)startAngle < 135f)
                    {
                        // For example, an offset of 60 gives 0.625 + 60/360 ≈ 0.792, and the else
                        // branch reaches 1.0 at offset 135.
                        shade = 0.625f + 0.5f * ((angle - (float)startAngle) / 180f);
                    }
                    else
                    {
                        shade = 1.375f - 0.5f * ((angle - (float)startAngle) / 180f);
                    }
                }
                else if (rotation > 120 && rotation <= 210)
                {
                    if (angle - (float)startAngle < 225f)
                    {
                        shade = 0.625f + 0.5f * ((angle - (float)startAngle - 90f) / 180f);
                    }
                    else
                    {
                        shade = 1.375f - 0.5f * ((angle - (float)startAngle - 90f) / 180f);
                    }
                }
                else if (rotation > 210 && rotation <= 300)
                {
                    if (angle - (float)startAngle < 315f)
                    {
                        shade = 0.625f + 0.5f * ((angle - (float)startAngle - 180f) / 180f);
                    }
                    else
                    {
                        shade = 1.375f - 0.5f * ((angle - (float)startAngle - 180f) / 180f);
                    }
                }
                else if (rotation > 300 && rotation <= 360)
                {
                    if (angle - (float)startAngle < 405f)
                    {
                        shade = 0.625f + 0.5f * ((angle - (float)startAngle - 270f) / 180f);
                    }
                    else
                    {
                        shade = 1.375f - 0.5f * ((angle - (float)startAngle - 270f) / 180f);
                    }
                }
                // Exactly 1 is nudged to about 0.989. In the first band, offset 45 takes the else
                // branch and gives 1.125 - 0.125 = 1.0, so it lands here.
                if (shade == 1f)
                {
                    shade -= 1f / 90f;
                }
                // Each strip gets its own brush, disposed by the using block. The pen built on
                // that brush is disposed before the brush, and canvas.lpn is called with the pen
                // and then with the brush on the same path.
                using (System.Drawing.Brush brush = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(sidePath), shade))
                {
                    OutlinePen pen = new OutlinePen(brush);
                    canvas.lpn(pen, sidePath);
                    pen.Dispose();
                    canvas.lpn(brush, sidePath);
                }
                sidePath.Dispose();
                // The two additions together advance the angle by stepSize.
                angle += stepSize - step;
                angle += step;
            }
        }
        using (OutlinePen outlinePen = ShapeDrawing2.aibm(dataPoint.bxpb()))
        {
            System.Drawing.Drawing2D.GraphicsPath frontPath = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath backPath = new System.Drawing.Drawing2D.GraphicsPath();
            // The loop reads keys 0 through 360, so both tables must hold all 361 keys, and
            // frontPoints must have at least 361 entries for the arrays to be large enough.
            System.Drawing.PointF[] frontArray = new System.Drawing.PointF[frontPoints.Count];
            System.Drawing.PointF[] backArray = new System.Drawing.PointF[frontPoints.Count];
            ExportHelper.ClearPoints(frontArray);
            ExportHelper.ClearPoints(backArray);
            for (int i = 0; i <= 360; i++)
            {
                frontArray[i] = (System.Drawing.PointF)frontPoints[i];
                backArray[i] = (System.Drawing.PointF)backPoints[i];
            }
            // Each face is a cardinal spline through all 361 outline points.
            frontPath.AddCurve(frontArray);
            backPath.AddCurve(backArray);
            // The sign of adcw() and the sign of depth together pick which face is filled and
            // which outline is stroked only between its extremes.
            if (chartContext.adcw() > 0)
            {
                // Here the back face is filled at shade 0.7 and outlined, and only the front
                // outline's arc from its leftmost key to its rightmost key is stroked.
                if (depth < 0f)
                {
                    using (System.Drawing.Brush brush2 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0.7f))
                    {
                        canvas.lpn(brush2, backPath);
                    }
                    canvas.lpn(outlinePen, backPath);
                    DrawCurveRange(canvas, frontRightKey, frontLeftKey, frontPoints, outlinePen);
                }
                else if (depth > 0f)
                {
                    // Here the front face is filled at shade 0 and outlined, and the back
                    // outline's arc between its extremes is stroked.
                    using (System.Drawing.Brush brush3 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0f))
                    {
                        canvas.lpn(brush3, frontPath);
                    }
                    canvas.lpn(outlinePen, frontPath);
                    DrawCurveRange(canvas, backRightKey, backLeftKey, backPoints, outlinePen);
                }
                else
                {
                    using (System.Drawing.Brush brush4 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0.7f))
                    {
                        canvas.lpn(brush4, frontPath);
                    }
                    canvas.lpn(outlinePen, frontPath);
                }
            }
            else if (chartContext.adcw() < 0)
            {
                // This branch mirrors the positive branch with the depth cases swapped.
                if (depth < 0f)
                {
                    using (System.Drawing.Brush brush5 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0f))
                    {
                        canvas.lpn(brush5, frontPath);
                    }
                    canvas.lpn(outlinePen, frontPath);
                    DrawCurveRange(canvas, backRightKey, backLeftKey, backPoints, outlinePen);
                }
                else if (depth > 0f)
                {
                    using (System.Drawing.Brush brush6 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0.7f))
                    {
                        canvas.lpn(brush6, backPath);
                    }
                    canvas.lpn(outlinePen, backPath);
                    DrawCurveRange(canvas, frontRightKey, frontLeftKey, frontPoints, outlinePen);
                }
                else
                {
                    using (System.Drawing.Brush brush7 = BrushFactory.bvjk(fillFormat, ImageTextHelper.GetPathBounds(backPath), 0f))
                    {
                        canvas.lpn(brush7, frontPath);
                    }
                    canvas.lpn(outlinePen, frontPath);
                }
            }
            else
            {
                // When adcw() is zero, no face is filled; each outline becomes a straight line
                // between its extremes.
                canvas.lpo(outlinePen, frontLeft.X, frontLeft.Y, frontRight.X, frontRight.Y);
                canvas.lpo(outlinePen, backLeft.X, backLeft.Y, backRight.X, backRight.Y);
            }
            if (depth != 0f)
            {
                // A nonzero depth adds the two side edges joining front and back at the left and
                // right extremes.
                canvas.lpo(outlinePen, frontLeft.X, frontLeft.Y, backLeft.X, backLeft.Y);
                canvas.lpo(outlinePen, frontRight.X, frontRight.Y, backRight.X, backRight.Y);
            }
            frontPath.Dispose();
            backPath.Dispose();
        }
    }

    /// <summary>
    /// Scans every entry and keeps the points with the largest and smallest X, along with their
    /// keys. On ties the first one enumerated wins, and Hashtable order is not defined. An empty
    /// table yields PointF.Empty and key 0 for both.
    /// </summary>
    private static void FindExtremePoints(System.Collections.Hashtable points, out System.Drawing.PointF rightmost, out System.Drawing.PointF leftmost, out int rightKey, out int leftKey)
    {
        rightmost = System.Drawing.PointF.Empty;
        leftmost = System.Drawing.PointF.Empty;
        rightKey = 0;
        leftKey = 0;
        System.Collections.IDictionaryEnumerator enumerator = points.GetEnumerator();
        while (enumerator.MoveNext())
        {
            System.Drawing.PointF pointF = (System.Drawing.PointF)enumerator.Value;
            // A point equal to PointF.Empty counts as not yet set, so it is replaced by whatever
            // point comes next.
            if (rightmost == System.Drawing.PointF.Empty || pointF.X > rightmost.X)
            {
                rightmost = pointF;
                rightKey = (int)enumerator.Key;
            }
            if (leftmost == System.Drawing.PointF.Empty || pointF.X < leftmost.X)
            {
                leftmost = pointF;
                leftKey = (int)enumerator.Key;
            }
        }
    }

    /// <summary>
    /// Copies boxed PointF entries into an array, optionally in reverse: [a, b, c] with reverse set
    /// gives [c, b, a]. A non-PointF entry throws InvalidCastException.
    /// </summary>
    internal static System.Drawing.PointF[] ToPointArray(System.Collections.ArrayList points, bool reverse)
    {
        System.Drawing.PointF[] array = new System.Drawing.PointF[points.Count];
        ExportHelper.ClearPoints(array);
        for (int i = 0; i < points.Count; i++)
        {
            if (reverse)
            {
                array[points.Count - 1 - i] = (System.Drawing.PointF)points[i];
            }
            else
            {
                array[i] = (System.Drawing.PointF)points[i];
            }
        }
        return array;
    }

    /// <summary>
    /// Strokes the outline arc from startKey up to endKey inclusive. Callers pass the right key
    /// first and the left key second, so the arc runs from left to right.
    /// </summary>
    internal static void DrawCurveRange(Canvas canvas, int endKey, int startKey, System.Collections.Hashtable points, OutlinePen pen)
    {
        // A range that crosses zero is unwrapped: startKey 300 with endKey 60 becomes 300..420,
        // which gives 121 points read as keys 300..359 and then 0..60.
        if (startKey > endKey)
        {
            endKey += 360;
        }
        System.Drawing.PointF[] array = new System.Drawing.PointF[System.Math.Abs(endKey - startKey + 1)];
        ExportHelper.ClearPoints(array);
        int num = 0;
        for (int i = startKey; i <= endKey; i++)
        {
            // The modulo means key 360 is never read here, and key 0 is read in its place.
            array[num] = (System.Drawing.PointF)points[i % 360];
            num++;
        }
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddCurve(array);
        canvas.lpn(pen, path);
        path.Dispose();
    }
}
