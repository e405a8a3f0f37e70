/*
 * Samples an animation curve whose keyframe values are float vectors held in ArraySegment<float>,
 * building on CurveBuilder's key search through findPoints.
 */
using System;
using System.Diagnostics;
using ZenviNor.FileFormats.GLB.Animations;

[DebuggerTypeProxy(typeof(SparseWeightCombiner))]
internal sealed partial class SegmentCurve : CurveBuilder<ArraySegment<float>>, ICurveSampler<ArraySegment<float>>
{
	/// <summary>
	/// Keys are equal when their floats match element by element.
	/// </summary>
	protected override bool AreEqual(ArraySegment<float> a, ArraySegment<float> b)
	{
		return EnumerableIterators.SequenceEqual<float>(a, b);
	}

	/// <summary>
	/// The tangent is the element-wise difference b minus a.
	/// </summary>
	protected override ArraySegment<float> GetTangent(ArraySegment<float> a, ArraySegment<float> b)
	{
		return new ArraySegment<float>(CurveSampler.Subtract(b, a));
	}

	/// <summary>
	/// Exact key hits return that key's segment itself, not a copy. Linear keys blend the two
	/// points by the ratio; cubic keys also use the first key's out-tangent and the second key's
	/// in-tangent. Any other kind throws.
	/// </summary>
	public override ArraySegment<float> GetPoint(float time)
	{
		WeightedPair<Triple<ArraySegment<float>>> segment = findPoints(time);
		switch (segment.First.Kind)
		{
		case CurveEdge.Match:
			return segment.First.Point;
		case CurveEdge.Linear:
			return new ArraySegment<float>(CurveSampler.InterpolateLinear(segment.First.Point, segment.Second.Point, segment.Ratio));
		case CurveEdge.Cubic:
			return new ArraySegment<float>(CurveSampler.InterpolateCubic(segment.First.Point, segment.First.TangentOut, segment.Second.Point, segment.Second.TangentIn, segment.Ratio));
		default:
			throw new NotSupportedException();
		}
	}

	public override CurveBuilder<ArraySegment<float>> Clone()
	{
		return new SegmentCurve(this);
	}
}
