/*
 * Walks a tree of shape nodes and applies transforms to the nodes that carry mask options. For
 * such a node, a transform is built from the renderer's transform and the supplied matrix as its
 * flags allow. The node then either stores an affine transform as its current one or passes the
 * transform down to its point sequences and row sets. Containers pass the call to every child,
 * nested option nodes build their own transform from the original matrix, and a non-null points
 * list collects the transformed points.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.CadObjects.Parameters;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.SortEntities;
using ZenviNor.FileFormats.Cad.CadObjects.ViewPortEntity;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.BinaryParsing.Headers;

internal static class TransformExtensions
{
	internal static void ApplyTransform(this ShapeGroup group, CadRenderer renderer, Matrix4 matrix, List<Vector3D2> points)
	{
		IMaskOptions options = group as IMaskOptions;
		if (options != null)
		{
			ApplyTransform(options, renderer, matrix, points);
			return;
		}
		// A group without mask options is cast as a container, and a group that is neither throws
		// InvalidCastException.
		ApplyTransform((ContainerElement)group, renderer, matrix, points);
	}

	internal static void ApplyTransform(this NodeBase5 node, CadRenderer renderer, Matrix4 matrix, List<Vector3D2> points)
	{
		IMaskOptions options = node as IMaskOptions;
		if (options != null)
		{
			ApplyTransform(options, renderer, matrix, points);
			return;
		}
		// Nodes that are neither kind are left unchanged.
		ContainerElement container = node as ContainerElement;
		if (container != null)
		{
			ApplyTransform(container, renderer, matrix, points);
		}
	}

	internal static void ApplyTransform(this ContainerElement container, CadRenderer renderer, Matrix4 matrix, List<Vector3D2> points)
	{
		for (int i = 0; i < container.ChildCount(); i++)
		{
			ApplyTransform(container[i], renderer, matrix, points);
		}
	}

	internal static void ApplyTransform(this IMaskOptions options, CadRenderer renderer, Matrix4 matrix, List<Vector3D2> points)
	{
		Matrix4 transform = null;
		if (renderer != null)
		{
			if ((options.GetSource() & EntityFlags3.UseRendererTransform) != 0)
			{
				transform = renderer.GetTransform();
			}
		}
		// The renderer transform comes first: with both flags the result is the renderer transform
		// times the matrix, and with one flag it is that one alone.
		if (matrix != null && (options.GetSource() & EntityFlags3.UseMatrix) != 0)
		{
			if (transform != null)
			{
				transform *= matrix;
			}
			else
			{
				transform = matrix;
			}
		}
		// This branch ends the call, so the children of such a node are not visited; when there is
		// no transform, nothing is assigned.
		if (options is IHistoryEntry && (options.GetSource() & EntityFlags3.AssignTransform) != 0)
		{
			if (transform == null)
			{
				return;
			}
			if (options.GetTarget() != null)
			{
				transform *= options.GetTarget();
			}
			((IHistoryEntry)options).SetCurrent(TextGeometryHelper.ComputeAffineTransform(renderer, transform, options.GetQuality()));
			return;
		}
		if (options is NodeBase5 && (options.GetSource() & EntityFlags3.ApplyToChildren) != 0)
		{
			// Passing this node as both the start node and the options keeps TransformChildren
			// from handing it back to ApplyTransform in a loop.
			TransformChildren((NodeBase5)options, renderer, matrix, transform, options, points);
			if (((NodeBase5)options).Items != null && ((NodeBase5)options).Items.Count > 0)
			{
				foreach (object item in ((NodeBase5)options).Items)
				{
					RowSet rows = item as RowSet;
					if (rows != null)
					{
						// Row sets in Items get the composed transform, which may be null, in
						// which case TransformSplines does nothing.
						TransformSplines(rows, transform, options);
					}
				}
			}
		}
	}

	internal static void TransformSplines(this RowSet rows, Matrix4 matrix, IMaskOptions options)
	{
		if (matrix == null)
		{
			return;
		}
		if ((options.GetSource() & EntityFlags3.TransformVertices) != 0)
		{
			// Vertices are replaced in place, row by row.
			for (int m = 0; m < rows.GetRows().Count; m++)
			{
				for (int l = 0; l < rows.GetRows()[m].Length; l++)
				{
					rows.GetRows()[m][l] = TextBlockBuilder.TransformVertex(rows.GetRows()[m][l], matrix, options.GetQuality());
				}
			}
		}
		if ((options.GetSource() & EntityFlags3.OrientPoints) != 0)
		{
			for (int rowIndex = 0; rowIndex < rows.GetRows().Count; rowIndex++)
			{
				// Each row is rebuilt from the oriented output. With smoothing on, SetY is called
				// on the last entry with its Y times -1 after every point.
				List<Vector3D2> oriented = new List<Vector3D2>();
				for (int pointIndex = 0; pointIndex < rows.GetRows()[rowIndex].Length; pointIndex++)
				{
					TextGeometryHelper.AddOrientedPoint(options.GetSmoothing(), options.GetBlending(), rows.GetRows()[rowIndex][pointIndex], matrix, ref oriented);
					if (options.GetSmoothing())
					{
						Vector3D2 last = oriented[oriented.Count - 1];
						last.SetY(last.GetY() * -1.0);
					}
				}
				rows.GetRows()[rowIndex] = oriented.ToArray();
			}
		}
	}

	internal static void TransformPolyline(this PointSequence3 sequence, Matrix4 matrix, IMaskOptions options, List<Vector3D2> points)
	{
		if (matrix == null)
		{
			return;
		}
		// Up to three stages run in this order, each on the output of the stage before it. The
		// points list receives the result of every enabled stage, so with two flags set it holds
		// the sequence twice, in two forms.
		if ((options.GetSource() & EntityFlags3.TransformVertices) != 0)
		{
			for (int i = 0; i < sequence.GetPoints().Count; i++)
			{
				sequence.GetPoints()[i] = TextBlockBuilder.TransformVertex(sequence.GetPoints()[i], matrix, options.GetQuality());
				if (points != null)
				{
					points.Add(sequence.GetPoints()[i]);
				}
			}
		}
		if ((options.GetSource() & EntityFlags3.OrientPoints) != 0)
		{
			List<Vector3D2> list = new List<Vector3D2>();
			for (int j = 0; j < sequence.GetPoints().Count; j++)
			{
				TextGeometryHelper.AddOrientedPoint(options.GetSmoothing(), options.GetBlending(), sequence.GetPoints()[j], matrix, ref list);
				if (options.GetSmoothing())
				{
					Vector3D2 last = list[list.Count - 1];
					last.SetY(last.GetY() * -1.0);
				}
			}
			if (points != null)
			{
				points.AddRange(list);
			}
			sequence.SetPoints(list);
		}
		if ((options.GetSource() & EntityFlags3.SimplifyPoints) != 0)
		{
			List<Vector3D2> list2 = PointQuantizer2.SimplifyPolyline(sequence.GetPoints(), matrix, options.GetQuality());
			if (points != null)
			{
				points.AddRange(list2);
			}
			sequence.SetPoints(list2);
		}
	}

	private static void TransformChildren(this NodeBase5 node, CadRenderer renderer, Matrix4 matrix, Matrix4 transform, IMaskOptions options, List<Vector3D2> points)
	{
		// Another option node is handled with its own flags and the original matrix, and the
		// reference check skips the node that started the walk.
		if (node is IMaskOptions && (object)node != options)
		{
			ApplyTransform((IMaskOptions)node, renderer, matrix, points);
			return;
		}
		ContainerElement container = node as ContainerElement;
		if (container != null)
		{
			TransformChildren(container, renderer, matrix, transform, options, points);
			return;
		}
		PointSequence3 sequence = node as PointSequence3;
		if (sequence != null)
		{
			// Point sequences use the outer node's composed transform and flags.
			TransformPolyline(sequence, transform, options, points);
		}
	}

	private static void TransformChildren(this ContainerElement container, CadRenderer renderer, Matrix4 matrix, Matrix4 transform, IMaskOptions options, List<Vector3D2> points)
	{
		for (int i = 0; i < container.ChildCount(); i++)
		{
			TransformChildren(container[i], renderer, matrix, transform, options, points);
		}
	}
}
