/*
 * Holds a reference position and a set of point sequences, and computes their two-dimensional
 * bounding box when constructed. Translate and Transform build new instances whose bounds are
 * recomputed, while ScaleX changes an existing instance in place. The start-offset, extent and
 * start-X queries read the position and the box according to a CharsetKind, and for FIXED
 * alignment they depend on the shifted flag set by UpdateShift, which must therefore be called
 * before them.
 */
using System.Collections.Generic;

internal sealed class PolylineBounds
{
	private Vector3D2 position;

	private List<PointSequence> sequences;

	internal Vector3D2 maxPoint;

	internal Vector3D2 minPoint;

	internal Vector3D2 scratchPoint = new Vector3D2();

	private bool isShifted;

	internal Vector3D2 extraPoint;

	internal bool isFlagged;

	/// <summary>
	/// The list is stored by reference, and the box is computed immediately from its current
	/// points.
	/// </summary>
	internal PolylineBounds(Vector3D2 value, List<PointSequence> formAndChordWpList)
	{
		position = value;
		sequences = formAndChordWpList;
		this.ComputeBounds(sequences);
	}

	internal List<PointSequence> GetSequences()
	{
		return this.sequences;
	}

	internal Vector3D2 GetPosition()
	{
		return this.position;
	}

	/// <summary>
	/// Only ever sets the flag; once shifted, an instance stays shifted.
	/// </summary>
	internal void UpdateShift(CharsetKind kind, LinetypeFile file)
	{
		if (kind == CharsetKind.FIXED && file.GetDefinition().evkr() != null && !NameRegistry2.ContainsAllowed(file.GetDefinition().evkr()))
		{
			isShifted = true;
		}
	}

	internal bool IsShifted()
	{
		return this.isShifted;
	}

	/// <summary>
	/// Only X and Y are considered. Points (1, 2) and (4, -1) give min (1, -1) and max (4, 2). With
	/// no points, min keeps double.MaxValue and max keeps double.MinValue.
	/// </summary>
	private void ComputeBounds(List<PointSequence> items)
	{
		double minX = double.MaxValue;
		double maxX = double.MinValue;
		double minY = double.MaxValue;
		double maxY = double.MinValue;
		foreach (PointSequence item in items)
		{
			foreach (Vector3D2 point in item.GetPoints())
			{
				minX = System.Math.Min(minX, point.GetX());
				maxX = System.Math.Max(maxX, point.GetX());
				minY = System.Math.Min(minY, point.GetY());
				maxY = System.Math.Max(maxY, point.GetY());
			}
		}
		maxPoint = new Vector3D2(maxX, maxY);
		minPoint = new Vector3D2(minX, minY);
	}

	/// <summary>
	/// Each sequence is rebuilt through AccumulateDeltas and the position moves by the offset; the
	/// bounds come from the new sequences.
	/// </summary>
	internal PolylineBounds Translate(Vector3D2 offset)
	{
		List<PointSequence> list = new List<PointSequence>();
		foreach (PointSequence item in sequences)
		{
			list.Add(item.AccumulateDeltas(offset));
		}
		return new PolylineBounds(position + offset, list);
	}

	/// <summary>
	/// The position goes through PointQuantizer2 with the same matrix as the sequences, and the new
	/// instance recomputes its box.
	/// </summary>
	internal PolylineBounds Transform(Matrix4 matrix)
	{
		List<PointSequence> list = new List<PointSequence>();
		foreach (PointSequence item in sequences)
		{
			list.Add(item.TransformPoints(matrix));
		}
		return new PolylineBounds(PointQuantizer2.TransformPoint(position, matrix), list);
	}

	/// <summary>
	/// Mutates the given instance: X values are scaled about minPoint.X while Y is untouched. With
	/// min X 2, a point at X 5 and factor 2: (5 - 2) * 2 + 2 = 8. minPoint is not changed, and the
	/// same instance is returned.
	/// </summary>
	internal static PolylineBounds ScaleX(PolylineBounds bounds, double factor)
	{
		foreach (PointSequence item in bounds.GetSequences())
		{
			foreach (Vector3D2 point in item.GetPoints())
			{
				point.SetX(point.GetX() - bounds.minPoint.GetX());
				point.SetX(point.GetX() * factor);
				point.SetX(point.GetX() + bounds.minPoint.GetX());
			}
		}
		bounds.GetPosition().SetX(bounds.GetPosition().GetX() - bounds.minPoint.GetX());
		bounds.GetPosition().SetX(bounds.GetPosition().GetX() * factor);
		bounds.GetPosition().SetX(bounds.GetPosition().GetX() + bounds.minPoint.GetX());
		bounds.maxPoint.SetX(bounds.maxPoint.GetX() - bounds.minPoint.GetX());
		bounds.maxPoint.SetX(bounds.maxPoint.GetX() * factor);
		bounds.maxPoint.SetX(bounds.maxPoint.GetX() + bounds.minPoint.GetX());
		return bounds;
	}

	/// <summary>
	/// With position X 10, min X 1 and max X 4, LEFT gives 10 - 4 = 6, while FIXED and FIT give 10
	/// - 3 = 7.
	/// </summary>
	internal double GetStartOffset(CharsetKind kind)
	{
		switch (kind)
		{
		case CharsetKind.LEFT:
			return GetPosition().GetX() - maxPoint.GetX();
		case CharsetKind.FIXED:
		case CharsetKind.FIT:
			return GetPosition().GetX() - (maxPoint.GetX() - minPoint.GetX());
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// FIT works out to min X plus width, which is max X. FIXED returns the width unless shifted,
	/// in which case it returns max X + min X, e.g. 4 + 1 = 5.
	/// </summary>
	internal double GetExtent(CharsetKind kind)
	{
		switch (kind)
		{
		case CharsetKind.LEFT:
			return maxPoint.GetX() - minPoint.GetX();
		case CharsetKind.FIT:
		{
			double width = maxPoint.GetX() - minPoint.GetX();
			return minPoint.GetX() + width;
		}
		case CharsetKind.FIXED:
			if (IsShifted())
			{
				return maxPoint.GetX() + minPoint.GetX();
			}
			return maxPoint.GetX() - minPoint.GetX();
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Leaves Y alone unless the source definition flag is set or the target name is in the blocked
	/// set. Otherwise a reserved target name gets the offset and any other name gets 0.
	/// </summary>
	internal void ApplyVerticalOffset(LinetypeFile source, LinetypeFile target, double offset)
	{
		if (!source.GetDefinition().evkk && !NameRegistry2.ContainsBlocked(target.GetDefinition().evkr()))
		{
			return;
		}
		if (NameRegistry2.ContainsReserved(target.GetDefinition().evkr()))
		{
			GetPosition().SetY(offset);
			return;
		}
		GetPosition().SetY(0.0);
	}

	/// <summary>
	/// For LEFT with position X 10 and min X 1 the result is 9; FIT and unshifted FIXED return the
	/// raw position X.
	/// </summary>
	internal double GetStartX(CharsetKind kind)
	{
		switch (kind)
		{
		case CharsetKind.LEFT:
			return position.GetX() - minPoint.GetX();
		case CharsetKind.FIT:
			return position.GetX();
		case CharsetKind.FIXED:
			if (IsShifted())
			{
				return maxPoint.GetX() + minPoint.GetX();
			}
			return position.GetX();
		default:
			return 0.0;
		}
	}
}
