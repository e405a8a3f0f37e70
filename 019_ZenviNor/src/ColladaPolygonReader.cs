/// <summary>
/// Turns a COLLADA polygons element into closed 3D paths, and also computes the element's bounds.
/// Both methods validate the element in the same way, derive the index stride and the offset and
/// source of the matching input, and then walk each polygon's index text plus any hole texts. They
/// resolve one vertex per stride step and apply the controller transform when one exists. ReadNode
/// builds a shape group per polygon with a closed path per text, while TryReadInputs pools every
/// point and passes them to ColladaHelper.ComputeBounds.
/// </summary>
internal sealed class ColladaPolygonReader : ColladaReaderBase {
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        // Only a VisitableNode2 container is accepted. Any other container means nothing is added.
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2)) {
            return;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Polygons polygons = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Polygons;
        // Count must be positive and equal Items.Length, so each polygon index has an item. An
        // element failing any check is skipped silently.
        if (polygons == null || polygons.Items == null || polygons.Count == 0ul || polygons.Input == null || (long)polygons.Count != polygons.Items.Length) {
            return;
        }
        // color may be null. In that case no pen is set and each point sequence is built without a
        // color.
        ArgbColor3 color = ResolveTargetById(builder, holder, polygons.Material, collada);
        Matrix4 transform = GetControllerOf(holder);
        // stride is the number of indices per vertex, one more than the largest input offset.
        // Inputs at offsets 0, 1 and 2 give 3, and with no inputs it stays 1.
        ulong stride = 1ul;
        ulong vertexOffset = 0ul;
        string vertexSource = string.Empty;
        foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in polygons.Input) {
            stride = System.Math.Max(stride, input.Offset + 1ul);
            // The input whose semantic matches the resource string supplies the offset and source
            // used to look up points. If none matches, offset 0 and an empty source are used.
            if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), System.StringComparison.InvariantCulture)) {
                vertexOffset = input.Offset;
                vertexSource = input.Source;
            }
        }
        for (ulong polygonIndex = 0ul; polygonIndex < polygons.Count; polygonIndex++) {
            ShapeGroup group = new ShapeGroup();
            if (color != null) {
                group.SetPen(new PenSettings(color, 0f));
            }
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            // An item is either a plain index list or one with holes. Each hole text becomes its
            // own closed path next to the outer one. Any other item type ends the whole read, and
            // groups already added stay in the container.
            if (polygons.Items[polygonIndex] is ZenviNor.FileFormats.Collada.FileParser.Elements.Primitives) {
                texts.Add(((ZenviNor.FileFormats.Collada.FileParser.Elements.Primitives)polygons.Items[polygonIndex]).Text);
            } else if (polygons.Items[polygonIndex] is ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles) {
                ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles withHoles = (ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles)polygons.Items[polygonIndex];
                texts.Add(withHoles.Primitives.Text);
                foreach (string hole in withHoles.Holes) {
                    texts.Add(hole);
                }
            } else {
                return;
            }
            foreach (string text in texts) {
                int[] indices = ColladaSourceReader.ParseIndices(text);
                // An empty index list also stops the read, even when earlier polygons were added.
                if (indices.Length == 0) {
                    return;
                }
                System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
                // Integer division drops a trailing partial vertex. For example, 10 indices with
                // stride 3 give 3 vertices, read at positions offset, 3+offset and 6+offset.
                for (ulong i = 0ul; i < (ulong)indices.Length / stride; i++) {
                    Vector3D2 point = ColladaHelper.ReadInputVector(indices[i * stride + vertexOffset], vertexSource, collada);
                    // An index that resolves to no vector aborts the read, and the points gathered
                    // for this text are discarded.
                    if (point == null) {
                        return;
                    }
                    // The controller matrix is applied by wrapping the vector in a Point3D,
                    // transforming it, and copying the coordinates back.
                    if (transform != null) {
                        ZenviNor.Primitives.Point3D transformed = new ZenviNor.Primitives.Point3D(point);
                        transformed.Transform(transform);
                        point = new Vector3D2(transformed.X, transformed.Y, transformed.Z);
                    }
                    points.Add(point);
                }
                PointSequence3 sequence;
                if (color == null) {
                    sequence = new PointSequence3(points);
                } else {
                    sequence = new PointSequence3(points.ToArray(), color);
                }
                PathGeometry3 geometry = new PathGeometry3();
                // The path is marked closed, so the last point joins back to the first.
                geometry.SetClosed(true);
                group.AddChild(geometry);
                geometry.AddChild(sequence);
                container.AddChild(group);
            }
        }
    }

    /// <summary>
    /// Returns the bounds of every transformed point in the element. On any validation, item-type,
    /// empty-list or lookup failure it returns false with both outputs null, whereas ReadNode
    /// simply stops.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 minimum, out Vector3D2 maximum) {
        minimum = null;
        maximum = null;
        if (collada == null || collada.Items == null || holder == null) {
            return false;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Polygons polygons = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Polygons;
        // These are the same checks as in ReadNode, without the container test, since nothing is
        // added here.
        if (polygons == null || polygons.Items == null || polygons.Count == 0ul || polygons.Input == null || (long)polygons.Count != polygons.Items.Length) {
            return false;
        }
        Matrix4 transform = GetControllerOf(holder);
        ulong stride = 1ul;
        ulong vertexOffset = 0ul;
        string vertexSource = string.Empty;
        foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in polygons.Input) {
            stride = System.Math.Max(stride, input.Offset + 1ul);
            if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), System.StringComparison.InvariantCulture)) {
                vertexOffset = input.Offset;
                vertexSource = input.Source;
            }
        }
        // Points pool across all polygons and holes, so the bounds cover the whole element rather
        // than one polygon.
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        for (ulong polygonIndex = 0ul; polygonIndex < polygons.Count; polygonIndex++) {
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            if (polygons.Items[polygonIndex] is ZenviNor.FileFormats.Collada.FileParser.Elements.Primitives) {
                texts.Add(((ZenviNor.FileFormats.Collada.FileParser.Elements.Primitives)polygons.Items[polygonIndex]).Text);
            } else if (polygons.Items[polygonIndex] is ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles) {
                ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles withHoles = (ZenviNor.FileFormats.Collada.FileParser.Elements.PrimitivesWithHoles)polygons.Items[polygonIndex];
                texts.Add(withHoles.Primitives.Text);
                foreach (string hole in withHoles.Holes) {
                    texts.Add(hole);
                }
            } else {
                return false;
            }
            foreach (string text in texts) {
                int[] indices = ColladaSourceReader.ParseIndices(text);
                if (indices.Length == 0) {
                    return false;
                }
                for (ulong i = 0ul; i < (ulong)indices.Length / stride; i++) {
                    Vector3D2 vector = ColladaHelper.ReadInputVector(indices[i * stride + vertexOffset], vertexSource, collada);
                    if (vector == null) {
                        return false;
                    }
                    ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(vector);
                    if (transform != null) {
                        point.Transform(transform);
                    }
                    points.Add(point);
                }
            }
        }
        ZenviNor.Primitives.Point3D lower;
        ZenviNor.Primitives.Point3D upper;
        ColladaHelper.ComputeBounds(points.ToArray(), out lower, out upper);
        // A null corner from ComputeBounds counts as failure, and the outputs stay null.
        if (lower == null || upper == null) {
            return false;
        }
        minimum = new Vector3D2(lower.X, lower.Y, lower.Z);
        maximum = new Vector3D2(upper.X, upper.Y, upper.Z);
        return true;
    }
}
