/// <summary>
/// Base for STEP geometry readers: subclasses report the item types they handle and turn a
/// representation item under a transform matrix into nodes or converted entities. Static helpers
/// shared by subclasses compare points and numbers within a tolerance, reject degenerate or
/// non-finite triangles, and convert StepCartesianPoint lists into Vector3D2 lists.
/// </summary>
internal abstract class StepGeometryBase {
    internal abstract System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepItemType>
    GetSupportedTypes();

    internal abstract System.Collections.Generic.IEnumerable<NodeBase5>
    ReadRepresentations(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item,
    StpRenderer renderer, Matrix4 transform);

    internal abstract System.Collections.Generic.IEnumerable<ConvertedEntity>
    ReadItems(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item,
    Matrix4 transform);

    /// <summary>
    /// Every coordinate difference must be strictly below tolerance, so a tolerance of zero or less
    /// never matches and a NaN coordinate always fails.
    /// </summary>
    private static bool AreCoincident(ZenviNor.FileFormats.Stp.Items.StepCartesianPoint
    first, ZenviNor.FileFormats.Stp.Items.StepCartesianPoint second, double tolerance) {
        if (System.Math.Abs(first.X - second.X) < tolerance) {
            if (System.Math.Abs(first.Y - second.Y) < tolerance) {
                return System.Math.Abs(first.Z - second.Z) < tolerance;
            }
        }

        return false;
    }

    /// <summary>
    /// Same strict per-axis test on Vector3D2 coordinates read through the getters.
    /// </summary>
    protected static bool AreCoincident(Vector3D2 first, Vector3D2 second, double tolerance) {
        if (System.Math.Abs(first.GetX() - second.GetX()) < tolerance) {
            if (System.Math.Abs(first.GetY() - second.GetY()) < tolerance) {
                return System.Math.Abs(first.GetZ() - second.GetZ()) < tolerance;
            }
        }

        return false;
    }

    /// <summary>
    /// Strictly less than, so equal values with a tolerance of zero return false.
    /// </summary>
    protected static bool AreNearlyEqual(double first, double second, double tolerance) {
        return System.Math.Abs(first - second) < tolerance;
    }

    /// <summary>
    /// Rejects a triangle when any vertex coordinate is NaN or infinite, when an edge is the shared
    /// eqis instance, when any side has a squared length below about 1e-12, or when the normalized
    /// cross product of the first two edges is non-finite or has zero magnitude.
    /// </summary>
    protected static bool IsValidTriangle(Vector3D2 first, Vector3D2 second, Vector3D2 third) {
        if (double.IsNaN(first.GetX()) || double.IsInfinity(first.GetX()) || double.IsNaN(first.GetY())
        || double.IsInfinity(first.GetY()) || double.IsNaN(first.GetZ()) || double.IsInfinity(first.GetZ()))
        {
            return false;
        }

        if (double.IsNaN(second.GetX()) || double.IsInfinity(second.GetX()) || double.IsNaN(second.GetY())
        || double.IsInfinity(second.GetY()) || double.IsNaN(second.GetZ()) || double.IsInfinity(second.GetZ()))
        {
            return false;
        }

        if (double.IsNaN(third.GetX()) || double.IsInfinity(third.GetX()) || double.IsNaN(third.GetY())
        || double.IsInfinity(third.GetY()) || double.IsNaN(third.GetZ()) || double.IsInfinity(third.GetZ()))
        {
            return false;
        }

        Vector3D2 firstEdge = second - first;
        Vector3D2 secondEdge = third - second;
        // This compares references only, so it catches the eqis instance itself, not other vectors
        // with equal values.
        if (object.ReferenceEquals(firstEdge, Vector3D2.eqis) || object.ReferenceEquals(secondEdge, Vector3D2.eqis)) {
            return false;
        }

        // All three sides are tested, including third minus first, which is not used for the
        // normal; the bound means a side shorter than about 1e-6 fails.
        if (firstEdge.MagnitudeSquared() < 9.999999960041972e-13 || (third - first).MagnitudeSquared() < 9.999999960041972e-13 || secondEdge.MagnitudeSquared() <
        9.999999960041972e-13) {
            return false;
        }

        // For (0,0,0), (1,0,0) and (2,0,0) every side passes the length test, so only the checks
        // on this normal can reject it.
        Vector3D2 normal = Vector3D2.NormalizedCross(firstEdge, secondEdge);
        if (double.IsNaN(normal.GetX()) || (double.IsInfinity(normal.GetX()) || double.IsNaN(normal.GetY())
        || double.IsInfinity(normal.GetY()) || double.IsNaN(normal.GetZ()) || double.IsInfinity(normal.GetZ()))) {
            return false;
        }

        return !(Vector3D2.Magnitude(normal) == 0d);
    }

    /// <summary>
    /// Copies X, Y and Z of each point, in order, into a new list; an empty input gives an empty
    /// list.
    /// </summary>
    protected static System.Collections.Generic.List<Vector3D2>
    ToPointList(System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepCartesianPoint>
    points) {
        System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
        foreach (ZenviNor.FileFormats.Stp.Items.StepCartesianPoint point in points) {
            result.Add(new Vector3D2(point.X, point.Y, point.Z));
        }

        return result;
    }

    /// <summary>
    /// Same conversion for each polygon, keeping polygon order and point order, with each array as
    /// long as its polygon.
    /// </summary>
    protected static System.Collections.Generic.List<Vector3D2[]>
    ToPointList(System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepCartesianPoint[]>
    polygons) {
        System.Collections.Generic.List<Vector3D2[]> result = new
        System.Collections.Generic.List<Vector3D2[]>();
        foreach (ZenviNor.FileFormats.Stp.Items.StepCartesianPoint[] polygon in polygons) {
            System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
            for (int index = 0; index < polygon.Length; index++) {
                ZenviNor.FileFormats.Stp.Items.StepCartesianPoint point = polygon[index];
                points.Add(new Vector3D2(point.X, point.Y, point.Z));
            }

            result.Add(points.ToArray());
        }

        return result;
    }
}
