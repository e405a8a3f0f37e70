/*
 * Reads COLLADA line-strip primitives. ReadNode adds one shape group per strip to a container,
 * each holding a path with a polyline, coloured by the resolved material and moved by the
 * controller matrix. TryReadInputs runs the same validation and input scan, pools every vertex of
 * every strip, and reports the transformed bounding box. Both methods stop at the first empty
 * strip or unreadable vertex.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class LinestripsConverter : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
    {
        // Only VisitableNode2 containers are filled, and any other container makes the call a
        // no-op.
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }

        Linestrips linestrips = holder.Element() as Linestrips;
        if (linestrips == null)
        {
            return;
        }

        // The declared strip count must match the number of primitive entries, so that
        // Primitives[strip] is valid for every strip.
        if (linestrips.Primitives == null || linestrips.Count == 0ul || linestrips.Input == null
            || (long)linestrips.Count != linestrips.Primitives.Length)
        {
            return;
        }

        ArgbColor3 color = ResolveTargetById(builder, holder, linestrips.Material, collada);
        Matrix4 transform = GetControllerOf(holder);

        // Indices in each strip are interleaved, one per input per vertex, so the stride is the
        // largest input offset plus one. For example, offsets 0 and 1 give stride 2. The input
        // whose semantic matches the resource string supplies the vertex offset and source. If
        // none matches, the offset stays 0 and the source stays empty.
        ulong stride = 1ul;
        ulong vertexOffset = 0ul;
        string source = string.Empty;
        foreach (InputLocalOffset input in linestrips.Input)
        {
            stride = Math.Max(stride, input.Offset + 1ul);
            if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
            {
                vertexOffset = input.Offset;
                source = input.Source;
            }
        }

        for (ulong strip = 0ul; strip < linestrips.Count; strip++)
        {
            ShapeGroup group = new ShapeGroup();
            if (color != null)
            {
                group.SetPen(new PenSettings(color, 0f));
            }

            // Returning here leaves groups from earlier strips already added to the container.
            int[] indices = ColladaSourceReader.ParseInts(linestrips.Primitives[strip].Text);
            if (indices.Length == 0)
            {
                return;
            }

            List<Vector3D2> points = new List<Vector3D2>();
            // Integer division drops any incomplete trailing tuple. For example, 7 indices with
            // stride 2 give 3 vertices, read at indices[0+offset], [2+offset] and [4+offset].
            ulong vertexCount = (ulong)indices.Length / stride;
            for (ulong p = 0ul; p < vertexCount; p++)
            {
                Vector3D2 point = ColladaHelper.ReadInputVector(indices[p * stride + vertexOffset], source, collada);
                // The group for the current strip has not been added yet, so an unreadable vertex
                // drops this strip and all later ones.
                if (point == null)
                {
                    return;
                }

                // Here each vertex is transformed as it is read. TryReadInputs instead transforms
                // all collected points at once.
                if (transform != null)
                {
                    Point3D transformed = new Point3D(point);
                    transformed.Transform(transform);
                    point = new Vector3D2(transformed.X, transformed.Y, transformed.Z);
                }

                points.Add(point);
            }

            PointSequence3 polyline;
            // Without a colour the polyline is built from the list, and with a colour it is built
            // from an array plus that colour.
            if (color == null)
            {
                polyline = new PointSequence3(points);
            }
            else
            {
                polyline = new PointSequence3(points.ToArray(), color);
            }

            // Nesting is container → group → path → polyline. The group is attached only after all
            // of this strip's points have been read.
            PathGeometry3 path = new PathGeometry3();
            group.AddChild(path);
            path.AddChild(polyline);
            container.AddChild(group);
        }
    }

    internal override bool TryReadInputs(ElementHolder holder, Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        // Both outputs start as null, so every false return leaves them null.
        min = null;
        max = null;

        if (collada == null || collada.Items == null || holder == null)
        {
            return false;
        }

        Linestrips linestrips = holder.Element() as Linestrips;
        if (linestrips == null)
        {
            return false;
        }

        if (linestrips.Primitives == null || linestrips.Count == 0ul || linestrips.Input == null
            || (long)linestrips.Count != linestrips.Primitives.Length)
        {
            return false;
        }

        Matrix4 transform = GetControllerOf(holder);

        ulong stride = 1ul;
        ulong vertexOffset = 0ul;
        string source = string.Empty;
        foreach (InputLocalOffset input in linestrips.Input)
        {
            stride = Math.Max(stride, input.Offset + 1ul);
            if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
            {
                vertexOffset = input.Offset;
                source = input.Source;
            }
        }

        // Points from all strips go into one list, so the bounds cover the whole line-strips
        // element.
        List<Point3D> points = new List<Point3D>();
        for (ulong strip = 0ul; strip < linestrips.Count; strip++)
        {
            int[] indices = ColladaSourceReader.ParseInts(linestrips.Primitives[strip].Text);
            if (indices.Length == 0)
            {
                return false;
            }

            ulong vertexCount = (ulong)indices.Length / stride;
            for (ulong p = 0ul; p < vertexCount; p++)
            {
                Vector3D2 point = ColladaHelper.ReadInputVector(indices[p * stride + vertexOffset], source, collada);
                if (point == null)
                {
                    return false;
                }

                points.Add(new Point3D(point));
            }
        }

        // Transform is applied in place to each Point3D before the bounds are computed, so the box
        // is in transformed space.
        if (transform != null)
        {
            foreach (Point3D point in points)
            {
                point.Transform(transform);
            }
        }

        Point3D lower;
        Point3D upper;
        ColladaHelper.ComputeBounds(points.ToArray(), out lower, out upper);
        // A null corner from ComputeBounds is reported as failure rather than as an empty box.
        if (lower == null || upper == null)
        {
            return false;
        }

        min = new Vector3D2(lower.X, lower.Y, lower.Z);
        max = new Vector3D2(upper.X, upper.Y, upper.Z);
        return true;
    }
}
