/*
 * Interpolates multilinearly at fractional positions, one per dimension, over values fetched from
 * an xff source. The constructor precomputes the floor and ceiling index for each position.
 * Evaluate then recurses one dimension at a time and fills a shared index array sized by
 * source.ezje(). At the last dimension it fetches vectors of length source.ezjf(), and it blends
 * floor and ceiling results with LinearInterpolate on the way back up.
 */
using System;
using System.Diagnostics;

internal readonly ref struct InterpolatedGrid
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SpanView<float> positions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int[] floorIndices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int[] ceilingIndices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly xff source;

	internal InterpolatedGrid(xff source, SpanView<float> positions)
	{
		this.positions = positions;
		floorIndices = new int[this.positions.Length()];
		ceilingIndices = new int[this.positions.Length()];
		for (int i = 0; i < this.positions.Length(); i++)
		{
			floorIndices[i] = Convert.ToInt32(Math.Floor(this.positions[i]));
			ceilingIndices[i] = Convert.ToInt32(Math.Ceiling(this.positions[i]));
		}
		this.source = source;
	}

	internal static float LinearInterpolate(float position, float lower, float upper, float lowerValue, float upperValue)
	{
		// Example: position 2.25 between 2 and 3, with values 10 and 20, gives 10 + 0.25 * 10 / 1
		// = 12.5. Equal lower and upper would divide by zero, so callers test floor == ceiling
		// first.
		return lowerValue + (position - lower) * (upperValue - lowerValue) / (upper - lower);
	}

	internal SpanView<float> Evaluate()
	{
		return EvaluateAt(new int[source.ezje()], 0);
	}

	private SpanView<float> EvaluateAt(int[] indices, int dimension)
	{
		float[] result = new float[source.ezjf()];
		if (dimension == positions.Length() - 1)
		{
			// An integer position has equal floor and ceiling, so its value is fetched directly
			// and not blended.
			if (floorIndices[dimension] == ceilingIndices[dimension])
			{
				indices[dimension] = floorIndices[dimension];
				return source.ezje(indices);
			}
			indices[dimension] = floorIndices[dimension];
			float[] lowerValues = source.ezje(indices);
			indices[dimension] = ceilingIndices[dimension];
			float[] upperValues = source.ezje(indices);
			for (int i = 0; i < source.ezjf(); i++)
			{
				result[i] = LinearInterpolate(positions[dimension], floorIndices[dimension], ceilingIndices[dimension], lowerValues[i], upperValues[i]);
			}
			return result;
		}
		if (floorIndices[dimension] == ceilingIndices[dimension])
		{
			indices[dimension] = floorIndices[dimension];
			return EvaluateAt(indices, dimension + 1);
		}
		// The same indices array is reused. This dimension's slot is set before each recursive
		// call, and deeper slots are overwritten by that call. Example: positions (0.5, 1.0) fetch
		// [0,1] and [1,1], then average them.
		indices[dimension] = floorIndices[dimension];
		SpanView<float> lower = EvaluateAt(indices, dimension + 1);
		indices[dimension] = ceilingIndices[dimension];
		SpanView<float> upper = EvaluateAt(indices, dimension + 1);
		for (int j = 0; j < source.ezjf(); j++)
		{
			result[j] = LinearInterpolate(positions[dimension], floorIndices[dimension], ceilingIndices[dimension], lower[j], upper[j]);
		}
		return result;
	}
}
