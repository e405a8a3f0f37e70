/*
 * Reshapes polylines and paths made of three-point (quadratic) segments so that their ends meet. A
 * polyline end is clipped to, or extended toward, a curve; two curves are cut where they cross or
 * joined where their end tangents intersect; adjacent segments of one curve are trimmed at
 * self-crossings. Crossings are found by solving polynomials in the segment parameter with
 * PolynomialSolver and are kept only when the parameter lies in [0, 1]. Cuts go through
 * AppendSegmentUntil and AppendSegmentFrom, which split a segment at a parameter and write the
 * piece into a target path. Input paths are changed in place.
 */
using System;
using System.Drawing;

internal sealed class CurveClipper
{
    /// <summary>
    /// Joins the end of previous to the start of next. Both polylines need at least two points,
    /// otherwise nothing changes. Nearly equal endpoints are first snapped together exactly. Then,
    /// if the last line of previous and the first line of next intersect, both endpoints move to
    /// that point.
    /// </summary>
    internal static void TrimSegmentEnds(PointPath next, PointPath previous)
    {
        int count = previous.GetPoints().GetCount();
        if (next.GetPoints().GetCount() > 1)
        {
            if (count > 1)
            {
                // The snap happens before the intersection test, so the endpoints still end up
                // identical when TryIntersect finds no intersection.
                if (GeometryHelpers.AreApproximatelyEqual(previous.GetPoints()[count - 1], next.GetPoints()[0]))
                {
                    previous.GetPoints()[count - 1] = next.GetPoints()[0];
                }
                Line2 previousLine = new Line2(previous.GetPoints()[count - 2], previous.GetPoints()[count - 1]);
                Line2 nextLine = new Line2(next.GetPoints()[0], next.GetPoints()[1]);
                PointF[] intersection = new PointF[] { PointF.Empty };
                if (Line2.TryIntersect(previousLine, nextLine, intersection, true))
                {
                    previous.GetPoints()[count - 1] = intersection[0];
                    next.GetPoints()[0] = intersection[0];
                }
            }
        }
    }

    /// <summary>
    /// Fits one end of path to curve by testing the path's end line against the curve's segments.
    /// That line is made of the first two points when atStart and the last two otherwise. A path
    /// with fewer than two points returns curve itself, not a copy. Otherwise result holds the
    /// segments walked before the hit plus the cut part of the hit segment. When nothing is hit,
    /// result holds every walked segment and ExtendToCurve moves the path end instead.
    /// </summary>
    internal static BezierPath ComputeSidePath(PointPath path, BezierPath curve, bool atStart)
    {
        if (path.GetPoints().GetCount() < 2)
        {
            return curve;
        }
        BezierPath result = new BezierPath();
        PointF first, second;
        if (atStart)
        {
            first = path.GetPoints()[0];
            second = path.GetPoints()[1];
        }
        else
        {
            first = path.GetPoints()[path.GetPoints().GetCount() - 2];
            second = path.GetPoints()[path.GetPoints().GetCount() - 1];
        }
        PointF[] line = new PointF[] { first, second };
        if (!TryClipAtIntersection(path, curve, atStart, line, result))
        {
            ExtendToCurve(path, curve, atStart, line);
        }
        return result;
    }

    /// <summary>
    /// Fallback for when the path's end line crosses no segment. It intersects that line with the
    /// curve's end tangent: the last segment's control-to-end line when atStart, the first
    /// segment's control-to-start line otherwise. So a path start meets the curve end, and a path
    /// end meets the curve start. FindOffsetPoint limits the point before it replaces the path
    /// endpoint.
    /// </summary>
    private static void ExtendToCurve(PointPath path, BezierPath curve, bool atStart, PointF[] line)
    {
        Line2 pathLine = new Line2(line[0], line[1]);
        Line2 curveLine = atStart ? new Line2(curve.GetSecondPoint(curve.GetRowCount() - 1), curve.GetThirdPoint(curve.GetRowCount() - 1)) : new Line2(curve.GetSecondPoint(0), curve.GetFirstPoint(0));
        PointF[] intersection = new PointF[] { PointF.Empty };
        Line2.Intersect(pathLine, curveLine, intersection);
        intersection[0] = FindOffsetPoint(curve, atStart, line, intersection[0]);
        if (atStart)
        {
            path.GetPoints()[0] = intersection[0];
            return;
        }
        path.GetPoints()[path.GetPoints().GetCount() - 1] = intersection[0];
    }

    /// <summary>
    /// Caps how far the new endpoint may lie from the curve end it joins. The limit is
    /// curve.GetTotalMeasure(). A candidate within that distance of the anchor is kept; otherwise
    /// the point that distance along the path line from the path's own end is used. Example: limit
    /// 10 and a candidate 25 from the anchor give a point 10 along the line from line[0] when
    /// atStart.
    /// </summary>
    internal static PointF FindOffsetPoint(BezierPath curve, bool atStart, PointF[] line, PointF point)
    {
        float limit = curve.GetTotalMeasure();
        PointF anchor = atStart ? curve.GetThirdPoint(curve.GetRowCount() - 1) : curve.GetFirstPoint(0);
        float distance = GeometryHelpers.GetDistance(point, anchor);
        if (distance <= limit)
        {
            return point;
        }
        Line2 pathLine = new Line2(line[0], line[1]);
        // The offset sign depends on X only: a candidate left of the path's end point gives a
        // negative offset, which moves the other way along the line.
        if (point.X < (atStart ? line[0].X : line[1].X))
        {
            limit *= -1f;
        }
        PointF[] result = new PointF[] { PointF.Empty };
        pathLine.OffsetPoint(atStart ? line[0] : line[1], limit, result);
        return result[0];
    }

    /// <summary>
    /// Walks the curve forward from index 0 when atStart, or backward from the last segment
    /// otherwise, copying each missed segment into result. The first segment with an in-range curve
    /// parameter wins. The hit's inside flags are not checked, so the path line counts as unbounded
    /// here.
    /// </summary>
    private static bool TryClipAtIntersection(PointPath path, BezierPath curve, bool atStart, PointF[] line, BezierPath result)
    {
        int index = atStart ? 0 : curve.GetRowCount() - 1;
        while (atStart ? index < curve.GetRowCount() : index > -1)
        {
            ShapeState hit = IntersectLineWithSegment(line[0], line[1], curve, index);
            if (hit.IsEnabled())
            {
                ApplyLineIntersection(atStart, curve, index, hit, path, result);
                return true;
            }
            result.CopySegment(curve, index);
            index += atStart ? 1 : -1;
        }
        return false;
    }

    /// <summary>
    /// Uses only the first recorded crossing. At the start, the path's first point moves there and
    /// the segment is kept from its start up to the parameter. At the end, the last point moves and
    /// the segment is kept from the parameter onward.
    /// </summary>
    private static void ApplyLineIntersection(bool atStart, BezierPath curve, int index, ShapeState hit, PointPath path, BezierPath result)
    {
        PointF point = hit.Points()[0];
        float parameter = hit.Weights()[0];
        if (atStart)
        {
            path.GetPoints()[0] = point;
            AppendSegmentUntil(curve, index, result, parameter);
            return;
        }
        path.GetPoints()[path.GetPoints().GetCount() - 1] = point;
        AppendSegmentFrom(curve, index, result, parameter);
    }

    /// <summary>
    /// Builds the join between two curves in a new DrawingState. When reversed, Visible is set and
    /// Locked cleared; otherwise the opposite. Primary and Secondary start empty and receive the
    /// trimmed copies of first and second. If no crossing is found, ExtendToMeet may set a meeting
    /// point from the end tangents instead.
    /// </summary>
    internal static DrawingState BuildConnector(BezierPath first, BezierPath second, bool reversed)
    {
        DrawingState state = new DrawingState();
        state.Visible(reversed);
        state.Locked(!reversed);
        state.Primary(new BezierPath());
        state.Secondary(new BezierPath());
        if (!TryJoinAtIntersection(first, second, state.Primary(), state.Secondary(), reversed))
        {
            ExtendToMeet(first, second, reversed, state);
        }
        return state;
    }

    /// <summary>
    /// Uses first's end (its start when reversed) and second's start (its end when reversed). If
    /// those points already coincide within tolerance, no intersection is computed and the state is
    /// left as is. Otherwise the two end tangent lines are intersected, and a result other than
    /// PointF.Empty sets Highlighted and Position.
    /// </summary>
    private static void ExtendToMeet(BezierPath first, BezierPath second, bool reversed, DrawingState state)
    {
        PointF[] intersection = new PointF[] { PointF.Empty };
        if (!GeometryHelpers.AreApproximatelyEqual(GeometryHelpers.GetDistance(reversed ? first.GetFirstPoint(0) : first.GetThirdPoint(first.GetRowCount() - 1), !reversed ? second.GetFirstPoint(0) : second.GetThirdPoint(second.GetRowCount() - 1)), 0f))
        {
            Line2 firstLine = GetEndLine(first, reversed);
            Line2 secondLine = GetEndLine(second, !reversed);
            Line2.Intersect(firstLine, secondLine, intersection);
        }
        if (intersection[0] != PointF.Empty)
        {
            state.Highlighted(true);
            state.Position(intersection[0]);
        }
    }

    private static Line2 GetEndLine(BezierPath curve, bool atStart)
    {
        PointF[] endpoints = GetEndpoints(curve, atStart);
        return new Line2(endpoints[0], endpoints[1]);
    }

    /// <summary>
    /// Returns the end tangent as two points ordered outward: the control point then the start
    /// point at the start, and the control point then the end point at the end. Both lines
    /// therefore run from inside the curve past its end.
    /// </summary>
    internal static PointF[] GetEndpoints(BezierPath curve, bool atStart)
    {
        if (atStart)
        {
            return new PointF[] { curve.GetSecondPoint(0), curve.GetFirstPoint(0) };
        }
        PointF[] endpoints = new PointF[2];
        endpoints[0] = curve.GetSecondPoint(curve.GetRowCount() - 1);
        endpoints[1] = curve.GetThirdPoint(curve.GetRowCount() - 1);
        return endpoints;
    }

    /// <summary>
    /// The outer loop walks first, from its end when reversed; the inner loop walks second in the
    /// opposite direction. secondResult is cleared on each outer step, so on success it holds only
    /// the second segments passed in the last inner pass, while firstResult holds every first
    /// segment passed so far. If nothing crosses, both results end as full copies and false is
    /// returned.
    /// </summary>
    private static bool TryJoinAtIntersection(BezierPath first, BezierPath second, BezierPath firstResult, BezierPath secondResult, bool reversed)
    {
        int firstIndex = reversed ? first.GetRowCount() - 1 : 0;
        while (reversed ? firstIndex > -1 : firstIndex < first.GetRowCount())
        {
            secondResult.Clear();
            int secondIndex = !reversed ? second.GetRowCount() - 1 : 0;
            while (!reversed ? secondIndex > -1 : secondIndex < second.GetRowCount())
            {
                ParseState hit = IntersectSegments(first, firstIndex, second, secondIndex);
                if (hit.IsEnabled())
                {
                    ApplySegmentIntersection(first, firstIndex, second, secondIndex, firstResult, secondResult, reversed, hit);
                    return true;
                }
                secondResult.CopySegment(second, secondIndex);
                secondIndex += !reversed ? -1 : 1;
            }
            firstResult.CopySegment(first, firstIndex);
            firstIndex += reversed ? -1 : 1;
        }
        return false;
    }

    /// <summary>
    /// Two segments can cross more than once, so the crossing is chosen by its first-segment
    /// parameter: the smallest when not reversed, with ties going to the later entry because of the
    /// &lt;=, and the largest when reversed. Example: left parameters {0.7, 0.2}, not reversed,
    /// pick index 1, so first is kept up to 0.2 and second from its matching parameter.
    /// </summary>
    private static void ApplySegmentIntersection(BezierPath first, int firstIndex, BezierPath second, int secondIndex, BezierPath firstResult, BezierPath secondResult, bool reversed, ParseState hit)
    {
        float best = reversed ? float.MinValue : float.MaxValue;
        int bestIndex = 0;
        for (int i = 0; i < hit.GetLeftNode().GetCount(); i++)
        {
            if (reversed && hit.GetLeftNode()[i] > best || !reversed && hit.GetLeftNode()[i] <= best)
            {
                best = hit.GetLeftNode()[i];
                bestIndex = i;
            }
        }
        float firstParameter = hit.GetLeftNode()[bestIndex];
        float secondParameter = hit.GetRightNode()[bestIndex];
        if (!reversed)
        {
            AppendSegmentUntil(first, firstIndex, firstResult, firstParameter);
            AppendSegmentFrom(second, secondIndex, secondResult, secondParameter);
            return;
        }
        AppendSegmentFrom(first, firstIndex, firstResult, firstParameter);
        AppendSegmentUntil(second, secondIndex, secondResult, secondParameter);
    }

    /// <summary>
    /// Walks adjacent segment pairs. Where segment i crosses segment i + 1, segment i is cut in
    /// place to end at the crossing and segment i + 1 is cut to start there. In every case the end
    /// of i is then set to the start of i + 1, which keeps the path continuous. Segment i + 1 may
    /// already be trimmed when it becomes i, so cuts build on each other. Paths with fewer than two
    /// segments are left unchanged.
    /// </summary>
    internal static void RemoveSelfIntersections(BezierPath path)
    {
        if (path.GetRowCount() < 2)
        {
            return;
        }
        for (int index = 0; index < path.GetRowCount() - 1; index++)
        {
            ParseState hit = IntersectSegments(path, index, path, index + 1);
            if (hit.IsEnabled())
            {
                // Passing index as targetIndex overwrites the segment in place, whereas the
                // shorter overloads append.
                AppendSegmentUntil(path, index, path, index, hit.GetLeftNode()[0]);
                AppendSegmentFrom(path, index + 1, path, index + 1, hit.GetRightNode()[0]);
            }
            path.SetThirdPoint(index, path.GetFirstPoint(index + 1));
        }
    }

    /// <summary>
    /// Finds crossings between two single segments. FindIntersectionParameters fills in the second
    /// segment's parameters, and FindMatchingParameters adds the matching first-segment ones. An
    /// empty second list means no crossing. Callers read the left list as first-segment parameters
    /// and the right list as second-segment ones.
    /// </summary>
    private static ParseState IntersectSegments(BezierPath first, int firstIndex, BezierPath second, int secondIndex)
    {
        FloatList secondParameters = FloatList.CreateDefault();
        FloatList firstParameters = FloatList.CreateDefault();
        BezierCurve firstCurve = new BezierCurve(first, firstIndex);
        BezierCurve secondCurve = new BezierCurve(second, secondIndex);
        FindIntersectionParameters(firstCurve, secondCurve, secondParameters);
        FindMatchingParameters(firstCurve, secondCurve, secondParameters, firstParameters);
        if (secondParameters.GetCount() == 0)
        {
            return ParseState.Create();
        }
        return new ParseState(true, secondParameters.GetCount(), firstParameters, secondParameters);
    }

    /// <summary>
    /// For each second parameter t, solves first(s).X = second(t).X for s and keeps the first root
    /// in [0, 1]. As the t * t and t factors show, the LinearTerm component goes with the squared
    /// parameter and the QuadraticTerm component with the plain one.
    /// </summary>
    private static void FindMatchingParameters(BezierCurve first, BezierCurve second, FloatList secondParameters, FloatList firstParameters)
    {
        PointF firstLinear = first.GetLinearTerm();
        PointF firstQuadratic = first.GetQuadraticTerm();
        PointF firstStart = first.GetStartPoint();
        PointF secondLinear = second.GetLinearTerm();
        PointF secondQuadratic = second.GetQuadraticTerm();
        PointF secondStart = second.GetStartPoint();
        for (int i = 0; i < secondParameters.GetCount(); i++)
        {
            float t = secondParameters[i];
            foreach (double root in new PolynomialSolver(-firstLinear.X, -firstQuadratic.X, -firstStart.X + secondStart.X + secondQuadratic.X * t + secondLinear.X * t * t).SolveRoots())
            {
                float candidate = (float)root;
                if (!(candidate < 0f) && !(candidate > 1f))
                {
                    firstParameters.Add(candidate);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the first segment's parameter from the X and Y equations through cross products with
    /// that segment's two terms. This leaves a five-coefficient polynomial in the second segment's
    /// parameter. Its roots are only candidates until CollectCommonRoots confirms them.
    /// </summary>
    private static void FindIntersectionParameters(BezierCurve first, BezierCurve second, FloatList secondParameters)
    {
        PointF firstLinear = first.GetLinearTerm();
        PointF firstQuadratic = first.GetQuadraticTerm();
        PointF firstStart = first.GetStartPoint();
        PointF secondLinear = second.GetLinearTerm();
        PointF secondQuadratic = second.GetQuadraticTerm();
        PointF secondStart = second.GetStartPoint();
        double linearByQuadratic = firstLinear.X * firstQuadratic.Y - firstQuadratic.X * firstLinear.Y;
        double secondLinearByQuadratic = secondLinear.X * firstQuadratic.Y - firstQuadratic.X * secondLinear.Y;
        double secondQuadraticByQuadratic = secondQuadratic.X * firstQuadratic.Y - firstQuadratic.X * secondQuadratic.Y;
        double startByQuadratic = firstQuadratic.X * (firstStart.Y - secondStart.Y) + firstQuadratic.Y * (-firstStart.X + secondStart.X);
        double secondLinearByLinear = secondLinear.X * firstLinear.Y - firstLinear.X * secondLinear.Y;
        double secondQuadraticByLinear = secondQuadratic.X * firstLinear.Y - firstLinear.X * secondQuadratic.Y;
        double startByLinear = firstLinear.X * (firstStart.Y - secondStart.Y) + firstLinear.Y * (-firstStart.X + secondStart.X);
        PolynomialSolver solver = new PolynomialSolver(
            -secondLinearByLinear * secondLinearByLinear,
            -2d * secondLinearByLinear * secondQuadraticByLinear,
            linearByQuadratic * secondLinearByQuadratic - secondQuadraticByLinear * secondQuadraticByLinear - 2d * secondLinearByLinear * startByLinear,
            linearByQuadratic * secondQuadraticByQuadratic - 2d * secondQuadraticByLinear * startByLinear,
            linearByQuadratic * startByQuadratic - startByLinear * startByLinear);
        double[] roots = solver.SolveRoots();
        CollectCommonRoots(first, second, roots, secondParameters);
    }

    /// <summary>
    /// Confirms each candidate t in [0, 1] by solving the X and Y equations separately for the
    /// first segment's parameter. A t counts only if some in-range X root matches a Y root within
    /// 0.0001. Example: X roots {0.3, 1.4} and Y roots {0.30005} match at 0.3, so t is added once.
    /// </summary>
    private static void CollectCommonRoots(BezierCurve first, BezierCurve second, double[] roots, FloatList secondParameters)
    {
        PointF firstLinear = first.GetLinearTerm();
        PointF firstQuadratic = first.GetQuadraticTerm();
        PointF firstStart = first.GetStartPoint();
        PointF secondLinear = second.GetLinearTerm();
        PointF secondQuadratic = second.GetQuadraticTerm();
        PointF secondStart = second.GetStartPoint();
        for (int i = 0; i < roots.Length; i++)
        {
            double t = roots[i];
            if (!(t < 0d) && !(t > 1d))
            {
                double[] xRoots = new PolynomialSolver(-firstLinear.X, -firstQuadratic.X, -firstStart.X + secondStart.X + t * secondQuadratic.X + t * t * secondLinear.X).SolveRoots();
                double[] yRoots = new PolynomialSolver(-firstLinear.Y, -firstQuadratic.Y, -firstStart.Y + secondStart.Y + t * secondQuadratic.Y + t * t * secondLinear.Y).SolveRoots();
                if (xRoots.Length != 0 && yRoots.Length != 0)
                {
                    for (int j = 0; j < xRoots.Length; j++)
                    {
                        if (HasMatchingRoot(xRoots[j], yRoots, secondParameters, t))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds parameter, not candidate. Together with the caller's break, this adds each t at most
    /// once.
    /// </summary>
    private static bool HasMatchingRoot(double candidate, double[] others, FloatList parameters, double parameter)
    {
        if (0d > candidate || candidate > 1d)
        {
            return false;
        }
        bool found = false;
        for (int i = 0; i < others.Length; i++)
        {
            if (!(global::System.Math.Abs(candidate - others[i]) >= 0.0001))
            {
                parameters.Add((float)parameter);
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Intersects the unbounded line through start and end with one segment. A horizontal line
    /// needs its own equation because the general form divides by end.Y - start.Y.
    /// </summary>
    private static ShapeState IntersectLineWithSegment(PointF start, PointF end, BezierPath curve, int index)
    {
        BezierCurve segment = new BezierCurve(curve, index);
        bool horizontal = GeometryHelpers.AreApproximatelyEqual(end.Y, start.Y);
        double[] roots = SolveLineParameters(start, end, segment, horizontal);
        return BuildLineIntersection(start, end, segment, roots, horizontal);
    }

    private static double[] SolveLineParameters(PointF start, PointF end, BezierCurve segment, bool horizontal)
    {
        if (horizontal)
        {
            double linearY = segment.GetLinearTerm().Y;
            double quadraticY = segment.GetQuadraticTerm().Y;
            double constantY = segment.GetStartPoint().Y - start.Y;
            return new PolynomialSolver(linearY, quadraticY, constantY).SolveRoots();
        }
        // slope is dx/dy, so vertical lines work. The line is x = slope·(y − start.Y) + start.X,
        // and the polynomial is that x at the segment's Y(t) minus the segment's X(t).
        float slope = (end.X - start.X) / (end.Y - start.Y);
        double linear = slope * segment.GetLinearTerm().Y - segment.GetLinearTerm().X;
        double quadratic = slope * segment.GetQuadraticTerm().Y - segment.GetQuadraticTerm().X;
        float offset = slope * segment.GetStartPoint().Y - slope * start.Y + start.X;
        double constant = offset - segment.GetStartPoint().X;
        return new PolynomialSolver(linear, quadratic, constant).SolveRoots();
    }

    /// <summary>
    /// Keeps at most two roots in [0, 1]. For each it records the curve parameter, the point, and
    /// whether the point lies strictly between start and end on the line. If no root is in range,
    /// this falls back to ShapeState.Create(), just as when there are no roots.
    /// </summary>
    private static ShapeState BuildLineIntersection(PointF start, PointF end, BezierCurve segment, double[] roots, bool horizontal)
    {
        int rootCount = roots.Length;
        if (rootCount == 0)
        {
            return ShapeState.Create();
        }
        bool firstInside = false;
        bool secondInside = false;
        int count = 0;
        PointF[] points = new PointF[] { PointF.Empty, PointF.Empty };
        float[] parameters = new float[2];
        for (int i = 0; i < rootCount; i++)
        {
            float t = (float)roots[i];
            if (!(t < 0f) && !(t > 1f))
            {
                count++;
                parameters[count - 1] = t;
                float linePosition = GetLineParameter(t, start, end, segment, horizontal);
                bool inside = linePosition > 0f && linePosition < 1f;
                if (count == 1)
                {
                    firstInside = inside;
                }
                else
                {
                    secondInside = inside;
                }
                points[count - 1] = segment.PointAt(t);
            }
        }
        if (count == 0)
        {
            return ShapeState.Create();
        }
        return new ShapeState(true, firstInside, secondInside, count, points, parameters);
    }

    /// <summary>
    /// Gives the point's position along start→end, measured in X for horizontal lines and in Y
    /// otherwise. Example: start.Y 0, end.Y 10 and point Y 4 give 0.4. Values of exactly 0 or 1 are
    /// the line's ends and the caller does not count them as inside.
    /// </summary>
    private static float GetLineParameter(float t, PointF start, PointF end, BezierCurve segment, bool horizontal)
    {
        float endValue = horizontal ? end.X : end.Y;
        float startValue = horizontal ? start.X : start.Y;
        PointF point = segment.PointAt(t);
        return ((horizontal ? point.X : point.Y) - startValue) / (endValue - startValue);
    }

    private static void AppendSegmentUntil(BezierPath source, int index, BezierPath target, float parameter)
    {
        // Writes at target.GetRowCount(), so the piece goes after the last row.
        AppendSegmentUntil(source, index, target, target.GetRowCount(), parameter);
    }

    /// <summary>
    /// Keeps the part of the segment from its start up to parameter. The new control point is moved
    /// parameter × |first→second| from first along that line, and the new end is the curve point at
    /// parameter. At exactly 0 or 1 the whole segment is copied unchanged rather than a zero-length
    /// piece.
    /// </summary>
    private static void AppendSegmentUntil(BezierPath source, int index, BezierPath target, int targetIndex, float parameter)
    {
        PointF first = source.GetFirstPoint(index);
        PointF control, last;
        if (IsInteriorParameter(parameter))
        {
            PointF second = source.GetSecondPoint(index);
            Line2 line = new Line2(first, second);
            float length = GeometryHelpers.GetDistance(first, second);
            control = ScaleControlPoint(line, source, index, parameter, length, true);
            last = PointOnSegment(source, index, parameter);
        }
        else
        {
            control = source.GetSecondPoint(index);
            last = source.GetThirdPoint(index);
        }
        target.SetSegment(targetIndex, first, control, last);
    }

    private static void AppendSegmentFrom(BezierPath source, int index, BezierPath target, float parameter)
    {
        AppendSegmentFrom(source, index, target, target.GetRowCount(), parameter);
    }

    /// <summary>
    /// Mirror of the Until form: keeps the part from parameter to the end. It starts at the curve
    /// point at parameter, and the control point is moved parameter × |second→last| from second
    /// along that line.
    /// </summary>
    private static void AppendSegmentFrom(BezierPath source, int index, BezierPath target, int targetIndex, float parameter)
    {
        PointF last = source.GetThirdPoint(index);
        PointF first, control;
        if (IsInteriorParameter(parameter))
        {
            first = PointOnSegment(source, index, parameter);
            PointF second = source.GetSecondPoint(index);
            Line2 line = new Line2(second, last);
            float length = GeometryHelpers.GetDistance(second, last);
            control = ScaleControlPoint(line, source, index, parameter, length, false);
        }
        else
        {
            first = source.GetFirstPoint(index);
            control = source.GetSecondPoint(index);
        }
        target.SetSegment(targetIndex, first, control, last);
    }

    /// <summary>
    /// Throws InvalidOperationException for parameters outside [0, 1]. Exactly 0 or 1 returns
    /// false, so callers copy the segment whole.
    /// </summary>
    private static bool IsInteriorParameter(float parameter)
    {
        if (parameter < 0f || parameter > 1f)
        {
            throw new InvalidOperationException();
        }
        if (parameter == 0f)
        {
            return false;
        }
        return !(parameter == 1f);
    }

    private static PointF PointOnSegment(BezierPath path, int index, float parameter)
    {
        BezierCurve segment = new BezierCurve(path, index);
        return segment.PointAt(parameter);
    }

    /// <summary>
    /// Picks the offset sign by whether the coordinate rises along the line: X for a horizontal
    /// line, Y otherwise. Example: first (0,0), second (4,0), parameter 0.5, fromStart: the line is
    /// horizontal and X rises, so the point is +2 from first.
    /// </summary>
    private static PointF ScaleControlPoint(Line2 line, BezierPath path, int index, float parameter, float length, bool fromStart)
    {
        bool increasing;
        PointF first = path.GetFirstPoint(index);
        PointF second = path.GetSecondPoint(index);
        PointF third = path.GetThirdPoint(index);
        if (line.GetSlope() == 0f && !line.IsVertical())
        {
            increasing = fromStart ? second.X > first.X : third.X > second.X;
        }
        else
        {
            increasing = fromStart ? second.Y > first.Y : third.Y > second.Y;
        }
        PointF[] result = new PointF[] { PointF.Empty };
        float direction = -1f;
        if (increasing)
        {
            direction = 1f;
        }
        line.OffsetPoint(fromStart ? first : second, direction * parameter * length, result);
        return result[0];
    }
}
