/*
 * Turns a COLLADA polylist element into drawable polygons, and separately measures its bounding
 * box. Both methods walk the parsed index list the same way. They find the interleave stride and
 * the offset of one chosen input, read each polygon's vertex count, and resolve every index
 * through ColladaHelper.ReadInputVector. When the element has a controller matrix, each point is
 * passed through it. ReadNode adds one group per polygon to the container, each holding a closed
 * path with the point sequence. TryReadInputs gathers every point and reduces them to minimum and
 * maximum corners.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

        internal sealed class ColladaPolylistBuilder : ColladaReaderBase
        {
            /// <summary>
            /// Any missing collada data, element, polylist field or non-VisitableNode2 container
            /// makes this return without adding anything. A failure inside the polygon loop also
            /// returns, but groups already added for earlier polygons stay in the container.
            /// </summary>
            internal override void ReadNode(
              ElementHolder element,
              ContainerElement container,
              ColladaGeometryBuilder builder,
              Collada collada)
            {
                if (collada == null || collada.Items == null || element == null || !(container is VisitableNode2))
                    return;
                Polylist polylist = element.Element() as Polylist;
                if (polylist == null || polylist.Primitives == null || (polylist.Count <= 0UL || polylist.Input == null))
                    return;
                ArgbColor3 material = this.ResolveTargetById(builder, element, polylist.Material, collada);
                Matrix4 matrix = this.GetControllerOf(element);
                // The stride is the largest input offset plus one, so every input occupies one
                // slot per vertex. For example, offsets 0, 1 and 2 give a stride of 3, and offset
                // 0 alone keeps it at 1.
                ulong stride = 1;
                ulong vertexOffset = 0;
                string source = string.Empty;
                foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset inputLocalOffset in polylist.Input)
                {
                    stride = Math.Max(stride, inputLocalOffset.Offset + 1UL);
                    // Only the input whose semantic matches this resource string supplies the
                    // vertex offset and source. If several inputs match, the last one wins.
                    if (inputLocalOffset.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
                    {
                        vertexOffset = inputLocalOffset.Offset;
                        source = inputLocalOffset.Source;
                    }
                }
                int[] vertexCounts = ColladaSourceReader.cstv(polylist.VerticesCount);
                // There must be one vertex count per polygon, otherwise nothing is built.
                if ((long) vertexCounts.Length != (long) polylist.Count)
                    return;
                int[] indices = ColladaSourceReader.cstv(polylist.Primitives.Text);
                if (indices.Length == 0)
                    return;
                ulong position = 0;
                for (ulong polygonIndex = 0; polygonIndex < polylist.Count; ++polygonIndex)
                {
                    ShapeGroup group = new ShapeGroup();
                    if (material != null)
                        group.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(material, 0f));
                    int vertexCount = vertexCounts[(int) polygonIndex];
                    List<Vector3D2> vertices = new List<Vector3D2>();
                    for (ulong vertexIndex = 0; vertexIndex < (ulong) vertexCount; ++vertexIndex)
                    {
                        // The index is taken from vertexIndex * stride + vertexOffset + position.
                        // With stride 3, vertexOffset 0 and counts [3, 4], the first polygon reads
                        // slots 0, 3 and 6. The position then advances to 9, so the second polygon
                        // reads 9, 12, 15 and 18. Any slot past the end stops the whole read.
                        if (vertexIndex * stride + vertexOffset + position >= (ulong) indices.Length)
                            return;
                        Vector3D2 vertex = ColladaHelper.ReadInputVector(indices[(int) (vertexIndex * stride + vertexOffset + position)], source, collada);
                        if (vertex == null)
                            return;
                        if (matrix != null)
                        {
                            Point3D point3D = new Point3D(vertex);
                            point3D.gjmq(matrix);
                            vertex = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
                        }
                        vertices.Add(vertex);
                    }
                    // With a material the points go in as an array together with the colour;
                    // without one they go in as the list alone.
                    PointSequence3 entity = material != null ? new PointSequence3(vertices.ToArray(), material) : new PointSequence3(vertices);
                    PathGeometry3 path = new PathGeometry3();
                    path.SetClosed(true);
                    PathGeometry3 closedPath = path;
                    group.AddChild(closedPath);
                    closedPath.AddChild(entity);
                    container.AddChild(group);
                    // The position moves past every interleaved slot this polygon used, which is
                    // its vertex count times the stride.
                    position += (ulong) vertexCount * stride;
                }
            }

            /// <summary>
            /// Walks the indices exactly like ReadNode but builds nothing. It returns false on any
            /// guard failure, on an out-of-range slot or unresolved vertex, or when no bounds come
            /// back. Only on true are min and max set to non-null values.
            /// </summary>
            internal override bool TryReadInputs(
              ElementHolder element,
              Collada collada,
              out Vector3D2 min,
              out Vector3D2 max)
            {
                min = null;
                max = null;
                if (collada == null || collada.Items == null || element == null)
                    return false;
                Polylist polylist = element.Element() as Polylist;
                if (polylist == null || polylist.Primitives == null || (polylist.Count <= 0UL || polylist.Input == null))
                    return false;
                Matrix4 matrix = this.GetControllerOf(element);
                ulong stride = 1;
                ulong vertexOffset = 0;
                string source = string.Empty;
                foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset inputLocalOffset in polylist.Input)
                {
                    stride = Math.Max(stride, inputLocalOffset.Offset + 1UL);
                    if (inputLocalOffset.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
                    {
                        vertexOffset = inputLocalOffset.Offset;
                        source = inputLocalOffset.Source;
                    }
                }
                int[] vertexCounts = ColladaSourceReader.cstv(polylist.VerticesCount);
                if ((long) vertexCounts.Length != (long) polylist.Count)
                    return false;
                int[] indices = ColladaSourceReader.cstv(polylist.Primitives.Text);
                if (indices.Length == 0)
                    return false;
                ulong position = 0;
                List<Point3D> point3DList = new List<Point3D>();
                for (ulong polygonIndex = 0; polygonIndex < polylist.Count; ++polygonIndex)
                {
                    int vertexCount = vertexCounts[(int) polygonIndex];
                    for (ulong vertexIndex = 0; vertexIndex < (ulong) vertexCount; ++vertexIndex)
                    {
                        if (vertexIndex * stride + vertexOffset + position >= (ulong) indices.Length)
                            return false;
                        Vector3D2 vertex = ColladaHelper.ReadInputVector(indices[(int) (vertexIndex * stride + vertexOffset + position)], source, collada);
                        if (vertex == null)
                            return false;
                        Point3D point3D = new Point3D(vertex);
                        if (matrix != null)
                            point3D.gjmq(matrix);
                        point3DList.Add(point3D);
                    }
                    position += (ulong) vertexCount * stride;
                }
                // The bounds are computed from the points after transformation, so they describe
                // the polygons as ReadNode would place them.
                ColladaHelper.ComputeBounds(point3DList.ToArray(), out Point3D minimum, out Point3D maximum);
                if (minimum == (Point3D) null || maximum == (Point3D) null)
                    return false;
                min = new Vector3D2(minimum.X, minimum.Y, minimum.Z);
                max = new Vector3D2(maximum.X, maximum.Y, maximum.Z);
                return true;
            }
        }
