/*
 * Samples a Collada circle as points on an arc of its radius in the XY plane, then either adds
 * them to a path container or reports their bounding box. ReadNode and TryReadInputs take the same
 * steps. They read the holder's string lists, orientation and controller matrix, and parse start,
 * finish and range values. They clamp the sweep to one turn, sample about one point per degree
 * from one range bound, and transform the points by the matrix. ReadNode adds a PointSequence3 and
 * closes the path, while TryReadInputs passes the points to ColladaHelper.ComputeBounds. Missing
 * or malformed input ends either call without output.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser;
using Circle = ZenviNor.FileFormats.Collada.FileParser.Elements.Circle;
using Point3D = ZenviNor.Primitives.Point3D;

/// <summary>
/// represents circle section based on radius and parameter range
/// </summary>
internal sealed class CircleArcBuilder : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        // Only a PathGeometry3 container is accepted, because the container is cast to
        // PathGeometry3 at the end to close it. A null model, item list or holder also adds
        // nothing.
        if (collada == null || collada.Items == null
            || holder == null
            || !(container is PathGeometry3))
        {
            return;
        }
        IStringListProperties properties = holder as IStringListProperties;

        IOrientationSource orientationSource = holder as IOrientationSource;

        Circle circle = holder.Element() as Circle;
        double angle = 0;

        // The holder's controller matrix is the base. If the holder also carries its own
        // transform, BuildNodeMatrix combines the two. A null result leaves the points in local
        // circle coordinates.
        Matrix4 matrix = GetControllerOf(holder);

        IColladaTransform transform = holder as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }
        // A zero, negative or NaN radius produces no points. So does any missing string list.
        if (properties != null && properties.GetAliases() != null
            && properties.GetFamilyNames() != null && properties.GetFallbackNames() != null
            && circle != null && !double.IsNaN(circle.Radius) && circle.Radius > 0)
        {
            // Start and finish each need three entries and the range needs two. Shorter lists end
            // the call silently.
            if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3
                || properties.GetFallbackNames().Length < 2)
            {
                return;
            }
            // Each list is joined with spaces and parsed by cstu. The arc angles themselves come
            // only from the two range entries.
            double[] startValues = ColladaSourceReader.cstu(String.Format("{0} {1} {2}", properties.GetFamilyNames()[0], properties.GetFamilyNames()[1], properties.GetFamilyNames()[2]));//START
            double[] finishValues = ColladaSourceReader.cstu(String.Format("{0} {1} {2}", properties.GetAliases()[0], properties.GetAliases()[1], properties.GetAliases()[2]));//FINISH
            double[] rangeValues = ColladaSourceReader.cstu(String.Format("{0} {1}", properties.GetFallbackNames()[0], properties.GetFallbackNames()[1]));
            double[] range = rangeValues;
            double[] finish = finishValues;
            if (startValues.Length < 3 || finish.Length < 3 || range.Length < 2)
            {
                return;
            }
            // The absolute difference makes the bound order irrelevant: range 3 and 1 gives a
            // sweep of 2, the same as 1 and 3.
            double sweep = System.Math.Abs(range[0] - range[1]);
            if (double.IsNaN(sweep) || double.IsInfinity(sweep))
            {
                return;
            }
            // Anything past one full turn is clamped. For example, a sweep of 10 becomes 2π, which
            // samples 361 points around the whole circle.
            if (sweep > 2 * System.Math.PI)
            {
                sweep = 2 * System.Math.PI;
            }
            // Orientation stays FORWARD when the holder supplies none.
            OrientationTypes orientation = OrientationTypes.FORWARD;
            if (orientationSource != null)
            {
                orientation = orientationSource.GetOrientation();
            }
            // This gives about one segment per degree, plus one so that a zero sweep still yields
            // a single point. For example, a sweep of pi/2 gives 90 + 1 = 91 points spaced by
            // pi/180, so the last point lands on the range end.
            int segmentCount = (int)(sweep * 180 / System.Math.PI) + 1;
            // The sweep is spread over segmentCount - 1 gaps, so the first point sits on one bound
            // and the last on the other. With a single point the step is 0.
            double step = segmentCount > 1 ? (sweep / (segmentCount - 1)) : 0;
            // FORWARD walks upward from the smaller bound. Any other orientation starts at the
            // larger bound with a negative step, so range 0 to π/2 then runs from π/2 down to 0.
            if (orientation == OrientationTypes.FORWARD)
            {
                angle = System.Math.Min(range[0], range[1]);
            }
            else
            {
                angle = System.Math.Max(range[0], range[1]);
                step *= -1;
            }
            Vector3D2[] points = new Vector3D2[segmentCount];
            for (int index = 0; index < segmentCount; index++)
            {
                // Every point lies on a circle centred at the origin with z = 0, before any
                // transform.
                double x = circle.Radius * System.Math.Cos(angle);
                double y = circle.Radius * System.Math.Sin(angle);
                points[index] = new Vector3D2(x, y, 0);
                angle += step;
            }
            if (matrix != null)
            {
                for (int index = 0; index < points.Length; index++)
                {
                    // Each point is wrapped in a Point3D so gjmq can apply the matrix, and the
                    // result is copied back into a Vector3D2.
                    Point3D point = new Point3D(points[index]);
                    point.gjmq(matrix);
                    points[index] = new Vector3D2(point.X, point.Y, point.Z);
                }
            }
            // The path is marked closed even when the sweep is shorter than a full turn.
            container.AddChild(new PointSequence3(points));
            (container as PathGeometry3).SetClosed(true);
        }
    }

    /// <summary>
    /// Repeats ReadNode's sampling using Point3D values and returns their bounds. It does not
    /// require a PathGeometry3 container. Both outputs are null whenever it returns false.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        if (collada == null || collada.Items == null
            || holder == null)
        {
            min = null;
            max = null;
            return false;
        }
        IStringListProperties properties = holder as IStringListProperties;

        IOrientationSource orientationSource = holder as IOrientationSource;

        Circle circle = holder.Element() as Circle;
        double angle = 0;

        Matrix4 matrix = GetControllerOf(holder);

        IColladaTransform transform = holder as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }
        if (properties != null && properties.GetAliases() != null
            && properties.GetFamilyNames() != null && properties.GetFallbackNames() != null
            && circle != null && !double.IsNaN(circle.Radius) && circle.Radius > 0)
        {
            if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3
                || properties.GetFallbackNames().Length < 2)
            {
                min = null; max = null;
                return false;
            }
            double[] startValues = ColladaSourceReader.cstu(String.Format("{0} {1} {2}", properties.GetFamilyNames()[0], properties.GetFamilyNames()[1], properties.GetFamilyNames()[2]));//START
            double[] finishValues = ColladaSourceReader.cstu(String.Format("{0} {1} {2}", properties.GetAliases()[0], properties.GetAliases()[1], properties.GetAliases()[2]));//FINISH
            double[] rangeValues = ColladaSourceReader.cstu(String.Format("{0} {1}", properties.GetFallbackNames()[0], properties.GetFallbackNames()[1]));
            double[] range = rangeValues;
            double[] finish = finishValues;
            if (startValues.Length < 3 || finish.Length < 3 || range.Length < 2)
            {
                min = null; max = null;
                return false;
            }
            double sweep = System.Math.Abs(range[0] - range[1]);
            if (double.IsNaN(sweep) || double.IsInfinity(sweep))
            {
                min = null; max = null;
                return false;
            }
            if (sweep > 2 * System.Math.PI)
            {
                sweep = 2 * System.Math.PI;
            }
            OrientationTypes orientation = OrientationTypes.FORWARD;
            if (orientationSource != null)
            {
                orientation = orientationSource.GetOrientation();
            }
            int segmentCount = (int)(sweep * 180 / System.Math.PI) + 1;
            double step = segmentCount > 1 ? (sweep / (segmentCount - 1)) : 0;
            if (orientation == OrientationTypes.FORWARD)
            {
                angle = System.Math.Min(range[0], range[1]);
            }
            else
            {
                angle = System.Math.Max(range[0], range[1]);
                step *= -1;
            }
            Point3D[] points = new Point3D[segmentCount];
            for (int index = 0; index < segmentCount; index++)
            {
                double x = circle.Radius * System.Math.Cos(angle);
                double y = circle.Radius * System.Math.Sin(angle);
                points[index] = new Point3D(x, y, 0);
                angle += step;
            }
            if (matrix != null)
            {
                for (int index = 0; index < points.Length; index++)
                {
                    // Here gjmq changes the stored Point3D objects in place, without rebuilding
                    // them.
                    points[index].gjmq(matrix);
                }
            }
            Point3D lowest, highest;
            // If ComputeBounds leaves either corner null, the call fails rather than returning a
            // partial box.
            ColladaHelper.ComputeBounds(points, out lowest, out highest);
            if (lowest == null || highest == null)
            {
                min = null; max = null;
                return false;
            }
            min = new Vector3D2(lowest.X, lowest.Y, lowest.Z);
            max = new Vector3D2(highest.X, highest.Y, highest.Z);
            return true;

        }
        min = null; max = null;
        return false;
    }
}
