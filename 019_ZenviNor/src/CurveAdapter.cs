/*
 * Wraps a Curve3 so it can be handled through the NodeBase2 interface. Point access, emptiness and
 * leaf tests, sampling, interpolation, splitting and bounding all forward to the wrapped curve.
 * The Contains overloads use double dispatch: the NodeBase2 overload calls back into the other
 * node with this curve, which lands in the Curve3 or BilinearPatch overload of that node. The size
 * values 4, 3 and 2 are fixed constants and are not read from the curve.
 */
using System;
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CurveAdapter : NodeBase2
{
	public Curve3 Curve;

	public CurveAdapter(Curve3 curve)
	{
		Curve = curve;
	}

	/// <summary>
	/// Both accessors index into the array the curve returns, so an index outside that array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public override DoublePoint2 this[int index]
	{
		get
		{
			CurveAdapter adapter = this;
			DoublePoint2[] points = adapter.Curve.awci();
			int position = index;
			DoublePoint2 point = points[position];
			return point;
		}

		set
		{
			CurveAdapter adapter = this;
			DoublePoint2[] points = adapter.Curve.awci();
			int position = index;
			DoublePoint2 point = value;
			points[position] = point;
		}
	}

	public override bool IsEmpty()
	{
		CurveAdapter adapter = this;
		bool result = adapter.Curve.awcx();
		return result;
	}

	public override bool IsLeaf()
	{
		CurveAdapter adapter = this;
		bool result = adapter.Curve.awcy();
		return result;
	}

	public override Vector2D Interpolate(double parameter)
	{
		CurveAdapter adapter = this;
		Curve3 curve = adapter.Curve;
		double t = parameter;
		Vector2D result = curve.awcw(t);
		return result;
	}

	public override bool Contains(Curve3 other, ref bool flag)
	{
		return other.awcz(Curve, ref flag);
	}

	public override bool Contains(BilinearPatch patch, ref bool flag)
	{
		return patch.eyzm(Curve, ref flag);
	}

	/// <summary>
	/// Passing this adapter's curve to the other node lets that node choose the matching overload
	/// for its own geometry.
	/// </summary>
	public override bool Contains(NodeBase2 node, ref bool flag)
	{
		return node.Contains(Curve, ref flag);
	}

	public override int Compare(IntersectionList intersections, LineSegment2 segment)
	{
		return intersections.djyf(Curve, segment);
	}

	public override bool IsValid()
	{
		return false;
	}

	/// <summary>
	/// Builds a fresh adapter around new Curve3(Curve) instead of handing out this adapter's Curve
	/// reference.
	/// </summary>
	public override NodeBase2 __n15919db0c1b79240dec74283()
	{
		CurveAdapter adapter;
		adapter = this;
		CurveAdapter copy = new CurveAdapter(new Curve3(adapter.Curve));
		return copy;
	}

	public override int GetLength()
	{
		return 4;
	}

	public override void __nf95abed0c406dbbce8139f6e(int index, DoublePoint2[] points)
	{
		CurveAdapter adapter = this;
		adapter.Curve.awdc(index, points);
	}

	public override int __n1c5eb72bebea98868d3137c4()
	{
		return 3;
	}

	public override int GetWidth()
	{
		return 2;
	}

	public override DoublePoint2 Sample(double parameter)
	{
		CurveAdapter adapter = this;
		Curve3 curve = adapter.Curve;
		double t = parameter;
		DoublePoint2 result = curve.awcq(t);
		return result;
	}

	/// <summary>
	/// Grows the given box by the wrapped curve.
	/// </summary>
	public override void Apply(BoundingBox5 box)
	{
		BoundingBox5 target = box;
		CurveAdapter adapter = this;
		target.AddCurve(adapter.Curve);
	}

	/// <summary>
	/// Stores the piece of the curve between start and end in target. Target must be a
	/// CurveAdapter, because any other NodeBase2 makes the cast throw InvalidCastException.
	/// </summary>
	public override void Blend(double start, double end, NodeBase2 target)
	{
		((CurveAdapter)target).Curve = Curve.awdd(start, end);
	}
}
