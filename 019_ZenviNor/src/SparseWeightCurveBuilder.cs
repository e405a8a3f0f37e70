/*
 * Builds animation curves whose keys are SparseWeight8 values. Keys are made from float lists, and
 * a tangent is the difference between neighbouring values. A sample finds the segment that holds t
 * and interpolates within it according to the segment's first key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenviNor.FileFormats.GLB.Animations;
using ZenviNor.FileFormats.GLB.Transforms;

[DebuggerTypeProxy(typeof(SparseWeightCombiner))]
internal sealed partial class SparseWeightCurveBuilder : CurveBuilder<SparseWeight8>, ICurveSampler<SparseWeight8>
{
	protected override SparseWeight8 CreateValue(IReadOnlyList<float> tensor)
	{
		return SparseWeight8.Create(tensor);
	}

	protected override bool AreEqual(SparseWeight8 value, SparseWeight8 other)
	{
		return value.Equals(other);
	}

	protected override SparseWeight8 GetTangent(SparseWeight8 left, SparseWeight8 right)
	{
		// The tangent is right minus left, so the order of the arguments matters.
		return SparseWeight8.Subtract(in right, in left);
	}

	protected override SparseWeight8 CloneValue(SparseWeight8 value)
	{
		return value;
	}

	public override SparseWeight8 GetPoint(float t)
	{
		WeightedPair<Triple<SparseWeight8>> segment = FindSegment(t);
		// Mode 0 holds the first key's value, 1 blends linearly by Ratio, and 3 uses the first
		// key's out-tangent and the second key's in-tangent; any other code throws.
		switch (segment.First.Interpolation)
		{
		case 0:
			return segment.First.Value;
		case 1:
			return SparseWeight8.InterpolateLinear(in segment.First.Value, in segment.Second.Value, segment.Ratio);
		case 3:
			return SparseWeight8.InterpolateCubic(in segment.First.Value, in segment.First.OutTangent, in segment.Second.Value, in segment.Second.InTangent, segment.Ratio);
		default:
			throw new NotSupportedException();
		}
	}

	public override CurveBuilder<SparseWeight8> Clone()
	{
		// The copy is made by the copy constructor, which is given this builder.
		return new SparseWeightCurveBuilder(this);
	}
}
