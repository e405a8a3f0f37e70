/*
 * Turns a COLLADA trifans element into triangles for drawing and also computes their bounding box.
 * Both methods reject the same malformed elements and derive the index stride and the vertex
 * offset from the inputs in the same way. They then walk each fan from its first vertex,
 * transforming every point by the matrix from GetControllerOf when there is one. ReadNode puts one
 * ShapeGroup per fan into the container, with one closed path per triangle. TryReadInputs collects
 * the same points only to compute the minimum and maximum corners.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

internal sealed class MaterialBuilder2 : ColladaReaderBase
{
	internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
	{
		// The container must be a VisitableNode2 or nothing is read.
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}
		Trifans trifans = holder.Element() as Trifans;
		// The declared count must be positive and equal to the number of primitive entries,
		// because the loop below indexes Primitives by that count.
		if (trifans == null || !(trifans.Primitives != null && trifans.Count > 0ul && trifans.Input != null && (long)trifans.Count == trifans.Primitives.Length))
		{
			return;
		}
		// The material can be null, and then groups get no pen and point sequences get no
		// material.
		ArgbColor3 currentMaterial = ResolveTargetById(builder, holder, trifans.Material, collada);
		Matrix4 objectToWorldMatrix = GetControllerOf(holder);
		ulong stride = 1ul;
		ulong vertexOffset = 0ul;
		string vertexSource = string.Empty;
		InputLocalOffset[] inputs = trifans.Input;
		foreach (InputLocalOffset input in inputs)
		{
			// Each vertex takes one index per input, so the stride is the largest offset plus one.
			// For example, offsets 0 and 1 give a stride of 2.
			stride = Math.Max(stride, input.Offset + 1ul);
			// Only the input whose semantic matches this resource string supplies the position
			// offset and source. If none matches, the offset stays 0 and the source stays empty.
			if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
			{
				vertexOffset = input.Offset;
				vertexSource = input.Source;
			}
		}
		for (ulong primitiveIndex = 0ul; primitiveIndex < trifans.Count; primitiveIndex++)
		{
			ShapeGroup shapeGroup = new ShapeGroup();
			if (currentMaterial != null)
			{
				shapeGroup.SetPen(new PenSettings(currentMaterial, 0f));
			}
			int[] indices = ColladaSourceReader.ParseIntArray(trifans.Primitives[primitiveIndex].Text);
			// A fan with fewer than three indices ends the whole read, and groups added for
			// earlier fans stay in the container.
			if (indices.Length < 3)
			{
				return;
			}
			Vector3D2 firstPoint = ColladaHelper.ReadInputVector(indices[vertexOffset], vertexSource, collada);
			if (objectToWorldMatrix != null)
			{
				Point3D point3D = new Point3D(firstPoint);
				point3D.Transform(objectToWorldMatrix);
				firstPoint = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
			}
			// The vertex count is indices.Length / stride. With 10 indices and a stride of 2 there
			// are 5 vertices, so corner takes 2, 3 and 4 and gives triangles (0,1,2), (0,2,3) and
			// (0,3,4).
			for (ulong corner = 2ul; corner < (ulong)(long)indices.Length / stride; corner++)
			{
				List<Vector3D2> list = new List<Vector3D2>();
				list.Add(firstPoint);
				for (int back = 1; back >= 0; back--)
				{
					// back = 1 reads the previous vertex and back = 0 reads the current one. For
					// corner 3 with stride 2 and offset 0, that is indices[4] and then indices[6].
					Vector3D2 point = ColladaHelper.ReadInputVector(indices[(ulong)(((long)corner - back) * (long)stride + (long)vertexOffset)], vertexSource, collada);
					// A position that cannot be read stops the whole read instead of skipping one
					// triangle.
					if (point == null)
					{
						return;
					}
					if (objectToWorldMatrix != null)
					{
						Point3D point3D2 = new Point3D(point);
						point3D2.Transform(objectToWorldMatrix);
						point = new Vector3D2(point3D2.X, point3D2.Y, point3D2.Z);
					}
					list.Add(point);
				}
				PointSequence3 item;
				if (currentMaterial == null)
				{
					item = new PointSequence3(list);
				}
				else
				{
					item = new PointSequence3(list.ToArray(), currentMaterial);
				}
				PathGeometry3 path = new PathGeometry3();
				path.SetClosed(true);
				shapeGroup.AddChild(path);
				path.AddChild(item);
				// The group is added once, with its first triangle. A fan with fewer than three
				// vertices after dividing by the stride is never added.
				if (corner == 2ul)
				{
					container.AddChild(shapeGroup);
				}
			}
		}
	}

	internal override bool TryReadInputs(ElementHolder holder, Collada collada, out Vector3D2 min, out Vector3D2 max)
	{
		min = null;
		max = null;
		if (collada == null || collada.Items == null || holder == null)
		{
			return false;
		}
		Trifans trifans = holder.Element() as Trifans;
		if (trifans == null || !(trifans.Primitives != null && trifans.Count > 0ul && trifans.Input != null && (long)trifans.Count == trifans.Primitives.Length))
		{
			return false;
		}
		Matrix4 objectToWorldMatrix = GetControllerOf(holder);
		ulong stride = 1ul;
		ulong vertexOffset = 0ul;
		string vertexSource = string.Empty;
		InputLocalOffset[] inputs = trifans.Input;
		foreach (InputLocalOffset input in inputs)
		{
			stride = Math.Max(stride, input.Offset + 1ul);
			if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
			{
				vertexOffset = input.Offset;
				vertexSource = input.Source;
			}
		}
		// The first point is added again for every triangle. That makes no difference to the
		// bounds but keeps the walk the same as ReadNode's.
		List<Point3D> list = new List<Point3D>();
		for (ulong primitiveIndex = 0ul; primitiveIndex < trifans.Count; primitiveIndex++)
		{
			int[] indices = ColladaSourceReader.ParseIntArray(trifans.Primitives[primitiveIndex].Text);
			if (indices.Length < 3)
			{
				return false;
			}
			Point3D firstPoint = new Point3D(ColladaHelper.ReadInputVector(indices[vertexOffset], vertexSource, collada));
			if (objectToWorldMatrix != null)
			{
				firstPoint.Transform(objectToWorldMatrix);
			}
			for (ulong corner = 2ul; corner < (ulong)(long)indices.Length / stride; corner++)
			{
				list.Add(firstPoint);
				for (int back = 1; back >= 0; back--)
				{
					Vector3D2 vector = ColladaHelper.ReadInputVector(indices[(ulong)(((long)corner - back) * (long)stride + (long)vertexOffset)], vertexSource, collada);
					if (vector == null)
					{
						return false;
					}
					Point3D point3D = new Point3D(vector);
					if (objectToWorldMatrix != null)
					{
						point3D.Transform(objectToWorldMatrix);
					}
					list.Add(point3D);
				}
			}
		}
		// ComputeBounds gives the lowest and highest corners, and if either is null the method
		// reports failure.
		ColladaHelper.ComputeBounds(list.ToArray(), out var lower, out var upper);
		if (lower == null || upper == null)
		{
			return false;
		}
		min = new Vector3D2(lower.X, lower.Y, lower.Z);
		max = new Vector3D2(upper.X, upper.Y, upper.Z);
		return true;
	}
}
