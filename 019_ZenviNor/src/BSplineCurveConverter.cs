/// <summary>
/// Converts a DGN B-spline curve element's transformed pole vertices into a planar cubic spline.
/// The constructor transforms and stores the poles, and TryComputeCurve later fits the curve and
/// fills the knot vector, the Bezier control points and the adjusted pole list that the three
/// getters return. Nearly collinear poles become one straight cubic segment. Exactly three poles
/// may first be rotated and densified with interpolated points, and any larger count is fitted as
/// is. The matrix sits in a static field, so constructing a converter changes it for all instances.
/// </summary>
internal sealed class BSplineCurveConverter : SplineHelper {
    private static Matrix4 transform;
    private ZenviNor.FileFormats.Dgn.DgnElements.DgnLineElement poleElement;
    private ZenviNor.FileFormats.Dgn.DgnElements.DgnSplineKnotElement knotElement;
    private double[] knots;
    private double[][] bezierPoints;
    private double[][] poles;
    private SplineHelper.SplineFlags flags;
    private double[] startTangent;
    private double[] endTangent;

    /// <summary>
    /// Either branch needs a pole element; a knot element only selects the two-argument Initialize,
    /// and a curve without poles throws ArgumentException.
    /// </summary>
    public BSplineCurveConverter(ZenviNor.FileFormats.Dgn.DgnElements.DgnBSplineCurveElement curve, Matrix4 matrix) {
        transform = matrix;
        if (curve.PoleElement != null) {
            if (curve.KnotElement != null) {
                Initialize(curve.PoleElement, curve.KnotElement);
                return;
            }
        }

        if (curve.PoleElement != null && curve.KnotElement == null) {
            Initialize(curve.PoleElement);
            return;
        }

        throw new System.ArgumentException(ResourceStrings2.GetString(-923304960));
    }

    /// <summary>
    /// Tangents start as zero vectors, and poles become three-element coordinate arrays after the
    /// static matrix is applied; fewer than two vertices raises a CadException wrapping an
    /// ArgumentException.
    /// </summary>
    private void Initialize(ZenviNor.FileFormats.Dgn.DgnElements.DgnLineElement pole) {
        poleElement = pole;
        startTangent = ToCoordinates(new ZenviNor.FileFormats.Dgn.DgnPoint(0d, 0d, 0d));
        endTangent = ToCoordinates(new ZenviNor.FileFormats.Dgn.DgnPoint(0d, 0d, 0d));
        poles = ToCoordinates(TransformPoints(poleElement.Vertices));
        if (poles.Length < 2) {
            throw new ZenviNor.CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923311090), new System.ArgumentException(ResourceStrings2.GetString(-923310611)));
        }
    }

    /// <summary>
    /// Same as the single-argument form, except that the zero tangents come from a point built with
    /// only X and Y; only the pole's vertices are read.
    /// </summary>
    private void Initialize(ZenviNor.FileFormats.Dgn.DgnElements.DgnSplinePoleElement pole, ZenviNor.FileFormats.Dgn.DgnElements.DgnSplineKnotElement knot) {
        poleElement = pole;
        startTangent = ToCoordinates(new ZenviNor.FileFormats.Dgn.DgnPoint(0d, 0d));
        endTangent = ToCoordinates(new ZenviNor.FileFormats.Dgn.DgnPoint(0d, 0d));
        poles = ToCoordinates(TransformPoints(poleElement.Vertices));
        if (poles.Length < 2) {
            throw new ZenviNor.CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923311090), new System.ArgumentException(ResourceStrings2.GetString(-923310611)));
        }
    }

    /// <summary>
    /// The steps run in a fixed order: collapse, special-case two or three points, parameterize,
    /// fit at degree 3, undo any rotation, then scale the knots by the parameter length. poles,
    /// bezierPoints and knots are written together only at the end.
    /// </summary>
    private bool ComputeCurve() {
        double[][] points = poles;
        bool rotated = false;
        double sine = 0;
        double cosine = 0;
        // CollapseCollinear may replace the array with two 2D end points, which then take the
        // linear path below.
        CollapseCollinear(ref points);
        double[][] controlPoints;
        double[] knotVector;

        if (points.Length == 2) {
            // Two points skip fitting entirely; BuildLinearSegment supplies four control points
            // and eight knots in length units.
            BuildLinearSegment(points, out controlPoints, out knotVector);
            poles = points;
            bezierPoints = controlPoints;
            knots = knotVector;
            return true;
        }

        if (points.Length == 3) {
            rotated = TryGetRotation(points, out sine, out cosine);
            if (rotated) {
                // Rotate changes the coordinate arrays in place, so the stored poles stay rotated
                // until the inverse rotation below.
                Rotate(sine, cosine, false, ref points);
            }
            // Each of the two gaps gets ten interpolated points, so three poles become 23 points
            // before fitting.
            if (!Densify(points, out double[][] densified)) {
                return false;
            }

            points = densified;
        }

        // Only three-point input is densified; four or more non-collinear poles are parameterized
        // directly.
        SplineHelper.ParameterizationUtils.Parameterize(points, flags, out double[] parameters, out double length);
        SplineHelper.SplineSolver.Fit(points, 3, startTangent, endTangent, parameters, SplineHelper.SplineFlags.None, out controlPoints, out knotVector);
        if (rotated) {
            // Both the fitted data points and the control points go back through the opposite
            // angle, restoring the original frame.
            Rotate(sine, cosine, true, ref points);
            Rotate(sine, cosine, true, ref controlPoints);
        }

        SplineHelper.ParameterizationUtils.Scale(knotVector, length);
        poles = points;
        bezierPoints = controlPoints;
        knots = knotVector;
        return true;
    }

    /// <summary>
    /// ComputeCurve runs whenever either element field is null. Any exception during fitting is
    /// swallowed and reported as false, leaving knots and bezierPoints as they were.
    /// </summary>
    public bool TryComputeCurve() {
        try {
            if (poleElement == null || knotElement == null) {
                return ComputeCurve();
            }

            return false;
        } catch {
            return false;
        }
    }

    /// <summary>
    /// Null until TryComputeCurve succeeds; in the linear case it holds four zeros followed by four
    /// copies of the segment length.
    /// </summary>
    public double[] GetKnotVector() {
        return knots;
    }

    /// <summary>
    /// Only X and Y of each control point are kept, so callers get planar points; this needs a
    /// successful TryComputeCurve first because bezierPoints starts null.
    /// </summary>
    public Vector3D2[] GetBezierPoints() {
        return ToVectors(bezierPoints);
    }

    /// <summary>
    /// Before TryComputeCurve these are the transformed vertices; afterwards they are the collapsed
    /// or densified points, again reduced to X and Y.
    /// </summary>
    public Vector3D2[] GetPoles() {
        return ToVectors(poles);
    }

    private static double[] ToCoordinates(ZenviNor.FileFormats.Dgn.DgnPoint point) {
        double[] result = new double[3];
        result[0] = point.X;
        result[1] = point.Y;
        result[2] = point.Z;
        return result;
    }

    private static Vector3D2[] ToVectors(double[][] points) {
        Vector3D2[] result = new Vector3D2[points.Length];
        for (int i = 0; i < points.Length; i++) {
            result[i] = new(points[i][0], points[i][1]);
        }

        return result;
    }

    private static double[][] ToCoordinates(System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnPoint> points) {
        int count = points.Count;
        double[][] result = new double[count][];
        for (int i = 0; i < count; i++) {
            result[i] = new double[3];
            result[i][0] = points[i].X;
            result[i][1] = points[i].Y;
            result[i][2] = points[i].Z;
        }

        return result;
    }

    /// <summary>
    /// Produces two-element arrays, unlike the DgnPoint overload, which keeps Z.
    /// </summary>
    private static double[][] ToCoordinates(System.Collections.Generic.List<Offset2D> points) {
        int count = points.Count;
        double[][] result = new double[count][];
        for (int i = 0; i < count; i++) {
            result[i] = new double[2];
            result[i][0] = points[i].GetX();
            result[i][1] = points[i].GetY();
        }

        return result;
    }

    /// <summary>
    /// Uses the static matrix, which the most recent constructor call set.
    /// </summary>
    private static System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnPoint> TransformPoints(ZenviNor.FileFormats.Dgn.DgnPoint[] points) {
        System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnPoint> result = new();
        foreach (ZenviNor.FileFormats.Dgn.DgnPoint point in points) {
            result.Add(DgnPointTransforms.Transform(point, transform));
        }

        return result;
    }

    /// <summary>
    /// If every step is parallel to the first within 0.0001 on dx·dy0 versus dy·dx0, the list
    /// is replaced by its first and last points, as 2D pairs. With fewer than three points, it is
    /// left unchanged.
    /// </summary>
    private static void CollapseCollinear(ref double[][] points) {
        if (points.Length < 3) {
            return;
        }

        // Example: (0,0),(1,1),(2,2) gives a first step of (-1,-1); the next step is also (-1,-1),
        // both products are 1, so the list becomes [(0,0),(2,2)]. The tolerance is absolute, so
        // longer steps need relatively closer directions.
        double firstDx = points[0][0] - points[1][0];
        double firstDy = points[0][1] - points[1][1];
        bool collinear = true;
        for (int i = 1; i < points.Length - 1; i++) {
            double dx = points[i][0] - points[i + 1][0];
            double dy = points[i][1] - points[i + 1][1];
            double cross1 = dx * firstDy;
            double cross2 = dy * firstDx;
            // Signed products are compared, so steps mirrored about an axis do not count as
            // parallel.
            if (System.Math.Abs(cross1 - cross2) > 0.0001) {
                collinear = false;
                break;
            }
        }

        if (collinear) {
            int last = points.Length - 1;
            double[][] endPoints = new[] { new[] { points[0][0], points[0][1] }, new[] { points[last][0], points[last][1] } };
            points = endPoints;
        }
    }

    /// <summary>
    /// The segment is a cubic whose inner control points sit at thirds of the chord. For (0,0) to
    /// (3,0): dx = -3, length 3, control points (0,0),(1,0),(2,0),(3,0), knots [0,0,0,0,3,3,3,3].
    /// </summary>
    private static void BuildLinearSegment(double[][] points, out double[][] controlPoints, out double[] knotVector) {
        double dx = points[0][0] - points[1][0];
        double dy = points[0][1] - points[1][1];
        double length = System.Math.Sqrt(dx * dx + dy * dy);
        knotVector = new[] { 0, 0, 0, 0, length, length, length, length };
        controlPoints = new double[4][];
        controlPoints[0] = new[] { points[0][0], points[0][1] };
        controlPoints[3] = new[] { points[1][0], points[1][1] };
        for (int i = 1; i < 3; i++) {
            controlPoints[i] = new[] { points[0][0] - dx * i / 3, points[0][1] - dy * i / 3 };
        }
    }

    /// <summary>
    /// Rotation is needed when any neighbouring pair has x rising by less than 10, which includes x
    /// falling; only the first three points are then used for the angle.
    /// </summary>
    private static bool TryGetRotation(double[][] points, out double sine, out double cosine) {
        int index;
        int count = points.Length;
        bool needsRotation = false;
        for (index = 1; index < count; index++) {
            if (points[index - 1][0] > points[index][0] || points[index][0] - points[index - 1][0] < 10) {
                needsRotation = true;
                break;
            }
        }

        if (!needsRotation) {
            sine = 0;
            cosine = 0;
            return false;
        }

        double[] first = points[0];
        double[] second = points[1];
        double[] third = points[2];
        int size = first.Length;
        double[] midpoint = new double[size];
        for (index = 0; index < size; index++) {
            midpoint[index] = (third[index] + first[index]) / 2;
        }

        double firstSide = System.Math.Sqrt(System.Math.Pow(first[0] - second[0], 2) + System.Math.Pow(first[1] - second[1], 2));
        double secondSide = System.Math.Sqrt(System.Math.Pow(second[0] - third[0], 2) + System.Math.Pow(second[1] - third[1], 2));
        double baseSide = System.Math.Sqrt(System.Math.Pow(third[0] - first[0], 2) + System.Math.Pow(third[1] - first[1], 2));
        // The length of the median from the second point to the midpoint of the first and third
        // follows from the three side lengths by Apollonius's theorem.
        double median = System.Math.Sqrt(2 * firstSide * firstSide + 2 * secondSide * secondSide - baseSide * baseSide) / 2;
        // Dividing the median's x and y by its length gives the sine and cosine that make Rotate
        // turn the median onto the +y axis. Example: (0,0),(5,5),(10,0) gives midpoint (5,0),
        // median 5, cosine 1 and sine 0, so the points stay put.
        cosine = (second[1] - midpoint[1]) / median;
        sine = (second[0] - midpoint[0]) / median;
        return true;
    }

    /// <summary>
    /// Forward rotation maps (x, y) to (x·cos − y·sin, x·sin + y·cos); inverse negates only the
    /// sine, turning by the opposite angle. Points change in place, and any third coordinate is
    /// left alone.
    /// </summary>
    private static void Rotate(double sine, double cosine, bool inverse, ref double[][] points) {
        if (inverse) {
            sine = -sine;
        }

        for (int i = 0; i < points.Length; i++) {
            double x = points[i][0] * cosine - points[i][1] * sine;
            double y = points[i][0] * sine + points[i][1] * cosine;
            points[i][0] = x;
            points[i][1] = y;
        }
    }

    /// <summary>
    /// Works from the last gap backwards, so inserting never shifts the index of a gap still to be
    /// filled. In each gap the step is one eleventh of the x span, giving ten points with y from
    /// the interpolator and z set to 0. Example: ends at x = 0 and 11 give inserts at 10, 9, …, 1,
    /// each at the same index, so they end up in increasing x between the ends.
    /// </summary>
    private static bool Densify(double[][] points, out double[][] result) {
        int segment = points.Length;
        int insertIndex = segment - 1;
        System.Collections.Generic.List<double[]> list = new(points);
        SplineHelper.SplineInterpolator interpolator = new();
        interpolator.Initialize(points);
        segment--;
        segment--;
        // segment starts at the count minus 2, so with three points it visits gaps 1 and 0.
        while (segment > -1) {
            double step = (points[segment + 1][0] - points[segment][0]) / 11;
            double x = points[segment + 1][0];
            for (int i = 0; i < 10; i++) {
                x -= step;
                double y = interpolator.Evaluate(x, segment);
                list.Insert(insertIndex, new[] { x, y, 0 });
            }

            insertIndex--;
            segment--;
        }

        result = list.ToArray();
        return true;
    }
}
