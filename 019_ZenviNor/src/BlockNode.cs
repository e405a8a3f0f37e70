/*
 * Turns a COLLADA cylinder into ten vertical line segments spaced evenly around its radius, each
 * running from z 0 to z 1. These are resolved against the holder's bone set and added to the
 * container as path segments. Bounds are never reported for this shape.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class BlockNode : PathSegmentWriter
{
	internal override void ProcessCylinder(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
	{
		// Nothing is drawn unless there is a document with items, a holder and a container of the
		// expected node type.
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Cylinder cylinder2 = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Cylinder;
		// A missing cylinder or a NaN radius ends processing before any side effects.
		if (cylinder2 == null || double.IsNaN(cylinder2.Radius))
		{
			return;
		}
		IContextProvider contextProvider = holder as IContextProvider;
		if (contextProvider != null)
		{
			contextProvider.__n7df54840a9523ef7eda7deca();
		}
		dswv(holder);
		BoneSet boneSet = holder as BoneSet;
		// With no bone set, or an empty one, no segments are produced.
		if (boneSet == null || boneSet.__nc504e8b6fead3ee8c038f1ea() == null || boneSet.__nc504e8b6fead3ee8c038f1ea().Count <= 0)
		{
			return;
		}
		// The angle step is a tenth of a full turn, so the loop samples angles 0, 0.2π, 0.4π and
		// so on up to 1.8π.
		double num4 = System.Math.PI * 2.0 / 10.0;
		List<IndexedItemSet> list = new List<IndexedItemSet>();
		for (double num5 = 0.0; num5 < System.Math.PI * 2.0; num5 += num4)
		{
			// With radius 2 at angle 0, the segment runs from (2, 0, 0) to (2, 0, 1).
			double num6 = cylinder2.Radius * System.Math.Cos(num5);
			double num7 = cylinder2.Radius * System.Math.Sin(num5);
			Point3D[] array = new Point3D[2]
			{
				new Point3D(num6, num7, 0.0),
				new Point3D(num6, num7, 1.0)
			};
			ContourNode[] lines = new ContourNode[1]
			{
				new ContourNode(array[0], array[1])
			};
			list.Add(new IndexedItemSet(lines));
		}
		IndexedItemSet[] objectsToDraw = ColladaHelper.ResolveFaceEdges(list.ToArray(), boneSet.__nc504e8b6fead3ee8c038f1ea());
		AddPathSegments(holder, objectsToDraw, container);
	}

	internal override bool TryGetPoints(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
	{
		// Reports no bounds: min and max are null and the method returns false.
		min = null;
		max = null;
		return false;
	}
}
