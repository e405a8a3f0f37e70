/*
 * Builds and samples an animation curve of Vector3 keys. The base builder supplies segment lookup.
 * This class adds exact equality, value copying, construction from three floats, tangents, and
 * sampling by the interpolation mode stored on the first key of the segment. Clone copies the
 * builder through its copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenviNor.FileFormats.GLB.Animations;

[DebuggerTypeProxy(typeof(Vector3TangentSampler))]
internal sealed partial class Vector3CurveBuilder : CurveBuilder<System.Numerics.Vector3>, ICurveSampler<System.Numerics.Vector3>
{
	public override CurveBuilder<System.Numerics.Vector3> Clone()
	{
		return new Vector3CurveBuilder(this);
	}

	protected override bool AreEqual(System.Numerics.Vector3 left, System.Numerics.Vector3 right)
	{
		// Equality is exact per component, so values that differ by rounding count as distinct
		// keys.
		return left == right;
	}

	protected override System.Numerics.Vector3 CloneValue(System.Numerics.Vector3 value)
	{
		// Vector3 is a struct, so returning it already gives an independent copy.
		return value;
	}

	protected override System.Numerics.Vector3 CreateValue(IReadOnlyList<float> values)
	{
		ArgumentGuard.NotNull(values, ResourceStrings2.GetString(-923354884));
		// Exactly three floats are required, read as x, y and z.
		ArgumentGuard.Check(values.Count == 3, ResourceStrings2.GetString(-923354884), string.Empty);
		return new System.Numerics.Vector3(values[0], values[1], values[2]);
	}

	protected override System.Numerics.Vector3 GetTangent(System.Numerics.Vector3 start, System.Numerics.Vector3 end)
	{
		return CurveSampler.CreateTangent(start, end, 1f);
	}

	public override System.Numerics.Vector3 GetPoint(float position)
	{
		// The segment's first key decides the mode, and Ratio is the position within the segment.
		WeightedPair<Triple<System.Numerics.Vector3>> segment = FindSegment(position);
		switch (segment.First.InterpolationMode)
		{
		case InterpolationType.Step:
			return segment.First.Value;
		case InterpolationType.Linear:
			// For example, going from (0,0,0) to (2,4,6) at ratio 0.25 gives (0.5,1,1.5).
			return System.Numerics.Vector3.Lerp(segment.First.Value, segment.Second.Value, segment.Ratio);
		case InterpolationType.CubicSpline:
			// The first key's out tangent and the second key's in tangent shape the curve between
			// the two values.
			return CurveSampler.InterpolateCubic(segment.First.Value, segment.First.OutTangent, segment.Second.Value, segment.Second.InTangent, segment.Ratio);
		default:
			// Any mode other than Step, Linear or CubicSpline fails here rather than returning a
			// value.
			throw new NotSupportedException();
		}
	}
}
