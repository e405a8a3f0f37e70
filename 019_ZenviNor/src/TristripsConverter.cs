/// <summary>
/// Reads a COLLADA triangle-strips element in two ways. ReadNode turns each strip into a shape
/// group of closed three-point paths added to a container. TryReadInputs collects the same vertices
/// to compute a bounding box. Both validate the element, derive the per-vertex index stride from
/// the largest input offset, and take the offset and source of the input whose semantic matches a
/// resource string. Each triangle ending at strip vertex v uses vertices v-2, v-1 and v,
/// transformed by the controller matrix when one exists.
/// </summary>
internal sealed class TristripsConverter : ColladaReaderBase
{
	internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
	{
		// Only a VisitableNode2 container is filled; any other container makes the method do
		// nothing.
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Tristrips tristrips = ((object)holder.Element()) as ZenviNor.FileFormats.Collada.FileParser.Elements.Tristrips;
		// The declared strip count must equal the number of primitive index lists, since strips
		// index Primitives by position.
		if (tristrips == null || tristrips.Primitives == null || tristrips.Count == 0uL || tristrips.Input == null || (long)tristrips.Count != tristrips.Primitives.Length)
		{
			return;
		}
		ArgbColor3 color = ResolveTargetById(builder, holder, tristrips.Material, collada);
		Matrix4 transform = GetControllerOf(holder);
		ulong stride = 1uL;
		ulong vertexOffset = 0uL;
		string source = string.Empty;
		foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in tristrips.Input)
		{
			// Indices are interleaved one per input per vertex, so the stride is the largest
			// offset plus one; inputs at offsets 0 and 1 give stride 2.
			stride = System.Math.Max(stride, input.Offset + 1uL);
			if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), System.StringComparison.InvariantCulture))
			{
				vertexOffset = input.Offset;
				source = input.Source;
			}
		}
		for (ulong strip = 0uL; strip < tristrips.Count; strip++)
		{
			ShapeGroup group = new ShapeGroup();
			if (color != null)
			{
				PenSettings pen = new PenSettings(color, 0f);
				group.__n19e5a9addd6a0a6ef4851aa5(pen);
			}
			// A strip with fewer than three indices stops the whole read, and groups of earlier
			// strips stay in the container.
			int[] indices = ColladaSourceReader.cstv(tristrips.Primitives[strip].Text);
			if (indices.Length < 3)
			{
				return;
			}
			// The vertex count is the index count divided by the stride: 10 indices at stride 2
			// give 5 vertices and triangles ending at vertices 2, 3 and 4.
			for (ulong vertex = 2uL; vertex < (ulong)indices.LongLength / stride; vertex++)
			{
				System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
				for (int back = 2; back >= 0; back--)
				{
					// The wanted index sits at (vertex - back) * stride + vertexOffset; with
					// stride 2 and offset 0, vertex 3 reads positions 2, 4 and 6.
					Vector3D2 point = ColladaHelper.ReadInputVector(indices[((long)vertex - back) * (long)stride + (long)vertexOffset], source, collada);
					if (point == null)
					{
						// A vertex that cannot be read ends all remaining triangles and strips.
						return;
					}
					if (transform != null)
					{
						ZenviNor.Primitives.Point3D transformed = new ZenviNor.Primitives.Point3D(point);
						transformed.gjmq(transform);
						point = new Vector3D2(transformed.X, transformed.Y, transformed.Z);
					}
					points.Add(point);
				}
				// With a material color, each point sequence carries that color as well.
				PointSequence3 sequence = (color == null) ? new PointSequence3(points) : new PointSequence3(points.ToArray(), color);
				PathGeometry3 path = new PathGeometry3();
				path.SetClosed(true);
				group.AddChild(path);
				path.AddChild(sequence);
				// The group is added with the strip's first triangle, once per strip.
				if (vertex == 2uL)
				{
					container.AddChild(group);
				}
			}
		}
	}

	internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
	{
		// Both outputs stay null unless bounds are found and true is returned.
		min = null;
		max = null;
		if (collada == null || collada.Items == null || holder == null)
		{
			return false;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Tristrips tristrips = ((object)holder.Element()) as ZenviNor.FileFormats.Collada.FileParser.Elements.Tristrips;
		if (tristrips == null || tristrips.Primitives == null || tristrips.Count == 0uL || tristrips.Input == null || (long)tristrips.Count != tristrips.Primitives.Length)
		{
			return false;
		}
		Matrix4 transform = GetControllerOf(holder);
		ulong stride = 1uL;
		ulong vertexOffset = 0uL;
		string source = string.Empty;
		foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in tristrips.Input)
		{
			stride = System.Math.Max(stride, input.Offset + 1uL);
			if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), System.StringComparison.InvariantCulture))
			{
				vertexOffset = input.Offset;
				source = input.Source;
			}
		}
		System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
		for (ulong strip = 0uL; strip < tristrips.Count; strip++)
		{
			int[] indices = ColladaSourceReader.cstv(tristrips.Primitives[strip].Text);
			if (indices.Length < 3)
			{
				return false;
			}
			for (ulong vertex = 2uL; vertex < (ulong)indices.LongLength / stride; vertex++)
			{
				for (int back = 2; back >= 0; back--)
				{
					Vector3D2 point = ColladaHelper.ReadInputVector(indices[((long)vertex - back) * (long)stride + (long)vertexOffset], source, collada);
					if (point == null)
					{
						return false;
					}
					// Points are kept as Point3D for ComputeBounds and transformed in place only
					// when a controller matrix exists.
					ZenviNor.Primitives.Point3D transformed = new ZenviNor.Primitives.Point3D(point);
					if (transform != null)
					{
						transformed.gjmq(transform);
					}
					points.Add(transformed);
				}
			}
		}
		ZenviNor.Primitives.Point3D lower;
		ZenviNor.Primitives.Point3D upper;
		// Vertices shared by consecutive triangles are added more than once, which leaves the
		// bounds unchanged.
		ColladaHelper.ComputeBounds(points.ToArray(), out lower, out upper);
		// A null corner from ComputeBounds is reported as failure.
		if (lower == null || upper == null)
		{
			return false;
		}
		min = new Vector3D2(lower.X, lower.Y, lower.Z);
		max = new Vector3D2(upper.X, upper.Y, upper.Z);
		return true;
	}
}
