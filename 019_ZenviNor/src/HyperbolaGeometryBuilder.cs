/*
 * Turns a COLLADA hyperbola element into a sampled polyline and computes its bounding box.
 * ReadNode and TryReadInputs run the same pipeline. They gather a transform and parse begin and
 * end points, a parameter range and two radii. They sample one branch of x²/a² − y²/b² = 1 along
 * y, mirror it, transform both branches, and keep the branch whose first point lies nearer the
 * expected start. ReadNode adds the chosen points as a PointSequence3, while TryReadInputs reports
 * their minimum and maximum corners, so the two must stay in step.
 */
using System;

internal sealed class HyperbolaGeometryBuilder : ColladaReaderBase {
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        // A missing document, item list or holder produces nothing rather than an error.
        if (collada == null || collada.Items == null || holder == null) {
            return;
        }

        // Points are only added to PathGeometry3 containers; any other container is ignored.
        if (!(container is PathGeometry3)) {
            return;
        }

        IStringListProperties prc;
        ZenviNor.FileFormats.Collada.FileParser.Elements.Hyperbola hyperbola;
        IOrientationSource na;
        IColladaTransform intVis;

        // The controller matrix is combined with the node's own transform when the holder supplies
        // one. If the matrix ends up null, the points stay untransformed.
        Matrix4 matrix = GetControllerOf(holder);	//self matrix

        if ((intVis = holder as IColladaTransform) != null) {
            matrix = ColladaHelper.BuildNodeMatrix(intVis, matrix);
        }

        na = holder as IOrientationSource;

        // The three string arrays supply the begin point, the end point and the parameter range,
        // and all of them must be present.
        if ((prc = holder as IStringListProperties) == null || (null == prc.GetAliases() || null == prc.GetFamilyNames() || null == prc.GetFallbackNames())) {
            return;
        }

        if (null == (hyperbola = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Hyperbola) || string.IsNullOrEmpty(hyperbola.Radius)) {
            return;
        }

        // Begin needs three family names, end needs three aliases, and the range needs two
        // fallback names; shorter arrays end without output.
        if (prc.GetFamilyNames().Length < 3 || prc.GetAliases().Length < 3 || prc.GetFallbackNames().Length < 2) {
            return;
        }

        // Each set of components is joined with a resource format string and parsed back into
        // doubles. The length check below rejects any result with too few values.
        double[] begin = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), prc.GetFamilyNames()[0], prc.GetFamilyNames()[1], prc.GetFamilyNames()[2]));
        double[] end = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), prc.GetAliases()[0], prc.GetAliases()[1], prc.GetAliases()[2]));
        double[] parameters = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923333542), prc.GetFallbackNames()[0], prc.GetFallbackNames()[1]));
        // Radius must give at least two values: radius[0] is the x semi-axis a and radius[1] the y
        // semi-axis b in the sampling formula.
        double[] radius = ColladaSourceReader.ParseDoubles(hyperbola.Radius);

        if (begin.Length < 3 || end.Length < 3 || parameters.Length < 2 || radius.Length < 2) {
            return;
        }

        // Coincident begin and end points give no curve; the difference test against
        // double.Epsilon amounts to exact equality.
        if ((Math.Abs(begin[0] - end[0]) < double.Epsilon) && (Math.Abs(begin[1] - end[1]) < double.Epsilon) && (Math.Abs(begin[2] - end[2]) < double.Epsilon)) {
            return;
        }

        ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orient = ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD;

        if (na != null) {
            orient = na.GetOrientation();
        }

        // Sample count is the integer span of the range plus one, raised to at least 10. A range
        // of 0..25 gives 26 points spaced 1.0 apart. A range of 0..2 gives 3, raised to 10, spaced
        // 2/9 ≈ 0.222. Equal parameters give 10 points with step 0.
        int number = (int)Math.Abs(parameters[0] - parameters[1]) + 1;

        if (number < 10) {
            number = 10;
        }

        double step = Math.Abs(parameters[0] - parameters[1]) / (number - 1);

        double y;

        // Forward orientation samples from parameters[0]. Otherwise sampling starts at
        // parameters[1] with a negated step, so 0..25 runs y = 25, 24, ..., 0.
        if (orient == ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD) {
            y = parameters[0];
        } else {
            y = parameters[1];
            step = -1.0 * step;
        }

        Vector3D2[] points1 = new Vector3D2[number];
        Vector3D2[] points2 = new Vector3D2[number];

        for (int l = 0; l < number; l++) {
            // x = a·sqrt(y²/b² + 1) solves the hyperbola for the positive branch: a = 2 and b = 1
            // give x = 2 at y = 0 and about 2.828 at y = 1. points2 mirrors each point across the
            // y axis.
            double x = Math.Sqrt((y * y / (radius[1] * radius[1]) + 1.0) * (radius[0] * radius[0]));
            points1[l] = new Vector3D2(x, y, 0.0);
            points2[l] = new Vector3D2(-x, y, 0.0);

            y += step;
        }

        // Each point is transformed through a Point3D, then copied back into a Vector3D2.
        if (matrix != null) {
            for (int k = 0; k < points1.Length; k++) {
                ZenviNor.Primitives.Point3D transformedPoint = new ZenviNor.Primitives.Point3D(points1[k]);
                transformedPoint.Transform(matrix);
                points1[k] = new Vector3D2(transformedPoint.X, transformedPoint.Y, transformedPoint.Z);

                ZenviNor.Primitives.Point3D transformedPoint2 = new ZenviNor.Primitives.Point3D(points2[k]);
                transformedPoint2.Transform(matrix);
                points2[k] = new Vector3D2(transformedPoint2.X, transformedPoint2.Y, transformedPoint2.Z);
            }
        }

        // Keeps the branch whose first sample lies closer to begin when forward, or to end when
        // reversed. Squared distances suffice for the comparison, and ties keep points1.
        if (orient == ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD) {
            if (SquaredDistance(begin, points1[0].GetX(), points1[0].GetY(), points1[0].GetZ()) > SquaredDistance(begin, points2[0].GetX(), points2[0].GetY(), points2[0].GetZ())) {
                points1 = points2;
            }
        } else {
            if (SquaredDistance(end, points1[0].GetX(), points1[0].GetY(), points1[0].GetZ()) > SquaredDistance(end, points2[0].GetX(), points2[0].GetY(), points2[0].GetZ())) {
                points1 = points2;
            }
        }

        container.AddChild(new PointSequence3(points1));
    }

    /// <summary>
    /// Recomputes the points ReadNode would build and returns their bounding box in min and max. It
    /// returns false, with both null, on the same input failures, though it does not check the
    /// container type.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max) {
        min = null;
        max = null;

        if (collada == null || collada.Items == null || holder == null) {
            return false;
        }

        IStringListProperties prc;
        ZenviNor.FileFormats.Collada.FileParser.Elements.Hyperbola hyperbola;
        IOrientationSource na;
        IColladaTransform intVis;

        Matrix4 matrix = GetControllerOf(holder);	//self matrix

        if ((intVis = holder as IColladaTransform) != null) {
            matrix = ColladaHelper.BuildNodeMatrix(intVis, matrix);
        }

        na = holder as IOrientationSource;

        if ((prc = holder as IStringListProperties) == null || (null == prc.GetAliases() || null == prc.GetFamilyNames() || null == prc.GetFallbackNames())) {
            return false;
        }

        if (null == (hyperbola = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Hyperbola) || string.IsNullOrEmpty(hyperbola.Radius)) {
            return false;
        }

        if (prc.GetFamilyNames().Length < 3 || prc.GetAliases().Length < 3 || prc.GetFallbackNames().Length < 2) {
            return false;
        }

        double[] begin = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), prc.GetFamilyNames()[0], prc.GetFamilyNames()[1], prc.GetFamilyNames()[2]));
        double[] end = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), prc.GetAliases()[0], prc.GetAliases()[1], prc.GetAliases()[2]));
        double[] parameters = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923333542), prc.GetFallbackNames()[0], prc.GetFallbackNames()[1]));
        double[] radius = ColladaSourceReader.ParseDoubles(hyperbola.Radius);

        if (begin.Length < 3 || end.Length < 3 || parameters.Length < 2 || radius.Length < 2) {
            return false;
        }

        if ((Math.Abs(begin[0] - end[0]) < double.Epsilon) && (Math.Abs(begin[1] - end[1]) < double.Epsilon) && (Math.Abs(begin[2] - end[2]) < double.Epsilon)) {
            return false;
        }

        ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orient = ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD;

        if (na != null) {
            orient = na.GetOrientation();
        }

        int number = (int)Math.Abs(parameters[0] - parameters[1]) + 1;

        if (number < 10) {
            number = 10;
        }

        double step = Math.Abs(parameters[0] - parameters[1]) / (number - 1);

        double y;

        if (orient == ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD) {
            y = parameters[0];
        } else {
            y = parameters[1];
            step = -1.0 * step;
        }

        ZenviNor.Primitives.Point3D[] points1 = new ZenviNor.Primitives.Point3D[number];
        ZenviNor.Primitives.Point3D[] points2 = new ZenviNor.Primitives.Point3D[number];

        for (int l = 0; l < number; l++) {
            double x = Math.Sqrt((y * y / (radius[1] * radius[1]) + 1.0) * (radius[0] * radius[0]));
            points1[l] = new ZenviNor.Primitives.Point3D(x, y, 0.0);
            points2[l] = new ZenviNor.Primitives.Point3D(-x, y, 0.0);

            y += step;
        }

        // Point3D instances are transformed in place here, so nothing is copied back.
        if (matrix != null) {
            for (int k = 0; k < points1.Length; k++) {
                points1[k].Transform(matrix);
                points2[k].Transform(matrix);
            }
        }

        ZenviNor.Primitives.Point3D[] pointList;

        // Uses <= so ties pick points1, which agrees with ReadNode's strict > test.
        if (orient == ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD) {
            if (SquaredDistance(begin, points1[0].X, points1[0].Y, points1[0].Z) <= SquaredDistance(begin, points2[0].X, points2[0].Y, points2[0].Z)) {
                pointList = points1;
            } else {
                pointList = points2;
            }
        } else {
            if (SquaredDistance(end, points1[0].X, points1[0].Y, points1[0].Z) <= SquaredDistance(end, points2[0].X, points2[0].Y, points2[0].Z)) {
                pointList = points1;
            } else {
                pointList = points2;
            }
        }

        ZenviNor.Primitives.Point3D minPoint;
        ZenviNor.Primitives.Point3D maxPoint;
        // Null corners from ComputeBounds are treated as a failed read.
        ColladaHelper.ComputeBounds(pointList, out minPoint, out maxPoint);
        if (minPoint == (ZenviNor.Primitives.Point3D)null || maxPoint == (ZenviNor.Primitives.Point3D)null) {
            return false;
        }

        min = new Vector3D2(minPoint.X, minPoint.Y, minPoint.Z);
        max = new Vector3D2(maxPoint.X, maxPoint.Y, maxPoint.Z);

        return true;
    }

    /// <summary>
    /// Squared Euclidean distance from the first three entries of p to (x, y, z); for example,
    /// (0,0,0) to (3,4,0) gives 25. Leaving out the square root keeps comparisons valid because
    /// both sides are non-negative.
    /// </summary>
    private static double SquaredDistance(double[] p, double x, double y, double z) {
        return (p[0] - x) * (p[0] - x) + (p[1] - y) * (p[1] - y) + (p[2] - z) * (p[2] - z);
    }
}
