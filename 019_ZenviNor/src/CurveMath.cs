/// <summary>
/// Sends geometry operations to segment kinds through parallel delegate tables indexed by a kind's
/// slot: slot 1 handles LineSegment2, slot 2 Curve3 and slot 4 BilinearPatch, while slots 0 and 3
/// are null. The point-array variants build a new shape from the given control points on every
/// call, and the Fzm variants use the matching view of an existing BezierCurveModel. IntSamplers
/// doubles the layout so each kind has two adjacent slots, one that solves for a Y value and one
/// for an X value. ToFlag and FlagToIndex convert between slot numbers and SegmentKind bit values.
/// </summary>
internal sealed class CurveMath
{
    public delegate Vector2D RgyFactory(Vector22[] points, float tolerance, double parameter);

    /// <summary>
    /// Slots 0 and 3 are null, so invoking a delegate looked up there throws
    /// NullReferenceException; every five-entry table here has the same gaps.
    /// </summary>
    public static CurveMath.RgyFactory[] RgyFactories = new CurveMath.RgyFactory[]
    {
        null,
        new CurveMath.RgyFactory(CreateLtjRange),
        new CurveMath.RgyFactory(CreateCptRange),
        null,
        new RgyFactory(CreateAapdRange)
    };

    /// <summary>
    /// A line's direction is its second point minus its first, the same for any parameter.
    /// </summary>
    public static Vector2D CreateLtjRange(Vector22[] points, float tolerance, double parameter)
    {
        LineSegment2 l = new LineSegment2();
        l.Transform(points);
        return l[1] - l[0];
    }

    /// <summary>
    /// A new BilinearPatch is built from the points on each call and its tangent is taken at
    /// parameter; CreateCptRange does the same with Curve3.
    /// </summary>
    public static Vector2D CreateAapdRange(Vector22[] points, float tolerance, double parameter)
    {
        BilinearPatch patch = new BilinearPatch();
        patch.SetPoints(points);
        return patch.TangentAt(parameter);
    }

    public static Vector2D CreateCptRange(Vector22[] points, float tolerance, double parameter)
    {
        Curve3 curve = new Curve3();
        curve.SetPoints(points);
        return curve.TangentAt(parameter);
    }

    public delegate void LtjAction(Vector22[] points, float tolerance, LineSegment2 line, IntersectionList intersections);

    /// <summary>
    /// The actions return nothing and add to the caller's IntersectionList, so one list can gather
    /// the hits of several segments in turn.
    /// </summary>
    public static CurveMath.LtjAction[] LtjActions = new CurveMath.LtjAction[]
    {
        null,
        new CurveMath.LtjAction(ApplyLtjRange),
        new CurveMath.LtjAction(ApplyCptRange),
        null,
        new LtjAction(ApplyAapdRange)
    };


    public static void ApplyLtjRange(Vector22[] points, float tolerance, LineSegment2 line, IntersectionList intersections)
    {
        // Transform loads the control points into the line before intersecting; the patch and
        // curve actions use SetPoints for the same step.
        LineSegment2 d = new LineSegment2();
        d.Transform(points);
        intersections.AddIntersections(d, line);
    }

    public static void ApplyAapdRange(Vector22[] points, float tolerance, LineSegment2 line, IntersectionList intersections)
    {
        BilinearPatch d = new BilinearPatch();
        d.SetPoints(points);
        intersections.AddIntersections(d, line);
    }

    public static void ApplyCptRange(Vector22[] points, float tolerance, LineSegment2 line, IntersectionList intersections)
    {
        Curve3 d = new Curve3();
        d.SetPoints(points);
        intersections.AddIntersections(d, line);
    }

    /// <summary>
    /// These dispatch like LtjActions but take the shape from the model's line, curve or polygon
    /// view, so nothing is rebuilt per call.
    /// </summary>
    public delegate void FzmAction(BezierCurveModel model, LineSegment2 line, IntersectionList intersections);

    public static CurveMath.FzmAction[] FzmActions = new CurveMath.FzmAction[]
    {
        null,
        new CurveMath.FzmAction(ApplyFzmLtj),
        new CurveMath.FzmAction(ApplyFzmCpt),
        null,
        new FzmAction(ApplyFzmAapd)
    };


    public static void ApplyFzmLtj(BezierCurveModel model, LineSegment2 line, IntersectionList intersections)
    {
        IntersectionList f = intersections;
        f.AddIntersections(model.GetLineView(), line);
    }

    public static void ApplyFzmAapd(BezierCurveModel model, LineSegment2 line, IntersectionList intersections)
    {
        IntersectionList f = intersections;
        f.AddIntersections(model.GetPolygonView(), line);
    }

    public static void ApplyFzmCpt(BezierCurveModel model, LineSegment2 line, IntersectionList intersections)
    {
        IntersectionList f = intersections;
        f.AddIntersections(model.GetCurveView(), line);
    }

    /// <summary>
    /// Each predicate asks whether the part of the shape between start and end begins and ends at
    /// nearly the same X, using the single-precision NumericComparer.AreNearlyEqualSingle.
    /// </summary>
    public delegate bool BoolPredicate(Vector22[] points, float tolerance, double start, double end);

    public static CurveMath.BoolPredicate[] BoolPredicates = new CurveMath.BoolPredicate[]
    {
        null,
        new CurveMath.BoolPredicate(CompareLtjRange),
        new CurveMath.BoolPredicate(CompareCptRange),
        null,
        new BoolPredicate(CompareAapdRange)
    };


    public static bool CompareLtjRange(Vector22[] points, float tolerance, double start, double end)
    {
        LineSegment2 l = new LineSegment2();
        l.Transform(points);
        // For a line, the ends of the part are the points interpolated at start and at end.
        DoublePoint2[] notSimplified = new DoublePoint2[]
        {
            l.Lerp(start),
            l.Lerp(end)
        };
        return NumericComparer.AreNearlyEqualSingle(notSimplified[0].GetX(), notSimplified[1].GetX());
    }

    public static bool CompareAapdRange(Vector22[] points, float tolerance, double start, double end)
    {
        BilinearPatch patch = new BilinearPatch();
        patch.SetPoints(points);
        // The X of the first two points of the sub-patch is compared; CompareCptRange does the
        // same with Subcurve.
        BilinearPatch part = patch.Subpatch(start, end);
        return NumericComparer.AreNearlyEqualSingle(part[0].GetX(), part[1].GetX());
    }

    public static bool CompareCptRange(Vector22[] points, float tolerance, double start, double end)
    {
        Curve3 curve = new Curve3();
        curve.SetPoints(points);
        Curve3 part = curve.Subcurve(start, end);
        return NumericComparer.AreNearlyEqualSingle(part[0].GetX(), part[1].GetX());
    }

    public delegate int IntSampler(Vector22[] points, float tolerance, float value, double[] results);

    /// <summary>
    /// Ten slots: kind slot k maps to 2k for solving at a Y value and to 2k+1 for an X value, so
    /// lines use 2 and 3, Curve3 4 and 5, and BilinearPatch 8 and 9; slots 0, 1, 6 and 7 are null.
    /// </summary>
    public static CurveMath.IntSampler[] IntSamplers = new CurveMath.IntSampler[]
    {
        null,
        null,
        new CurveMath.IntSampler(SampleLtjRange),
        new CurveMath.IntSampler(SampleLtjSpan),
        new CurveMath.IntSampler(SampleCptRange),
        new CurveMath.IntSampler(SampleCptSpan),
        null,
        null,
        new CurveMath.IntSampler(SampleAapdRange),
        new CurveMath.IntSampler(SampleAapdSpan)
    };

    /// <summary>
    /// Every sampler writes parameters into results and returns how many are valid, so the caller's
    /// array must have room for them.
    /// </summary>
    public static int SampleLtjRange(Vector22[] points, float tolerance, float value, double[] results)
    {
        // A horizontal line has no single parameter for a given Y, so it reports zero before
        // solving.
        if (points[0].Y == points[1].Y)
            return 0;
        LineSegment2 v = new LineSegment2();
        // results[0] is written before the range check, so after a 0 return it may still hold the
        // rejected parameter.
        results[0] = IntersectionList.FindParameterAtY(v.Transform(points), value);
        // The solution counts only if NumericComparer.IsOppositeSide accepts it against the bounds
        // 0.0 and 1.0.
        if (!NumericComparer.IsOppositeSide(0.0, results[0], 1.0))
            return 0;
        return 1;
    }

    public static int SampleAapdRange(Vector22[] points, float tolerance, float value, double[] results)
    {
        // SetPoints returns the shape, so construction, loading and solving chain; the count comes
        // straight from FindParametersAtY.
        return new BilinearPatch().SetPoints(points).FindParametersAtY(value, results);
    }

    public static int SampleAapdSpan(Vector22[] points, float tolerance, float value, double[] results)
    {
        return new BilinearPatch().SetPoints(points).FindParametersAtX(value, results);
    }

    public static int SampleCptRange(Vector22[] points, float tolerance, float value, double[] results)
    {
        return IntersectionList.FindParameterAtY(new Curve3().SetPoints(points), value, results);
    }

    public static int SampleCptSpan(Vector22[] points, float tolerance, float value, double[] results)
    {
        return IntersectionList.FindParameterAtX(new Curve3().SetPoints(points), value, results);
    }

    public static int SampleLtjSpan(Vector22[] points, float tolerance, float value, double[] results)
    {
        // The X counterpart of SampleLtjRange: a vertical line has no single parameter for a given
        // X.
        if (points[0].X == points[1].X)
            return 0;
        LineSegment2 v = new LineSegment2();
        results[0] = IntersectionList.FindParameterAtX(v.Transform(points), value);
        if (!NumericComparer.IsOppositeSide(0.0, results[0], 1.0))
            return 0;
        return 1;
    }

    public delegate DoublePoint2 PwgFactory(Vector22[] points, float tolerance, double parameter);

    /// <summary>
    /// These evaluate the position at parameter; the Kfu factories below reuse them and convert the
    /// result with ToFloatPoint.
    /// </summary>
    public static CurveMath.PwgFactory[] PwgFactories = new CurveMath.PwgFactory[]
    {
        null,
        new CurveMath.PwgFactory(CreateLtjPwg),
        new CurveMath.PwgFactory(CreateCptPwg),
        null,
        new PwgFactory(CreateAapdPwg)
    };

    public static DoublePoint2 CreateLtjPwg(Vector22[] points, float tolerance, double parameter)
    {
        LineSegment2 w = new LineSegment2();
        w.Transform(points);
        return w.Lerp(parameter);
    }

    public static DoublePoint2 CreateAapdPwg(Vector22[] points, float tolerance, double parameter)
    {
        BilinearPatch patch = new BilinearPatch();
        patch.SetPoints(points);
        return patch.PointAt(parameter);
    }

    public static DoublePoint2 CreateCptPwg(Vector22[] points, float tolerance, double parameter)
    {
        Curve3 curve = new Curve3();
        curve.SetPoints(points);
        return curve.PointAt(parameter);
    }

    public delegate DoublePoint2 FzmToPwgMapper(BezierCurveModel model, double parameter);

    /// <summary>
    /// These map a parameter to a position on the model's existing views instead of on shapes
    /// rebuilt from points.
    /// </summary>
    public static CurveMath.FzmToPwgMapper[] FzmToPwgMappers = new CurveMath.FzmToPwgMapper[]
    {
        null,
        new CurveMath.FzmToPwgMapper(FzmToLtjPwg),
        new CurveMath.FzmToPwgMapper(FzmToCptPwg),
        null,
        new FzmToPwgMapper(FzmToAapdPwg)
    };

    public static DoublePoint2 FzmToLtjPwg(BezierCurveModel model, double parameter)
    {
        return model.GetLineView().Lerp(parameter);
    }

    public static DoublePoint2 FzmToCptPwg(BezierCurveModel model, double parameter)
    {
        return model.GetCurveView().PointAt(parameter);
    }

    public static DoublePoint2 FzmToAapdPwg(BezierCurveModel model, double parameter)
    {
        return model.GetPolygonView().PointAt(parameter);
    }

    public delegate Vector22 KfuFactory(Vector22[] points, float tolerance, double parameter);

    public static CurveMath.KfuFactory[] KfuFactories = new CurveMath.KfuFactory[]
    {
        null,
        new CurveMath.KfuFactory(CreateLtjKfu),
        new CurveMath.KfuFactory(CreateCptKfu),
        null,
        new KfuFactory(CreateAapdKfu)
    };

    public static Vector22 CreateLtjKfu(Vector22[] points, float tolerance, double parameter)
    {
        return CreateLtjPwg(points, tolerance, parameter).ToFloatPoint();
    }

    public static Vector22 CreateAapdKfu(Vector22[] points, float tolerance, double parameter)
    {
        return CreateAapdPwg(points, tolerance, parameter).ToFloatPoint();
    }

    public static Vector22 CreateCptKfu(Vector22[] points, float tolerance, double parameter)
    {
        return CreateCptPwg(points, tolerance, parameter).ToFloatPoint();
    }

    public delegate Vector2D RgyFromFzm(BezierCurveModel model, double parameter);

    public static CurveMath.RgyFromFzm[] RgyFromFzmFactories = new CurveMath.RgyFromFzm[]
    {
        null,
        new CurveMath.RgyFromFzm(FzmLtjRange),
        new CurveMath.RgyFromFzm(FzmCptRange),
        null,
        new RgyFromFzm(FzmAapdRange)
    };

    /// <summary>
    /// The direction of the line view, end minus start, which is the same for any parameter.
    /// </summary>
    public static Vector2D FzmLtjRange(BezierCurveModel model, double parameter)
    {
        return model.GetLineView().GetPoints()[1] - model.GetLineView().GetPoints()[0];
    }

    public static Vector2D FzmCptRange(BezierCurveModel model, double parameter)
    {
        return model.GetCurveView().TangentAt(parameter);
    }

    public static Vector2D FzmAapdRange(BezierCurveModel model, double parameter)
    {
        return model.GetPolygonView().TangentAt(parameter);
    }

    /// <summary>
    /// Shifting 1 left by index and then right by one gives 0 for index 0 and 2^(index-1) after
    /// that: 1 gives 1, 2 gives 2, 3 gives 4 and 4 gives 8.
    /// </summary>
    public static SegmentKind ToFlag(int index)
    {
        int result = 0b0001;
        result = result << index >> 1;
        return (SegmentKind)result;
    }

    /// <summary>
    /// Subtracts (flag + 1) &gt;&gt; 2 from flag: 0 gives 0, 1 gives 1, 2 gives 2, and 4 gives 4 -
    /// 1 = 3.
    /// </summary>
    public static int FlagToIndex(SegmentKind flag)
    {
        return ((int)flag - ((int)flag + 1 >> 2));
    }
}
