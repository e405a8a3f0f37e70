/// <summary>
/// Joins, trims and extends quadratic Bezier curves against the straight ends of paths and against
/// each other. Each segment is treated as P(t) = A·t² + B·t + Start with t in [0,1]. A line
/// crossing comes from a quadratic in t. A curve crossing comes from a quartic in the second
/// curve's parameter, which is filtered and then paired with a first-curve parameter. ClipCurveEnd
/// and ComputeCurveJoin copy whole segments into fresh lists up to the first crossing, append the
/// split segment, and fall back to tangent lines when nothing crosses. JoinClosedPath, ClipCurveEnd
/// and RemoveSelfIntersections change their path or curve arguments in place.
/// </summary>
internal static class CurveIntersector
{
    /// <summary>
    /// Makes the end of previousPath meet the start of path, and needs at least two points in each
    /// or nothing changes. A near-coincident end is first snapped to path's start. Then
    /// previousPath's last segment and path's first segment are intersected, and both end points
    /// move to the crossing; if those lines meet at (12,0), both points become (12,0).
    /// </summary>
    internal static void JoinClosedPath(PathShape3 path, PathShape3 previousPath)
    {
        int previousCount = previousPath.GetPoints().GetCount();
        if (path.GetPoints().GetCount() > 1 && previousCount > 1)
        {
            // The snap is applied before the lines are built, so previousLine ends at the snapped
            // point, and it is the only change if the intersection fails.
            if (GeometryHelper3.ArePointsClose(previousPath.GetPoints()[previousCount - 1], path.GetPoints()[0]))
            {
                previousPath.GetPoints()[previousCount - 1] = path.GetPoints()[0];
            }

            LineSegment3 previousLine = new LineSegment3(previousPath.GetPoints()[previousCount - 2], previousPath.GetPoints()[previousCount - 1]);
            LineSegment3 currentLine = new LineSegment3(path.GetPoints()[0], path.GetPoints()[1]);
            System.Drawing.PointF[] intersection = new System.Drawing.PointF[] { System.Drawing.PointF.Empty };
            // Only a successful Intersect moves the points.
            if (LineSegment3.Intersect(previousLine, currentLine, intersection, true))
            {
                previousPath.GetPoints()[previousCount - 1] = intersection[0];
                path.GetPoints()[0] = intersection[0];
            }
        }
    }

    /// <summary>
    /// Fits curve to path's first segment (atStart) or last segment. With fewer than two path
    /// points, the same curve instance is returned untouched. Otherwise a new list is returned.
    /// TrimCurveAtLine copies segments up to the first one the line crosses and moves the path end
    /// onto that crossing. If no segment crosses, every segment has already been copied, and
    /// ExtendToCurve moves the path end instead.
    /// </summary>
    internal static BezierPointList ClipCurveEnd(PathShape3 path, BezierPointList curve, bool atStart)
    {
        if (path.GetPoints().GetCount() < 2)
        {
            return curve;
        }

        BezierPointList result = new BezierPointList();
        System.Drawing.PointF first, second;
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

        System.Drawing.PointF[] line = new System.Drawing.PointF[] { first, second };

        if (!TrimCurveAtLine(path, curve, atStart, line, result))
        {
            ExtendToCurve(path, curve, atStart, line);
        }

        return result;
    }

    /// <summary>
    /// Moves the path's end point to where its end segment meets the tangent at the curve's far
    /// end. That tangent is the last segment's control-to-end line when atStart, and the first
    /// segment's control-to-start line otherwise. The point is then clamped by
    /// AdjustIntersectionPoint.
    /// </summary>
    private static void ExtendToCurve(PathShape3 path, BezierPointList curve, bool atStart, System.Drawing.PointF[] line)
    {
        LineSegment3 pathLine = new LineSegment3(line[0], line[1]);
        LineSegment3 curveLine = atStart ? new LineSegment3(curve.GetControlPoint(curve.GetSegmentCount() - 1), curve.GetEndPoint(curve.GetSegmentCount() - 1)) : new LineSegment3(curve.GetControlPoint(0), curve.GetStartPoint(0));

        System.Drawing.PointF[] intersection = new System.Drawing.PointF[] { System.Drawing.PointF.Empty };
        // The return value is ignored, so whatever the slot holds afterwards, including the
        // initial PointF.Empty, goes through the clamp below.
        LineSegment3.Intersect(pathLine, curveLine, intersection);

        intersection[0] = AdjustIntersectionPoint(curve, atStart, line, intersection[0]);

        if (atStart)
        {
            path.GetPoints()[0] = intersection[0];
        }
        else
        {
            path.GetPoints()[path.GetPoints().GetCount() - 1] = intersection[0];
        }
    }

    /// <summary>
    /// Keeps point if it lies within curve.GetMaxOffset() of the curve's matching end, with
    /// equality counting as near. Otherwise it returns the point that distance from the anchor
    /// (line[0] when atStart, line[1] otherwise) along the path line, negated when point lies left
    /// of the anchor in X. With max offset 2, anchor X 5 and point X 1 too far away, the result is
    /// PointAtDistance(anchor, -2).
    /// </summary>
    internal static System.Drawing.PointF AdjustIntersectionPoint(BezierPointList curve, bool atStart, System.Drawing.PointF[] line, System.Drawing.PointF point)
    {
        float offset;

        System.Drawing.PointF[] result;

        float maxOffset = curve.GetMaxOffset();
        System.Drawing.PointF curveEnd = atStart ? curve.GetEndPoint(curve.GetSegmentCount() - 1) : curve.GetStartPoint(0);

        float distance = GeometryHelper3.Distance(point, curveEnd);

        offset = maxOffset;

        if (distance <= offset)
        {
            return point;
        }

        LineSegment3 segment = new LineSegment3(line[0], line[1]);
        if (point.X < (atStart ? line[0].X : line[1].X))
        {
            offset *= -1f;
        }

        result = new System.Drawing.PointF[] { System.Drawing.PointF.Empty };

        segment.PointAtDistance(atStart ? line[0] : line[1], offset, result);

        return result[0];
    }

    /// <summary>
    /// Walks the segments forward from index 0 when atStart, otherwise backward from the last,
    /// appending each segment the line does not cross to result. At the first crossing it hands
    /// over to ApplyLineIntersection and returns true. It returns false after every segment has
    /// been appended.
    /// </summary>
    private static bool TrimCurveAtLine(PathShape3 path, BezierPointList curve, bool atStart, System.Drawing.PointF[] line, BezierPointList result)
    {
        int index = atStart ? 0 : (curve.GetSegmentCount() - 1);
        while (atStart ? index < curve.GetSegmentCount() : index > -1)
        {
            LineCurveIntersection intersection = IntersectLineWithSegment(line[0], line[1], curve, index);
            if (intersection.HasIntersection())
            {
                ApplyLineIntersection(atStart, curve, index, intersection, path, result);
                return true;
            }

            result.AddSegmentFrom(curve, index);
            index += atStart ? 1 : -1;
        }
        return false;
    }

    /// <summary>
    /// Uses only the first reported crossing. At the start, the path's first point moves there and
    /// the segment's head up to that parameter is appended; at the end, the last point moves and
    /// the tail from that parameter is appended.
    /// </summary>
    private static void ApplyLineIntersection(bool atStart, BezierPointList curve, int index, LineCurveIntersection intersection, PathShape3 path, BezierPointList result)
    {
        System.Drawing.PointF point = intersection.GetPoints()[0];
        float parameter = intersection.GetParameters()[0];
        if (atStart)
        {
            path.GetPoints()[0] = point;
            AppendHeadPart(curve, index, result, parameter);
        }
        else
        {
            path.GetPoints()[path.GetPoints().GetCount() - 1] = point;
            AppendTailPart(curve, index, result, parameter);
        }
    }

    /// <summary>
    /// Joins first's end to second's start, or first's start to second's end when reversed; the two
    /// flags are set to reversed and its negation. If some segment pair crosses, the result curves
    /// hold the trimmed pieces. Otherwise JoinByTangents may set a join point.
    /// </summary>
    internal static IntersectionResult ComputeCurveJoin(BezierPointList first, BezierPointList second, bool reversed)
    {
        IntersectionResult result = new IntersectionResult();

        result.SetFirstFlag(reversed);
        result.SetSecondFlag(!reversed);
        result.SetFirstCurve(new BezierPointList());
        result.SetSecondCurve(new BezierPointList());

        if (!TrimCurvesAtIntersection(first, second, result.GetFirstCurve(), result.GetSecondCurve(), reversed))
        {
            JoinByTangents(first, second, reversed, result);
        }

        return result;
    }

    /// <summary>
    /// Ends that already coincide get no join point. Otherwise both end tangents are intersected,
    /// and any result other than PointF.Empty becomes the join point.
    /// </summary>
    private static void JoinByTangents(BezierPointList first, BezierPointList second, bool reversed, IntersectionResult result)
    {
        System.Drawing.PointF[] intersection = new System.Drawing.PointF[] { System.Drawing.PointF.Empty };
        if (!GeometryHelper3.AreClose(GeometryHelper3.Distance(reversed ? first.GetStartPoint(0) : first.GetEndPoint(first.GetSegmentCount() - 1), !reversed ? second.GetStartPoint(0) : second.GetEndPoint(second.GetSegmentCount() - 1)), 0f))
        {
            LineSegment3 firstTangent = GetEndTangent(first, reversed);
            LineSegment3 secondTangent = GetEndTangent(second, !reversed);
            LineSegment3.Intersect(firstTangent, secondTangent, intersection);
        }
        if (intersection[0] != System.Drawing.PointF.Empty)
        {
            result.SetHasJoinPoint(true);
            result.SetJoinPoint(intersection[0]);
        }
    }

    private static LineSegment3 GetEndTangent(BezierPointList curve, bool atStart)
    {
        System.Drawing.PointF[] points = GetEndPoints(curve, atStart);
        return new LineSegment3(points[0], points[1]);
    }

    /// <summary>
    /// Returns the control point first and the end point second, so a tangent runs from the control
    /// toward the curve's end: (control 0, start 0) at the start, or (last control, last end).
    /// </summary>
    internal static System.Drawing.PointF[] GetEndPoints(BezierPointList curve, bool atStart)
    {
        if (!atStart)
        {
            return new System.Drawing.PointF[] { curve.GetControlPoint(curve.GetSegmentCount() - 1), curve.GetEndPoint(curve.GetSegmentCount() - 1) };
        }
        else
        {
            return new System.Drawing.PointF[] { curve.GetControlPoint(0), curve.GetStartPoint(0) };
        }
    }

    /// <summary>
    /// Walks first from index 0 (from its last segment when reversed), and for each of its segments
    /// walks second from its last segment (from 0 when reversed). secondResult is cleared on each
    /// outer step, so it holds only the second-curve segments passed in the current sweep.
    /// firstResult keeps every first-curve segment passed so far. Returns true at the first
    /// crossing pair.
    /// </summary>
    private static bool TrimCurvesAtIntersection(BezierPointList first, BezierPointList second, BezierPointList firstResult, BezierPointList secondResult, bool reversed)
    {
        int firstIndex = reversed ? (first.GetSegmentCount() - 1) : 0;
        while (reversed ? firstIndex > -1 : firstIndex < first.GetSegmentCount())
        {
            secondResult.Clear();
            int secondIndex = !reversed ? (second.GetSegmentCount() - 1) : 0;
            while (!reversed ? secondIndex > -1 : secondIndex < second.GetSegmentCount())
            {
                CurveIntersection intersection = IntersectSegments(first, firstIndex, second, secondIndex);
                if (intersection.HasIntersection())
                {
                    ApplyCurveIntersection(first, firstIndex, second, secondIndex, firstResult, secondResult, reversed, intersection);
                    return true;
                }

                secondResult.AddSegmentFrom(second, secondIndex);
                secondIndex += !reversed ? -1 : 1;
            }
            firstResult.AddSegmentFrom(first, firstIndex);
            firstIndex += reversed ? -1 : 1;
        }
        return false;
    }

    /// <summary>
    /// With several crossings, picks the largest first-curve parameter when reversed. Otherwise it
    /// picks the smallest.
    /// </summary>
    private static void ApplyCurveIntersection(BezierPointList first, int firstIndex, BezierPointList second, int secondIndex, BezierPointList firstResult, BezierPointList secondResult, bool reversed, CurveIntersection intersection)
    {
        // On ties, the forward scan uses <=, so the last equal minimum wins, while the reversed
        // scan uses >, so the first equal maximum wins. For parameters [0.7, 0.2, 0.2], not
        // reversed picks index 2 and reversed picks index 0.
        float best = reversed ? float.MinValue : float.MaxValue;
        int bestIndex = 0;
        int index;
        for (index = 0; index < intersection.GetFirstParameters().GetCount(); index++)
        {
            if ((reversed && intersection.GetFirstParameters()[index] > best) || (!reversed && intersection.GetFirstParameters()[index] <= best))
            {
                best = intersection.GetFirstParameters()[index];
                bestIndex = index;
            }
        }

        float firstParameter = intersection.GetFirstParameters()[bestIndex];
        float secondParameter = intersection.GetSecondParameters()[bestIndex];
        // Not reversed keeps first's head up to the crossing and second's tail after it; reversed
        // keeps the opposite parts.
        if (!reversed)
        {
            AppendHeadPart(first, firstIndex, firstResult, firstParameter);
            AppendTailPart(second, secondIndex, secondResult, secondParameter);
        }
        else
        {
            AppendTailPart(first, firstIndex, firstResult, firstParameter);
            AppendHeadPart(second, secondIndex, secondResult, secondParameter);
        }
    }

    /// <summary>
    /// Checks each neighbouring segment pair in order, leaving curves with fewer than two segments
    /// as they are. A crossing pair is split using its first reported parameters through
    /// InsertHeadPart and InsertTailPart at their own indices in the same list. The loop bound is
    /// re-read on every pass, so any change in segment count changes how far the loop runs.
    /// </summary>
    internal static void RemoveSelfIntersections(BezierPointList curve)
    {
        if (curve.GetSegmentCount() < 2)
        {
            return;
        }
        for (int index = 0; index < curve.GetSegmentCount() - 1; index++)
        {
            CurveIntersection intersection = IntersectSegments(curve, index, curve, index + 1);
            if (intersection.HasIntersection())
            {
                InsertHeadPart(curve, index, curve, index, intersection.GetFirstParameters()[0]);
                InsertTailPart(curve, index + 1, curve, index + 1, intersection.GetSecondParameters()[0]);
            }

            // Runs for every pair, crossing or not, so each segment ends exactly where the next
            // one starts.
            curve.SetEndPoint(index, curve.GetStartPoint(index + 1));
        }
    }

    /// <summary>
    /// Solves for second-curve parameters first, then derives a first-curve parameter from each, so
    /// both lists are filled in the same order. If no second parameter is accepted, the result is
    /// None.
    /// </summary>
    private static CurveIntersection IntersectSegments(BezierPointList first, int firstIndex, BezierPointList second, int secondIndex)
    {
        IntersectionList secondParameters = IntersectionList.Create();
        IntersectionList firstParameters = IntersectionList.Create();

        BezierCurve firstCurve = new BezierCurve(first, firstIndex);
        BezierCurve secondCurve = new BezierCurve(second, secondIndex);

        FindSecondCurveParameters(firstCurve, secondCurve, secondParameters);
        FindFirstCurveParameters(firstCurve, secondCurve, secondParameters, firstParameters);

        if (secondParameters.GetCount() == 0)
        {
            return CurveIntersection.None();
        }

        return new CurveIntersection(true, secondParameters.GetCount(), firstParameters, secondParameters);
    }

    /// <summary>
    /// For each second parameter s, solves only the X equation -A1.x·t² - B1.x·t + (S2.x + B2.x·s +
    /// A2.x·s² - S1.x) = 0 and keeps the first root in [0,1]. The filter already matched X against
    /// Y and kept only s values whose X equation had a root in [0,1].
    /// </summary>
    private static void FindFirstCurveParameters(BezierCurve first, BezierCurve second, IntersectionList secondParameters, IntersectionList firstParameters)
    {
        int index;
        float parameter;
        float root;

        System.Drawing.PointF firstA = first.CoefficientAValue();
        System.Drawing.PointF firstB = first.CoefficientBValue();
        System.Drawing.PointF firstStart = first.GetStart();
        System.Drawing.PointF secondA = second.CoefficientAValue();
        System.Drawing.PointF secondB = second.CoefficientBValue();
        System.Drawing.PointF secondStart = second.GetStart();

        for (index = 0; index < secondParameters.GetCount(); index++)
        {
            parameter = secondParameters[index];
            foreach (double value in new PolynomialSolver((double)-firstA.X, (double)-firstB.X, (double)(-firstStart.X + secondStart.X + secondB.X * parameter + secondA.X * parameter * parameter)).Solve())
            {
                root = (float)value;
                if (!(root < 0f) && !(root > 1f))
                {
                    firstParameters.Add(root);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Eliminates t from A1·t² + B1·t + S1 = A2·s² + B2·s + S2 using 2D cross products with A1 and
    /// B1, which gives a quartic in s. Its roots are neither range-checked nor verified here;
    /// FilterSecondCurveParameters does both.
    /// </summary>
    private static void FindSecondCurveParameters(BezierCurve first, BezierCurve second, IntersectionList secondParameters)
    {
        double secondAByFirstA;
        double secondBByFirstA;
        double startByFirstA;
        double firstCross;
        double secondAByFirstB;
        double secondBByFirstB;
        double startByFirstB;
        double[] roots;

        System.Drawing.PointF firstA = first.CoefficientAValue();
        System.Drawing.PointF firstB = first.CoefficientBValue();
        System.Drawing.PointF firstStart = first.GetStart();
        System.Drawing.PointF secondA = second.CoefficientAValue();
        System.Drawing.PointF secondB = second.CoefficientBValue();
        System.Drawing.PointF secondStart = second.GetStart();

        // firstCross is A1×B1, and the next three lines cross A2, B2 and the start difference with
        // B1.
        firstCross = firstA.X * firstB.Y - firstB.X * firstA.Y;
        secondAByFirstB = secondA.X * firstB.Y - firstB.X * secondA.Y;
        secondBByFirstB = secondB.X * firstB.Y - firstB.X * secondB.Y;
        startByFirstB = firstB.X * (firstStart.Y - secondStart.Y) + firstB.Y * (-firstStart.X + secondStart.X);

        secondAByFirstA = secondA.X * firstA.Y - firstA.X * secondA.Y;
        secondBByFirstA = secondB.X * firstA.Y - firstA.X * secondB.Y;
        startByFirstA = firstA.X * (firstStart.Y - secondStart.Y) + firstA.Y * (-firstStart.X + secondStart.X);

        // The coefficients run from s⁴ down to the constant.
        PolynomialSolver solver = new PolynomialSolver(-secondAByFirstA * secondAByFirstA, -2d * secondAByFirstA * secondBByFirstA, firstCross * secondAByFirstB - secondBByFirstA * secondBByFirstA - 2d * secondAByFirstA * startByFirstA, firstCross * secondBByFirstB - 2d * secondBByFirstA * startByFirstA, firstCross * startByFirstB - startByFirstA * startByFirstA);
        roots = solver.Solve();

        FilterSecondCurveParameters(first, second, roots, secondParameters);
    }

    /// <summary>
    /// Keeps a candidate s in [0,1] only when the X and Y equations for t both have roots, and some
    /// X root in [0,1] lies within 0.0001 of a Y root, so one t fits both coordinates.
    /// </summary>
    private static void FilterSecondCurveParameters(BezierCurve first, BezierCurve second, double[] candidates, IntersectionList secondParameters)
    {
        double candidate;
        int index;
        int rootIndex;
        double[] xRoots;
        double[] yRoots;

        System.Drawing.PointF firstA = first.CoefficientAValue();
        System.Drawing.PointF firstB = first.CoefficientBValue();
        System.Drawing.PointF firstStart = first.GetStart();
        System.Drawing.PointF secondA = second.CoefficientAValue();
        System.Drawing.PointF secondB = second.CoefficientBValue();
        System.Drawing.PointF secondStart = second.GetStart();

        for (index = 0; index < candidates.Length; index++)
        {
            candidate = candidates[index];
            if (!(candidate < 0d) && !(candidate > 1d))
            {
                xRoots = new PolynomialSolver((double)-firstA.X, (double)-firstB.X, -firstStart.X + secondStart.X + candidate * secondB.X + candidate * candidate * secondA.X).Solve();
                yRoots = new PolynomialSolver((double)-firstA.Y, (double)-firstB.Y, -firstStart.Y + secondStart.Y + candidate * secondB.Y + candidate * candidate * secondA.Y).Solve();
                if (!(xRoots.Length == 0) && !(yRoots.Length == 0))
                {
                    for (rootIndex = 0; rootIndex < xRoots.Length; rootIndex++)
                    {
                        if (TryAddMatch(xRoots[rootIndex], yRoots, secondParameters, candidate))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds candidate at most once and reports whether it did so; an X root outside [0,1] is
    /// rejected before any comparison. With X root 0.5 and Y roots [0.50005, 3], the gap is
    /// 0.00005, so the candidate is added.
    /// </summary>
    private static bool TryAddMatch(double root, double[] otherRoots, IntersectionList parameters, double candidate)
    {
        if (0d > root || root > 1d)
        {
            return false;
        }

        bool added = false;
        for (int index = 0; index < otherRoots.Length; index++)
        {
            if (!(System.Math.Abs(root - otherRoots[index]) >= 0.0001))
            {
                parameters.Add((float)candidate);
                added = true;
                break;
            }
        }

        return added;
    }

    /// <summary>
    /// The line through the two points is solved as unbounded. When the two Y values are close, the
    /// line counts as horizontal and is solved in Y, which avoids dividing by a near-zero Y
    /// difference.
    /// </summary>
    private static LineCurveIntersection IntersectLineWithSegment(System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, BezierPointList curve, int index)
    {
        BezierCurve segment = new BezierCurve(curve, index);
        bool horizontal = GeometryHelper3.AreClose(lineEnd.Y, lineStart.Y);
        double[] roots = SolveLineCurve(lineStart, lineEnd, segment, horizontal);

        return BuildLineIntersection(lineStart, lineEnd, segment, roots, horizontal);
    }

    /// <summary>
    /// Horizontal case: A.y·t² + B.y·t + Start.y - lineStart.Y = 0. Otherwise x = lineStart.X +
    /// k·(y - lineStart.Y) with k = dx/dy, and substituting the curve gives (k·A.y - A.x)·t² +
    /// (k·B.y - B.x)·t + (k·Start.y - k·lineStart.Y + lineStart.X - Start.x) = 0. For the line
    /// (2,0)-(4,4), k is 0.5; a vertical line has k = 0.
    /// </summary>
    private static double[] SolveLineCurve(System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, BezierCurve segment, bool horizontal)
    {
        System.Drawing.PointF coefficient;
        double[] roots;

        if (horizontal)
        {
            coefficient = segment.CoefficientAValue();
            double a = coefficient.Y;
            coefficient = segment.CoefficientBValue();
            double b = coefficient.Y;
            coefficient = segment.GetStart();
            roots = new PolynomialSolver(a, b, (double)(coefficient.Y - lineStart.Y)).Solve();
        }
        else
        {
            float inverseSlope = (lineEnd.X - lineStart.X) / (lineEnd.Y - lineStart.Y);
            coefficient = segment.CoefficientAValue();
            float scaledA = inverseSlope * coefficient.Y;
            double a = scaledA - coefficient.X;
            coefficient = segment.CoefficientBValue();
            float scaledB = inverseSlope * coefficient.Y;
            double b = scaledB - coefficient.X;
            coefficient = segment.GetStart();
            float scaledStart = inverseSlope * coefficient.Y - inverseSlope * lineStart.Y + lineStart.X;
            roots = new PolynomialSolver(a, b, (double)(scaledStart - coefficient.X)).Solve();
        }

        return roots;
    }

    /// <summary>
    /// Keeps roots with t in [0,1], storing each curve point and whether its line parameter lies
    /// strictly between 0 and 1. Points beyond the line's ends still count as crossings; only the
    /// inside flags show the difference. The arrays have two slots, the most a quadratic gives.
    /// </summary>
    private static LineCurveIntersection BuildLineIntersection(System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, BezierCurve segment, double[] roots, bool horizontal)
    {
        int count;
        float parameter;
        int index;
        int rootCount = roots.Length;
        if (rootCount == 0)
        {
            return LineCurveIntersection.None();
        }

        bool firstInside = false;
        bool secondInside = false;
        count = 0;
        System.Drawing.PointF[] points = new System.Drawing.PointF[] { System.Drawing.PointF.Empty, System.Drawing.PointF.Empty };
        float[] parameters = new float[2];
        for (index = 0; index < rootCount; index++)
        {
            parameter = (float)roots[index];
            if (!(parameter < 0f) && !(parameter > 1f))
            {
                count++;
                parameters[count - 1] = parameter;
                float lineParameter = GetLineParameter(parameter, lineStart, lineEnd, segment, horizontal);
                bool inside = lineParameter > 0f && lineParameter < 1f;
                if (count == 1)
                {
                    firstInside = inside;
                }
                else
                {
                    secondInside = inside;
                }

                points[count - 1] = segment.PointAt(parameter);
            }
        }

        if (count == 0)
        {
            return LineCurveIntersection.None();
        }

        return new LineCurveIntersection(true, firstInside, secondInside, count, points, parameters);
    }

    /// <summary>
    /// Measures the crossing along the line by X when horizontal and by Y otherwise, so lineStart
    /// maps to 0 and lineEnd to 1. For the line (2,0)-(2,10) and a point with Y 2.5, the value is
    /// 0.25.
    /// </summary>
    private static float GetLineParameter(float parameter, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, BezierCurve segment, bool horizontal)
    {
        float end = horizontal ? lineEnd.X : lineEnd.Y;
        float start = horizontal ? lineStart.X : lineStart.Y;
        System.Drawing.PointF point = segment.PointAt(parameter);
        return ((horizontal ? point.X : point.Y) - start) / (end - start);
    }

    private static void AppendHeadPart(BezierPointList curve, int index, BezierPointList target, float parameter)
    {
        InsertHeadPart(curve, index, target, target.GetSegmentCount(), parameter);
    }

    /// <summary>
    /// Inserts into target at targetIndex the part of segment index from its start to t. For 0 &lt;
    /// t &lt; 1, the new control lies t·|start-control| along start→control, and the new end is the
    /// curve point at t. At t = 0 or 1, the whole segment is copied.
    /// </summary>
    private static void InsertHeadPart(BezierPointList curve, int index, BezierPointList target, int targetIndex, float parameter)
    {
        System.Drawing.PointF start = curve.GetStartPoint(index);
        System.Drawing.PointF control, newControl, end;
        if (IsInterior(parameter))
        {
            control = curve.GetControlPoint(index);
            LineSegment3 tangent = new LineSegment3(start, control);
            float length = GeometryHelper3.Distance(start, control);
            newControl = GetScaledControlPoint(tangent, curve, index, parameter, length, true);
            end = PointOnSegment(curve, index, parameter);
        }
        else
        {
            newControl = curve.GetControlPoint(index);
            end = curve.GetEndPoint(index);
        }

        target.InsertSegment(targetIndex, start, newControl, end);
    }

    private static void AppendTailPart(BezierPointList curve, int index, BezierPointList target, float parameter)
    {
        InsertTailPart(curve, index, target, target.GetSegmentCount(), parameter);
    }

    /// <summary>
    /// Mirrors InsertHeadPart for the part from t to the end. The new start is the curve point at
    /// t, and the new control lies t·|control-end| from control toward end. At t = 0 or 1, the
    /// whole segment is copied.
    /// </summary>
    private static void InsertTailPart(BezierPointList curve, int index, BezierPointList target, int targetIndex, float parameter)
    {
        System.Drawing.PointF end = curve.GetEndPoint(index);
        System.Drawing.PointF start, newControl;
        if (IsInterior(parameter))
        {
            start = PointOnSegment(curve, index, parameter);
            System.Drawing.PointF control = curve.GetControlPoint(index);
            LineSegment3 tangent = new LineSegment3(control, end);
            float length = GeometryHelper3.Distance(control, end);
            newControl = GetScaledControlPoint(tangent, curve, index, parameter, length, false);
        }
        else
        {
            start = curve.GetStartPoint(index);
            newControl = curve.GetControlPoint(index);
        }

        target.InsertSegment(targetIndex, start, newControl, end);
    }

    /// <summary>
    /// Throws InvalidOperationException outside [0,1], and returns true only strictly between 0 and
    /// 1.
    /// </summary>
    private static bool IsInterior(float parameter)
    {
        if (parameter < 0f || parameter > 1f)
        {
            throw new System.InvalidOperationException();
        }

        return parameter != 0f && !(parameter == 1f);
    }

    private static System.Drawing.PointF PointOnSegment(BezierPointList curve, int index, float parameter)
    {
        BezierCurve segment = new BezierCurve(curve, index);
        return segment.PointAt(parameter);
    }

    /// <summary>
    /// Signs the distance by comparing X for a horizontal tangent and Y otherwise, using
    /// start→control for a head and control→end for a tail. For start (0,0), control (4,0) and t
    /// 0.25, control.X &gt; start.X, so the distance is +1 from start.
    /// </summary>
    private static System.Drawing.PointF GetScaledControlPoint(LineSegment3 tangent, BezierPointList curve, int index, float parameter, float length, bool head)
    {
        bool forward;
        System.Drawing.PointF[] result;
        float direction;
        System.Drawing.PointF start = curve.GetStartPoint(index);
        System.Drawing.PointF control = curve.GetControlPoint(index);
        System.Drawing.PointF end = curve.GetEndPoint(index);
        // A vertical tangent goes to the Y comparison, since slope 0 alone is not enough.
        if (tangent.GetSlope() == 0f && !tangent.IsVertical())
        {
            forward = head ? control.X > start.X : end.X > control.X;
        }
        else
        {
            forward = head ? control.Y > start.Y : end.Y > control.Y;
        }

        result = new System.Drawing.PointF[] { System.Drawing.PointF.Empty };
        direction = -1f;

        if (forward)
        {
            direction = 1f;
        }

        tangent.PointAtDistance(head ? start : control, direction * parameter * length, result);
        return result[0];
    }
}
