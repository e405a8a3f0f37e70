/*
 * Reads arc parameters from a scanner through a tool cursor, computes the arc points and appends
 * them to the last polyline path in a group of hatch edges. Five groups are read in order: two
 * values, three single values, then an end point of two values that becomes absolute by adding the
 * cursor position. The last segment is replaced by one holding its old points plus the arc. The
 * cursor then moves to the end point and switches to a new EntityFactory7 tool. IsResolved is
 * always false.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class SplineBuilder : IPathResolver
{
	[SpecialName]
	public bool IsResolved()
	{
		return false;
	}

	public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup edges)
	{
		if (cursor == null)
		{
			throw new ArgumentNullException("parser");
		}
		if (edges == null)
		{
			throw new ArgumentNullException("workingHatchEdges");
		}
		double[] numArray = cursor.GetValues(ref scanner, 2);
		if (numArray.Length != 2)
		{
			throw new Exception("TCadInvalidMethodResult");
		}
		double[] curThreshold = cursor.GetValues(ref scanner, 1);
		if (curThreshold.Length != 1)
		{
			throw new Exception("TCadInvalidMethodResult");
		}
		double[] curNumSets = cursor.GetValues(ref scanner, 1);
		if (curNumSets.Length != 1)
		{
			throw new Exception("TCadInvalidMethodResult");
		}
		double[] curPressure = cursor.GetValues(ref scanner, 1);
		if (curPressure.Length != 1)
		{
			throw new Exception("TCadInvalidMethodResult");
		}
		double[] array = cursor.GetValues(ref scanner, 2);
		if (array.Length != 2)
		{
			throw new Exception("TCadInvalidMethodResult");
		}
		// A missing position counts as the origin, so a relative end point of (3,4) stays (3,4).
		if (cursor.GetPosition() == null)
		{
			cursor.SetPosition(new Cad2DPoint(0.0, 0.0));
		}
		array[0] = array[0] + cursor.GetPosition().X;
		array[1] = array[1] + cursor.GetPosition().Y;
		double[] xSource = new double[2]
			{ cursor.GetPosition().X, cursor.GetPosition().Y };
		if (!CurveGeometry.TryGetArcPoints(numArray, curThreshold[0], curNumSets[0], curPressure[0], xSource, array, out Vector3D2[] resultArcs))
		{
			throw new Exception("TCadComputingError");
		}
		if (edges.ChildCount() <= 0)
		{
			edges.AddChild(new PathGeometry3());
		}
		var polylinePathData = edges[edges.ChildCount() - 1] as PathGeometry3;
		// A trailing edge that is not a polyline path gets a fresh path, which is added to the
		// edges.
		if (polylinePathData == null)
		{
			polylinePathData = new PathGeometry3();
			edges.AddChild(polylinePathData);
		}
		PointSequence3 polylineSegmentData = null;
		if (polylinePathData.ChildCount() > 0)
		{
			polylineSegmentData = polylinePathData[polylinePathData.ChildCount() - 1] as PointSequence3;
			// The last segment is taken out and rebuilt with the arc added; if that child is not a
			// PointSequence3, the cast gives null and the new points start from the cursor
			// position.
			polylinePathData.RemoveChild(polylineSegmentData);
		}
		var pathPoints = new List<Vector3D2>();
		if (polylineSegmentData != null)
		{
			pathPoints.AddRange(polylineSegmentData.GetPoints());
		}
		else
		{
			pathPoints.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
		}
		pathPoints.AddRange(resultArcs);
		// The cursor moves only after the arc points are computed, so a failed computation leaves
		// the position where it was, apart from any origin default set above.
		cursor.SetPosition(new Cad2DPoint(array[0], array[1]));
		polylinePathData.AddChild(new PointSequence3(pathPoints.ToArray()));
		cursor.SetCurrentTool(new EntityFactory7());
	}
}
