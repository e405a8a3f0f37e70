/*
 * Converts one hatch pattern line of a CAD hatch into clipped line output inside a polygon
 * boundary, and stores the result as a batch. A caller fills the fields through the setters, calls
 * BuildLines, and then reads the batch back through GetFigure. Pattern data with no dash lengths
 * is drawn as continuous lines by BuildSolidLineHatch. Pattern data with dashes is sized in
 * BuildLines and then drawn by BuildHatchFigure, which runs BuildPatternLines once forward and
 * sometimes a second time backward. In that path, AddSegments and EnumerateSegments turn each pair
 * of boundary crossings into dashes, emitted as separate lines or as one line drawn with a dashed
 * pen. The stored cancellation token is checked after each scan line and each segment, so a long
 * hatch can be stopped with OperationCanceledException.
 */
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// Mutable holder for one pattern line's settings; every field except figure is written only
/// through its setter and read through its getter, so all inputs must be set before BuildLines
/// runs.
/// </summary>
internal sealed class hatch_fill_helper
{
    /// <summary>
    /// Result of the last BuildLines call; it keeps its previous value when BuildLines returns
    /// early because the pattern data is null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BatchBuilder figure;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CadHatchPatternData patternData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EntityRenderInfo source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TransformationMatrix transform;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<PagePoint> points;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RasterizationQualityValue quality;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CancellationToken cancellation;

    /// <summary>
    /// Passed on as stopEarly: each builder returns as soon as it has produced any output instead
    /// of filling the whole boundary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool keepAll;

    /// <summary>
    /// Per-index base points for dashed lines; SetOrigins stores the caller's dictionary reference,
    /// so entries BuildLines adds are visible to the caller and persist across calls.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, Cad2DPoint> origins;

    /// <summary>
    /// Key into origins for this pattern line.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;

    /// <summary>
    /// Line direction in degrees; BuildLines normalises a copy and never writes it back.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double angle;

    /// <summary>
    /// When Medium and isAlternate is false, BuildLines divides the repeat count by three.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RasterizationQualityValue patternQuality;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isAlternate;

    /// <summary>
    /// Centre for the rotations done in BuildHatchFigure.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PagePoint anchor;

    /// <summary>
    /// Passed to the segment context; together with fillMode it chooses between a dashed pen line
    /// and individual dash lines.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isClosed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FillMode fillMode;

    /// <summary>
    /// Valid after BuildLines; null if BuildLines has not yet produced a batch.
    /// </summary>
    internal BatchBuilder GetFigure()
    {
        return figure;
    }

    private void SetFigure(BatchBuilder value)
    {
        figure = value;
    }

    internal CadHatchPatternData GetPatternData()
    {
        return patternData;
    }

    internal void SetPatternData(CadHatchPatternData value)
    {
        patternData = value;
    }

    internal EntityRenderInfo GetSource()
    {
        return source;
    }

    internal void SetSource(EntityRenderInfo value)
    {
        source = value;
    }

    internal TransformationMatrix GetTransform()
    {
        return transform;
    }

    internal void SetTransform(TransformationMatrix value)
    {
        transform = value;
    }

    internal List<PagePoint> GetPoints()
    {
        return points;
    }

    internal void SetPoints(List<PagePoint> value)
    {
        points = value;
    }

    internal RasterizationQualityValue GetQuality()
    {
        return quality;
    }

    internal void SetQuality(RasterizationQualityValue value)
    {
        quality = value;
    }

    internal CancellationToken GetCancellation()
    {
        return cancellation;
    }

    internal void SetCancellation(CancellationToken value)
    {
        cancellation = value;
    }

    internal bool GetKeepAll()
    {
        return keepAll;
    }

    internal void SetKeepAll(bool value)
    {
        keepAll = value;
    }

    internal Dictionary<int, Cad2DPoint> GetOrigins()
    {
        return origins;
    }

    internal void SetOrigins(Dictionary<int, Cad2DPoint> value)
    {
        origins = value;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        index = value;
    }

    internal double GetAngle()
    {
        return angle;
    }

    internal void SetAngle(double value)
    {
        angle = value;
    }

    internal RasterizationQualityValue GetPatternQuality()
    {
        return patternQuality;
    }

    internal void SetPatternQuality(RasterizationQualityValue value)
    {
        patternQuality = value;
    }

    internal bool GetIsAlternate()
    {
        return isAlternate;
    }

    internal void SetIsAlternate(bool value)
    {
        isAlternate = value;
    }

    internal PagePoint GetAnchor()
    {
        return anchor;
    }

    internal void SetAnchor(PagePoint value)
    {
        anchor = value;
    }

    internal bool GetIsClosed()
    {
        return isClosed;
    }

    internal void SetIsClosed(bool value)
    {
        isClosed = value;
    }

    internal FillMode GetFillMode()
    {
        return fillMode;
    }

    internal void SetFillMode(FillMode value)
    {
        fillMode = value;
    }

    /// <summary>
    /// Chooses the solid or the dashed path, works out line spacing and a repeat count from the
    /// boundary size, and stores the batch in figure.
    /// </summary>
    internal void BuildLines()
    {
        if (GetPatternData() == null)
        {
            return;
        }

        CadHatchPatternData patternData = GetPatternData();
        // An empty dash list means continuous lines, so the origins dictionary is neither read nor
        // filled on this path.
        if (patternData.DashLengths.Count == 0)
        {
            SetFigure(BuildSolidLineHatch(GetSource(), patternData, GetTransform(), GetPoints(), GetKeepAll()));
            return;
        }

        // Only the first call for an index records LineBasePoint; later calls reuse the stored
        // origin even if the pattern data has changed.
        if (!GetOrigins().ContainsKey(GetIndex()))
        {
            GetOrigins().Add(GetIndex(), patternData.LineBasePoint);
        }

        // Sum of absolute dash and gap lengths, e.g. dashes 0.5 and -0.25 give 0.75; it is used
        // only to size the repeat count.
        double patternLength = 0.0;
        for (int i = 0; i < patternData.DashLengths.Count; i++)
        {
            patternLength += Math.Abs(patternData.DashLengths[i]);
        }

        PagePoint basePoint = new PagePoint(GetOrigins()[GetIndex()].X, GetOrigins()[GetIndex()].Y);
        PagePoint rotatedBase = new PagePoint(GetOrigins()[GetIndex()].X, GetOrigins()[GetIndex()].Y);
        // Unrotated Y of the origin; the reference segment is laid out at this height before it is
        // rotated.
        double baseY = GetOrigins()[GetIndex()].Y;
        double lineAngle = GetAngle();
        // Negative angles are brought up by one turn, e.g. -30 becomes 330.
        if (lineAngle < 0.0)
        {
            lineAngle += 360.0;
        }

        // Angles strictly between 90 and 270 are turned half a turn without wrapping, e.g. 120
        // becomes 300 and 200 becomes 380, so the line points the other way along the same axis.
        if (lineAngle > 90.0 && lineAngle < 270.0)
        {
            lineAngle += 180.0;
        }

        // Angle still to apply on top of the pattern's own line angle.
        double relativeAngle = lineAngle - patternData.LineAngle;
        PagePoint offset = new PagePoint(patternData.LineOffset.X, patternData.LineOffset.Y);
        offset = GeometryUtils.Rotate(offset, relativeAngle, new PagePoint(0.0, 0.0), true);
        PagePoint min;
        PagePoint max;
        // Only the bounding box of the boundary, rotated by relativeAngle about the base point, is
        // used here; the rotated point list is discarded.
        HatchEntityConverter.TransformAndBound(GetPoints(), relativeAngle, basePoint, false, out min, out max);
        // Largest distance from the base point to a corner of that box, which bounds how far the
        // lines must reach.
        double extent = HatchEntityConverter.MaxDistanceToCorners(basePoint, min, max);
        rotatedBase = GeometryUtils.Rotate(rotatedBase, relativeAngle, basePoint, true);
        PagePoint center = new PagePoint(rotatedBase.GetX(), rotatedBase.GetY());
        // Horizontal segment across the box width at the base height, rotated by lineAngle about
        // the centre.
        PagePoint start = new PagePoint(min.GetX(), baseY);
        PagePoint end = new PagePoint(max.GetX(), baseY);
        start = GeometryUtils.Rotate(start, lineAngle, center, true);
        end = GeometryUtils.Rotate(end, lineAngle, center, true);
        // Both ends are moved by the same delta so the segment starts at the centre; e.g. start
        // (2,1) and centre (5,5) shift both ends by (3,4).
        double deltaX = center.GetX() - start.GetX();
        double deltaY = center.GetY() - start.GetY();
        start.SetX(start.GetX() + deltaX);
        start.SetY(start.GetY() + deltaY);
        end.SetX(end.GetX() + deltaX);
        end.SetY(end.GetY() + deltaY);
        // The perpendicular step keeps its sign but is at least 0.0001 in size, e.g. -0.00002
        // becomes -0.0001, so tiny offsets do not stall the spacing.
        double step = offset.GetY();
        bool negative = step < 0.0;
        step = Math.Max(Math.Abs(step), (double)Math.Abs(0.0001f));
        if (negative)
        {
            step = -step;
        }

        // Fires when lineAngle plus the pattern line angle is about 90, e.g. 45 and 45; the raw
        // offset Y is then used without the minimum clamp, so it may be zero.
        if (Math.Abs(lineAngle - 90.0 + patternData.LineAngle) < 9.9999997473787516E-05)
        {
            step = patternData.LineOffset.Y;
        }

        // Same idea when that sum is about 270, using the raw offset X.
        if (Math.Abs(lineAngle - 270.0 + patternData.LineAngle) < 9.9999997473787516E-05)
        {
            step = patternData.LineOffset.X;
        }

        // Number of parallel lines; it stays 0 when the measured spacing is not positive.
        int lineCount = 0;
        if (Math.Abs(step) > 1E-05)
        {
            // Distance from the base segment to its end shifted by the offset is the real line
            // spacing; e.g. extent 10 and distance 0.5 give 20.5, truncated to 20, with a cap of
            // 500000.
            double distance = HatchEntityConverter.PointLineDistance(start, end, new PagePoint(end.GetX() + offset.GetX(), end.GetY() + offset.GetY()));
            if (distance > 0.0)
            {
                lineCount = (int)Math.Min(extent / distance + 0.5, 500000.0);
            }
        }
        else
        {
            // A near-zero step cannot be measured, so a fixed count is used.
            lineCount = 20000;
        }

        // E.g. extent 10 and pattern length 0.75 give 13.3, raised to 100, plus 20 lines, which
        // rounds down to 120; Medium quality without isAlternate then gives 40.
        int repeatCount = (int)(Math.Max(100.0, extent / patternLength) + lineCount + 0.5);
        if (GetPatternQuality() == RasterizationQualityValue.Medium && !GetIsAlternate())
        {
            repeatCount /= 3;
        }

        // The unrotated origin for this index is passed as the pattern base point; the angle
        // passed is the normalised lineAngle.
        SetFigure(BuildHatchFigure(lineAngle, GetSource(), patternData, GetAnchor(), repeatCount, GetTransform(), GetPoints(), GetIsClosed(), GetKeepAll(), GetOrigins()[GetIndex()]));
    }

    /// <summary>
    /// Rotates the boundary by minus the line angle about the base point, so the hatch lines become
    /// horizontal. It scans horizontal lines step apart from the base point's grid across the
    /// rotated bounding box. The DrawOptions rotation turns each found segment back.
    /// </summary>
    private BatchBuilder BuildSolidLineHatch(EntityRenderInfo source, CadHatchPatternData patternData, TransformationMatrix transform, List<PagePoint> boundary, bool stopEarly)
    {
        PagePoint basePoint = new PagePoint(patternData.LineBasePoint.X, patternData.LineBasePoint.Y);
        BatchBuilder builder = new BatchBuilder(CadUtility.GetBatchContext(source));
        DrawOptions options = new DrawOptions();
        options.SetRotation(patternData.LineAngle, basePoint);
        PagePoint min;
        PagePoint max;
        // true asks for the rotated points as well as their bounds; the scan lines are intersected
        // with these.
        List<PagePoint> rotated = HatchEntityConverter.TransformAndBound(boundary, -patternData.LineAngle, basePoint, true, out min, out max);
        PagePoint offset = new PagePoint(patternData.LineOffset.X, patternData.LineOffset.Y);
        offset = GeometryUtils.Rotate(offset, -patternData.LineAngle, new PagePoint(0.0, 0.0), true);
        double step = offset.GetY();
        bool negative = step < 0.0;
        step = Math.Max(Math.Abs(step), (double)Math.Abs(0.0001f));
        if (negative)
        {
            step = -step;
        }

        // At exactly vertical line angles the rotated Y component is not used; the raw X offset is
        // used instead, negated for 90 and kept as is for 270.
        if (Math.Abs(patternData.LineAngle - 90.0) < 1.0000000116860974E-07)
        {
            step = -patternData.LineOffset.X;
        }

        if (Math.Abs(patternData.LineAngle - 270.0) < 1.0000000116860974E-07)
        {
            step = patternData.LineOffset.X;
        }

        // Too many lines are avoided by widening the step, e.g. height 100 with step 0.001 gives
        // 100000 lines, factor 5, step 0.005, so about 20000 lines remain.
        double lineCount = Math.Abs(max.GetY() - min.GetY()) / Math.Abs(step);
        if (lineCount > 20000.0)
        {
            double factor = lineCount / 20000.0;
            step *= factor;
        }

        // Lets each scan direction reverse the step at most once.
        bool reversed = false;
        // Base point at or below the box: start at the first grid line above min that lines up
        // with the base, e.g. base 0, min 2.3, step 1 give steps 2.3 and first 3.0; when min
        // itself lies on the grid, first is one step above it.
        if (basePoint.GetY() <= min.GetY())
        {
            double steps = (min.GetY() - basePoint.GetY()) / step;
            double first = min.GetY() + step * (1.0 - (steps - (long)steps));
            double initialGap = Math.Abs(max.GetY() - first);
            for (double y = first; y < max.GetY() - 1E-05; y += step)
            {
                // With a negative step, y first moves away from max; once the gap grows past the
                // starting gap, the sign flips once so the loop can reach max.
                if (Math.Abs(max.GetY() - y) > initialGap && !reversed)
                {
                    step *= -1.0;
                    reversed = true;
                }

                builder.AddRange(ConvertToLines(options, transform, HatchEntityConverter.CollectHorizontalCrossings(rotated, y, min.GetX(), max.GetX(), GetCancellation())));
                // With stopEarly, the first scan line that yields any segment ends the build.
                if (stopEarly && builder.GetCount() > 0)
                {
                    return builder;
                }
            }
        }

        // Mirror case for a base point at or above the box, scanning downward toward min.
        if (basePoint.GetY() >= max.GetY())
        {
            double steps = (basePoint.GetY() - max.GetY()) / step;
            double first = max.GetY() - step * (1.0 - (steps - (long)steps));
            double initialGap = Math.Abs(min.GetY() - first);
            for (double y = first; y > min.GetY() + 1E-05; y -= step)
            {
                if (Math.Abs(min.GetY() - y) > initialGap && !reversed)
                {
                    step *= -1.0;
                    reversed = true;
                }

                builder.AddRange(ConvertToLines(options, transform, HatchEntityConverter.CollectHorizontalCrossings(rotated, y, min.GetX(), max.GetX(), GetCancellation())));
                if (stopEarly && builder.GetCount() > 0)
                {
                    return builder;
                }
            }
        }

        // Base point strictly inside: scan up from the base, then down from one step below it, so
        // the base line is drawn only once.
        if (basePoint.GetY() > min.GetY() && basePoint.GetY() < max.GetY())
        {
            step = Math.Abs(step);
            for (double y = basePoint.GetY(); y < max.GetY() - 1E-05; y += step)
            {
                builder.AddRange(ConvertToLines(options, transform, HatchEntityConverter.CollectHorizontalCrossings(rotated, y, min.GetX(), max.GetX(), GetCancellation())));
                if (stopEarly && builder.GetCount() > 0)
                {
                    return builder;
                }
            }

            for (double y = basePoint.GetY() - step; y > min.GetY() + 1E-05; y -= step)
            {
                builder.AddRange(ConvertToLines(options, transform, HatchEntityConverter.CollectHorizontalCrossings(rotated, y, min.GetX(), max.GetX(), GetCancellation())));
                if (stopEarly && builder.GetCount() > 0)
                {
                    return builder;
                }
            }
        }

        return builder;
    }

    /// <summary>
    /// Pairs crossings as (0,1), (2,3) and so on, making one line per pair; an odd trailing
    /// crossing is ignored. Each point goes through the rotation options, the transform and the
    /// quality setting.
    /// </summary>
    private ExportResult[] ConvertToLines(DrawOptions options, TransformationMatrix transform, List<PagePoint> crossings)
    {
        List<ExportResult> lines = new List<ExportResult>();
        for (int i = 0; i < crossings.Count - 1; i += 2)
        {
            HatchLine line = new HatchLine();
            lines.Add(line);
            PagePoint start = HatchEntityConverter.TransformPoint(crossings[i], options, transform, GetQuality());
            PagePoint end = HatchEntityConverter.TransformPoint(crossings[i + 1], options, transform, GetQuality());
            line.SetPoints(start, end);
            GetCancellation().ThrowIfCancellationRequested();
        }

        return lines.ToArray();
    }

    /// <summary>
    /// Builds the dash array and the line spacing for a dashed pattern, and rotates the boundary
    /// and the base point by relativeAngle about the anchor. It then fills a segment context and
    /// runs BuildPatternLines forward, plus a backward pass when the forward pass reports reaching
    /// its end.
    /// </summary>
    internal BatchBuilder BuildHatchFigure(double angle, EntityRenderInfo source, CadHatchPatternData patternData, PagePoint anchor, double repeatCount, TransformationMatrix transform, List<PagePoint> boundary, bool isClosed, bool stopEarly, Cad2DPoint patternBasePoint)
    {
        double relativeAngle = angle - patternData.LineAngle;
        // At least two slots, so BuildDashedLine can always read a dash and a gap.
        double[] dashLengths = new double[Math.Max(2, patternData.DashLengths.Count)];
        double patternLength = 0.0;
        double leadingGap = 0.0;
        int skip = 0;
        // A pattern that starts with a gap has that gap moved to the last slot, e.g. -0.2, 0.5,
        // -0.3 become 0.5, 0.3, 0.2 with pattern length 1.0.
        if (patternData.DashLengths[0] < 0.0)
        {
            leadingGap = -patternData.DashLengths[0];
            skip = 1;
            dashLengths[patternData.DashLengths.Count - 1] = leadingGap;
            patternLength = leadingGap;
        }

        for (int i = 0; i < patternData.DashLengths.Count - skip; i++)
        {
            dashLengths[i] = Math.Abs(patternData.DashLengths[i + skip]);
            patternLength += dashLengths[i];
        }

        // For a leading gap with DashLengthCount 3 or 5, the moved gap is merged into the gap
        // before it; with count 3, 0.5, 0.3, 0.2 become 0.5, 0.5.
        if (patternData.DashLengths[0] < 0.0 && (patternData.DashLengthCount == 3 || patternData.DashLengthCount == 5))
        {
            dashLengths[patternData.DashLengthCount - 2] += dashLengths[patternData.DashLengthCount - 1];
            Array.Resize(ref dashLengths, patternData.DashLengthCount - 1);
        }

        PagePoint offset = GeometryUtils.Rotate(new PagePoint(patternData.LineOffset.X, patternData.LineOffset.Y), relativeAngle, new PagePoint(0.0, 0.0), true);
        double step = offset.GetY();
        bool negative = step < 0.0;
        step = Math.Max(Math.Abs(step), (double)Math.Abs(0.0001f));
        if (negative)
        {
            step = -step;
        }

        // Near -90 or -270 degrees relative rotation, the unclamped Y or X of the rotated offset
        // replaces the clamped step.
        if (Math.Abs(relativeAngle + 90.0) < 9.9999997473787516E-05)
        {
            step = offset.GetY();
        }

        if (Math.Abs(relativeAngle + 270.0) < 9.9999997473787516E-05)
        {
            step = offset.GetX();
        }

        PagePoint basePoint = new PagePoint(patternBasePoint.X, patternBasePoint.Y);
        if (dashLengths.Length != 0)
        {
            basePoint = GeometryUtils.Rotate(basePoint, relativeAngle, anchor, true);
        }

        PagePoint origin = new PagePoint(basePoint.GetX(), basePoint.GetY());
        int count = (int)repeatCount;
        // Half-length used to push each pattern line's ends far out along its direction, e.g. 120
        // repeats of 0.75 give 90.
        double spacing = repeatCount * patternLength;
        BatchBuilder builder = new BatchBuilder(CadUtility.GetBatchContext(source));
        DrawOptions options = new DrawOptions();
        // Rotates output by minus relativeAngle about the anchor, undoing the boundary rotation
        // done on the next lines.
        options.SetRotation(-relativeAngle, anchor);
        PagePoint min;
        PagePoint max;
        List<PagePoint> rotated = HatchEntityConverter.TransformAndBound(boundary, relativeAngle, anchor, true, out min, out max);
        HatchEntityConverter.HatchSegmentContext context = new HatchEntityConverter.HatchSegmentContext();
        context.SetContext(source);
        context.SetPoints(rotated);
        context.SetStartAngle(angle);
        context.SetBaseX(min.GetX());
        context.SetBaseY(patternBasePoint.Y);
        context.SetEndX(max.GetX());
        context.SetOrigin(origin);
        context.SetSpacing(spacing);
        context.SetDashLengths(dashLengths);
        // The leading gap goes into the PatternAngle slot; AddSegments and EnumerateSegments read
        // it back as a distance.
        context.SetPatternAngle(leadingGap);
        context.SetPattern(options);
        context.SetMatrix(transform);
        context.SetShift(offset);
        context.SetStepScale(step);
        context.SetRepeatCount(count);
        // Direction 1 makes each iteration add Shift and StepScale; -1 subtracts them.
        context.SetCurrentIndex(1);
        context.SetIsClosed(isClosed);
        bool reachedEnd;
        builder.AddRange(BuildPatternLines(context, stopEarly, out reachedEnd));
        // The backward pass starts one offset behind the base and one step below the BaseY that
        // the forward pass left in the context, with the direction reversed.
        if (reachedEnd)
        {
            origin = new PagePoint(basePoint.GetX() - offset.GetX(), basePoint.GetY() - offset.GetY());
            context.SetBaseY(context.BaseY() - step);
            context.SetOrigin(origin);
            context.SetCurrentIndex(-1);
            builder.AddRange(BuildPatternLines(context, stopEarly, out reachedEnd));
        }

        return builder;
    }

    /// <summary>
    /// Each iteration rotates a long line through the current origin to StartAngle and intersects
    /// it with the boundary polygon. The crossing pairs are turned into dashes, and then the origin
    /// and BaseY are advanced by one shift and step in the context's direction. reachedEnd tells
    /// BuildHatchFigure whether the opposite direction still needs drawing.
    /// </summary>
    private ExportResult[] BuildPatternLines(HatchEntityConverter.HatchSegmentContext context, bool stopEarly, out bool reachedEnd)
    {
        bool hasSegments = false;
        List<ExportResult> results = new List<ExportResult>();
        double radians = AngleMath.ToRadians(context.StartAngle());
        double sin = Math.Sin(radians);
        double cos = Math.Cos(radians);
        int direction = HatchEntityConverter.DirectionSign(context.StartAngle());
        double patternLength = HatchEntityConverter.SumArray(context.DashLengths());
        double sumX = 0.0;
        double sumY = 0.0;
        // Splits the boundary into X and Y arrays while the callback sums the coordinates, giving
        // the vertex average used as a centre point below.
        KeyValuePair<double[], double[]> coordinates = HatchEntityConverter.SplitCoordinates(context.Points(), new DoubleAction<double, double>((x, y) =>
        {
            sumX += x;
            sumY += y;
        }));
        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;
        double centerX = sumX / xs.Length;
        double centerY = sumY / ys.Length;
        double originX = context.Origin().GetX();
        double originY = context.Origin().GetY();
        double firstSide = 0.0;
        int currentIndex = context.CurrentIndex();
        int firstAfterHit = int.MaxValue;
        int i;
        for (i = 0; i < context.RepeatCount(); i++)
        {
            // The line is anchored at the origin, since end is shifted by the same amount that
            // moves start onto the origin, and is then extended by Spacing with
            // ComputeOffsetPoint.
            PagePoint start = GeometryUtils.Rotate(context.BaseX(), context.BaseY(), sin, cos, originX, originY);
            PagePoint end = GeometryUtils.Rotate(context.EndX(), context.BaseY(), sin, cos, originX, originY);
            end.SetX(end.GetX() + (originX - start.GetX()));
            end.SetY(end.GetY() + (originY - start.GetY()));
            start = HatchEntityConverter.ComputeOffsetPoint(originX, originY, end.GetX(), end.GetY(), -context.Spacing());
            end = HatchEntityConverter.ComputeOffsetPoint(end.GetX(), end.GetY(), start.GetX(), start.GetY(), context.Spacing() * direction);
            // The first two lines are compared against the centre; if the second is further from
            // it on the same side and nothing has been drawn yet, lines are moving away from the
            // boundary, so the pass ends with reachedEnd true.
            if (i == 0)
            {
                firstSide = AngleMath.SideOfLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
            }
            else if (i == 1)
            {
                double side = AngleMath.SideOfLine(centerX, centerY, start.GetX(), start.GetY(), end.GetX(), end.GetY());
                if (Math.Abs(side) > Math.Abs(firstSide) && !hasSegments && Math.Sign(side) == Math.Sign(firstSide))
                {
                    reachedEnd = true;
                    return results.ToArray();
                }
            }

            List<PagePoint> crossings = HatchEntityConverter.FindPolygonCrossings(xs, ys, start.GetX(), start.GetY(), end.GetX(), end.GetY(), GetCancellation());
            // Once a line has produced segments, the first line with no crossings means the scan
            // has passed the boundary, and the loop stops.
            if (hasSegments)
            {
                firstAfterHit = Math.Min(firstAfterHit, i);
                if (crossings.Count == 0)
                {
                    break;
                }
            }

            hasSegments = AddSegments(context, crossings, start, end, results, patternLength);
            // Moves to the next parallel line; currentIndex is 1 or -1 and sets the direction.
            originX += currentIndex * context.Shift().GetX();
            originY += currentIndex * context.Shift().GetY();
            context.SetBaseY(context.BaseY() + currentIndex * context.StepScale());
            if (stopEarly && results.Count > 0)
            {
                reachedEnd = false;
                return results.ToArray();
            }

            CheckCancellation();
        }

        reachedEnd = firstAfterHit == 1 || i == context.RepeatCount();
        return results.ToArray();
    }

    /// <summary>
    /// Reports true whenever there are crossings, even if no dash lands inside them;
    /// BuildPatternLines uses this to detect leaving the boundary.
    /// </summary>
    private bool AddSegments(HatchEntityConverter.HatchSegmentContext context, List<PagePoint> crossings, PagePoint start, PagePoint end, List<ExportResult> results, double patternLength)
    {
        bool added = false;
        if (crossings.Count > 0)
        {
            added = true;
            // Dash phase reference computed from the line start, using the leading gap as the
            // distance.
            PagePoint anchorPoint = HatchEntityConverter.ComputeOffsetPoint(start.GetX(), start.GetY(), end.GetX(), end.GetY(), context.PatternAngle());
            for (int i = 0; i < crossings.Count - 1; i += 2)
            {
                results.AddRange(EnumerateSegments(context, context.IsClosed(), start, end, crossings[i], crossings[i + 1], patternLength, anchorPoint));
                CheckCancellation();
            }
        }

        return added;
    }

    /// <summary>
    /// Lazily turns one crossing pair into output: a single dashed-pen line when useFill is set and
    /// the fill mode is not Lines, otherwise one line per pair of dash points; no dash positions
    /// yield nothing.
    /// </summary>
    private IEnumerable<ExportResult> EnumerateSegments(HatchEntityConverter.HatchSegmentContext context, bool useFill, PagePoint start, PagePoint end, PagePoint first, PagePoint last, double offset, PagePoint anchorPoint)
    {
        List<PagePoint> dashPoints = HatchEntityConverter.ComputeDashPositions(start, end, first, last, context.DashLengths(), offset, context.PatternAngle(), anchorPoint, GetCancellation());
        if (dashPoints.Count == 0)
        {
            yield break;
        }

        if (useFill && GetFillMode() != FillMode.Lines)
        {
            yield return BuildDashedLine(context.Pattern(), dashPoints, context.Context(), context.Matrix(), context.DashLengths(), GetQuality());
            yield break;
        }

        ExportResult[] lines = ConvertToLines(context.Pattern(), context.Matrix(), dashPoints);
        for (int i = 0; i < lines.Length; i++)
        {
            yield return lines[i];
        }
    }

    /// <summary>
    /// Draws all dash positions as one line from end to end, with a pen dash pattern and dash
    /// offset taken from the pattern. When the transform changes lengths, dash and gap are rescaled
    /// to transformed units first.
    /// </summary>
    private BatchBuilder BuildDashedLine(DrawOptions options, List<PagePoint> points, EntityRenderInfo source, TransformationMatrix transform, double[] dashLengths, RasterizationQualityValue quality)
    {
        BatchBuilder builder = new BatchBuilder();
        builder.SetContext(CadUtility.GetBatchContext(source));
        HatchLine line = new HatchLine();
        builder.SetShape(line);
        // Measures the first dash with and without the transform; a difference above 0.0001 marks
        // the transform as scaling.
        bool isScaled = false;
        float firstLength = 0f;
        if (points.Count > 1)
        {
            PagePoint first = HatchEntityConverter.TransformPoint(points[0], options, transform, quality);
            PagePoint second = HatchEntityConverter.TransformPoint(points[1], options, transform, quality);
            firstLength = (float)Point3D.Distance(new Point3D(first), new Point3D(second));
            PagePoint firstRaw = HatchEntityConverter.TransformPoint(points[0], options, null, quality);
            PagePoint secondRaw = HatchEntityConverter.TransformPoint(points[1], options, null, quality);
            float rawLength = (float)Point3D.Distance(new Point3D(firstRaw), new Point3D(secondRaw));
            if (Math.Abs(rawLength - firstLength) > 0.0001f)
            {
                isScaled = true;
            }
        }

        float dash = (float)dashLengths[0];
        float gap = (float)dashLengths[1];
        // Finds the first piece whose untransformed length matches the dash and the first that
        // matches the gap, and takes their transformed lengths, e.g. a 2x scale turns dash 0.5
        // into 1.0.
        if (isScaled)
        {
            bool dashFound = false;
            bool gapFound = false;
            for (int i = 0; i < points.Count - 1; i++)
            {
                PagePoint start = HatchEntityConverter.TransformPoint(points[i], options, transform, quality);
                PagePoint end = HatchEntityConverter.TransformPoint(points[i + 1], options, transform, quality);
                PagePoint rawStart = HatchEntityConverter.TransformPoint(points[i], options, null, quality);
                PagePoint rawEnd = HatchEntityConverter.TransformPoint(points[i + 1], options, null, quality);
                double length = Point3D.Distance(new Point3D(start), new Point3D(end));
                double rawLength = Point3D.Distance(new Point3D(rawStart), new Point3D(rawEnd));
                if (Math.Abs(rawLength - dash) < 9.9999997473787516E-05 && !dashFound)
                {
                    dash = (float)length;
                    dashFound = true;
                }

                if (Math.Abs(rawLength - gap) < 9.9999997473787516E-05 && !gapFound)
                {
                    gap = (float)length;
                    gapFound = true;
                }

                if (dashFound & gapFound)
                {
                    break;
                }
            }
        }

        // A dash pattern is set only when there are more than two points, i.e. more than one dash.
        if (points.Count > 2)
        {
            // Round caps add about one pen width to each dash, so lengths are turned into width
            // units, with one unit taken from dashes and one added to gaps.
            if (builder.GetPen().GetStartCap() == CapStyle.Round || builder.GetPen().GetEndCap() == CapStyle.Round)
            {
                float[] pattern = new float[] { dash, gap };
                float width = Math.Max(builder.GetPen().GetWidth(), 1f);
                for (int i = 0; i < pattern.Length; i++)
                {
                    // E.g. pen width 1 with dash 3 and gap 1 gives 2 and 2.
                    pattern[i] = pattern[i] / width + (i % 2 != 0 ? 1 : -1);
                }

                builder.GetPen().SetDashPattern(pattern);
            }
            else
            {
                builder.GetPen().SetDashPattern(new float[] { dash, gap });
            }
        }

        // With a zero or negative dash, the line gets no points.
        if (dash > 0f)
        {
            PagePoint firstPoint = new PagePoint(points[0].GetX(), points[0].GetY());
            // Sorts the caller's list in place; firstPoint is copied first so the original start
            // is still known.
            points.Sort(new Comparison<PagePoint>(HatchEntityConverter.CompareByYThenX));
            // Equal X in the first two sorted points marks a vertical run; the line then starts at
            // the sorted end nearer the original first point, and the first piece is measured from
            // that end.
            if (Math.Abs(points[0].GetX() - points[1].GetX()) < 9.9999997473787516E-05)
            {
                if (Math.Abs(firstPoint.GetY() - points[0].GetY()) > Math.Abs(firstPoint.GetY() - points[points.Count - 1].GetY()))
                {
                    line.SetPoints(HatchEntityConverter.TransformPoint(points[points.Count - 1], options, transform, quality), HatchEntityConverter.TransformPoint(points[0], options, transform, quality));
                    PagePoint last = HatchEntityConverter.TransformPoint(points[points.Count - 1], options, transform, quality);
                    PagePoint beforeLast = HatchEntityConverter.TransformPoint(points[points.Count - 2], options, transform, quality);
                    firstLength = (float)Point3D.Distance(new Point3D(last), new Point3D(beforeLast));
                    builder.GetPen().SetDashOffset(dash - firstLength);
                }
                else
                {
                    line.SetPoints(HatchEntityConverter.TransformPoint(points[0], options, transform, quality), HatchEntityConverter.TransformPoint(points[points.Count - 1], options, transform, quality));
                    PagePoint first = HatchEntityConverter.TransformPoint(points[0], options, transform, quality);
                    PagePoint second = HatchEntityConverter.TransformPoint(points[1], options, transform, quality);
                    firstLength = (float)Point3D.Distance(new Point3D(first), new Point3D(second));
                    builder.GetPen().SetDashOffset(dash - firstLength);
                }
            }
            else
            {
                line.SetPoints(HatchEntityConverter.TransformPoint(points[0], options, transform, quality), HatchEntityConverter.TransformPoint(points[points.Count - 1], options, transform, quality));
                // Offset is dash minus the first piece, e.g. 1.0 - 0.4 = 0.6; firstLength is still
                // the value measured from the first two unsorted points, or 0 with one point.
                builder.GetPen().SetDashOffset(dash - firstLength);
            }
        }

        return builder;
    }

    /// <summary>
    /// Throws OperationCanceledException once the stored token is cancelled.
    /// </summary>
    internal void CheckCancellation()
    {
        GetCancellation().ThrowIfCancellationRequested();
    }
}
