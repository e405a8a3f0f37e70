/*
 * Holds three equally sized rows-by-columns float planes, with helpers for a factor-weighted
 * difference sum and for rounding into the 0–255 byte range. A nested evaluator reads contrast
 * from an encoding state.
 */
using System.Collections.Generic;
using System;
#nullable disable

internal sealed class WeightGrid
{
	[Serializable]
	private sealed class ScoreEvaluator
	{
		public static readonly ScoreEvaluator Instance = new ScoreEvaluator();

		public static Transformer<float, RasterEncodingState> Memo;

		internal float Evaluate(RasterEncodingState state)
		{
			return state.GetContrast();
		}
	}

	public float[][][] Weights;

	private int height;

	private int width;

	/// <summary>
	/// Replaces any earlier planes with zero-filled ones, indexed as Weights[plane][row][column].
	/// </summary>
	public void Allocate(int columns, int rows)
	{
		width = columns;
		height = rows;
		Weights = new float[3][][];
		for (int i = 0; i < 3; i++)
		{
			Weights[i] = new float[rows][];
			for (int j = 0; j < rows; j++)
			{
				Weights[i][j] = new float[columns];
			}
		}
	}

	/// <summary>
	/// Sums (value - reference) * factor / divisor over the length of values, so reference and
	/// factors must be at least that long. For example, values {2,4}, reference {1,1}, factors
	/// {1,2} and divisor 2 give 0.5 + 3 = 3.5.
	/// </summary>
	private static float WeightedDifference(float[] values, List<float> reference, float[] factors, float divisor)
	{
		int num = values.Length;
		float num2 = 0f;
		for (int i = 0; i < num; i++)
		{
			num2 += (values[i] - reference[i]) * factors[i] / divisor;
		}

		return num2;
	}

	/// <summary>
	/// Rounds before clamping, using Math.Round's default to-even mode: 254.5 becomes 254, and -0.6
	/// becomes -1 and then 0.
	/// </summary>
	private byte ClampToByte(double value)
	{
		value = Math.Round(value);
		if (value > 255.0)
		{
			value = 255.0;
		}

		if (value < 0.0)
		{
			value = 0.0;
		}

		return (byte)value;
	}
}
