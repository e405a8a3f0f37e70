/*
 * Fills an 8-direction table of component pairs over a half-resolution grid, using pairs stored
 * for a neighbouring tile. Build resets the table to -32768, then calls TryPredict for directions
 * 1, 5, 6, 7 and 2 under the conditions below. Each accepted sample is rescaled by Interpolate,
 * moved to a new cell by UpdateTarget and Offset, and written. UpdateTarget leaves the chosen cell
 * in targetRow and targetColumn, and TryPredict reads it straight away.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Predictor search for sub pixel estimation.
/// </summary>
internal sealed class BlockCoefficientBuilder
{
	private readonly BlockDecoder2 blockDecoder;

	/// <summary>
	/// Entry i is 16384 / i rounded down, and entry 0 is 0. Multiplying by reciprocals[i] and
	/// shifting right by 14 therefore divides by i in fixed point.
	/// </summary>
	private readonly int[] reciprocals = new int[32]
	{
		0, 16384, 8192, 5461, 4096, 3276, 2730, 2340, 2048, 1820,
		1638, 1489, 1365, 1260, 1170, 1092, 1024, 963, 910, 862,
		819, 780, 744, 712, 682, 655, 630, 606, 585, 564,
		546, 528
	};

	/// <summary>
	/// Indexed as [direction][half-column index][half-row index][component]. Cells where nothing
	/// was stored hold -32768, and this class never writes direction 0 beyond that fill.
	/// </summary>
	private int[][][][] coefficients;

	private int targetColumn;

	private int targetRow;

	/// <summary>
	/// Interpolation value.
	/// </summary>
	/// <returns></returns>
	public int[][][][] GetCoefficients()
	{
		return coefficients;
	}

	private void SetCoefficients(int[][][][] value)
	{
		coefficients = value;
	}

	private int GetTargetColumn()
	{
		return targetColumn;
	}

	private void SetTargetColumn(int value)
	{
		targetColumn = value;
	}

	private int GetTargetRow()
	{
		return targetRow;
	}

	private void SetTargetRow(int value)
	{
		targetRow = value;
	}

	public BlockCoefficientBuilder(BlockDecoder2 blockDecoder)
	{
		this.blockDecoder = blockDecoder;
	}

	/// <summary>
	/// Clear interpolation values.
	/// </summary>
	public void Reset(EncoderState state)
	{
		var halfRows = state.RowCount >> 1;
		var halfColumns = state.ColumnCount >> 1;
		SetCoefficients(new int[8][][][]);
		for (var direction = 0; direction <= 7; ++direction)
		{
			GetCoefficients()[direction] = new int[halfColumns][][];
			// The outer index runs to ColumnCount/2 and the inner one to RowCount/2, whatever the
			// loop variables are called; an odd count drops its last row or column in the shift.
			for (var row = 0; row < halfColumns; ++row)
			{
				GetCoefficients()[direction][row] = new int[halfRows][];
				for (var column = 0; column < halfRows; ++column)
				{
					GetCoefficients()[direction][row][column] = new int[2];
					for (var component = 0; component < 2; ++component)
					{
						GetCoefficients()[direction][row][column][component] = -32768;
					}
				}
			}
		}
	}

	/// <summary>
	/// Process tile for predictor search and find interpolation values.
	/// </summary>
	public void Build(EncoderState state, DecoderState6 decoderState)
	{
		var halfRows = state.RowCount >> 1;
		var halfColumns = state.ColumnCount >> 1;
		// Repeats Reset's allocation, so results from an earlier Build are discarded.
		SetCoefficients(new int[8][][][]);
		for (var direction = 0; direction <= 7; ++direction)
		{
			GetCoefficients()[direction] = new int[halfColumns][][];
			for (var row = 0; row < halfColumns; ++row)
			{
				GetCoefficients()[direction][row] = new int[halfRows][];
				for (var column = 0; column < halfRows; ++column)
				{
					GetCoefficients()[direction][row][column] = new int[2];
					for (var component = 0; component < 2; ++component)
					{
						GetCoefficients()[direction][row][column][component] = -32768;
					}
				}
			}
		}

		var neighbor = state.Counters[0];
		var expected = state.ScratchBytes[4];
		if (decoderState.GetPixelGrid()[neighbor, 7] != expected)
		{
			TryPredict(1, -1, state, decoderState);
		}

		// remaining starts at 1, so it reaches -1 once two of directions 5, 6 and 7 succeed.
		// Direction 7 is therefore skipped when 5 and 6 both succeed, and direction 2 runs only
		// when at most one of the three succeeded.
		var remaining = 1;
		if (blockDecoder.djcb.dbxm(state.ScratchBytes[5], state.GreenChannel) > 0 && TryPredict(5, 1, state, decoderState))
		{
			remaining--;
		}

		if (blockDecoder.djcb.dbxm(state.ScratchBytes[6], state.GreenChannel) > 0 && TryPredict(6, 1, state, decoderState))
		{
			remaining--;
		}

		if (blockDecoder.djcb.dbxm(state.ScratchBytes[7], state.GreenChannel) > 0 && remaining >= 0 && TryPredict(7, 1, state, decoderState))
		{
			remaining--;
		}

		if (remaining >= 0)
		{
			TryPredict(2, -1, state, decoderState);
		}
	}

	/// <summary>
	/// Returns false, writing nothing, when the neighbour's stored sizes differ from this state's
	/// or its header byte is 0 or 2. Otherwise it returns true, even if no cell qualified.
	/// </summary>
	private bool TryPredict(int direction, int sign, EncoderState state, DecoderState6 decoderState)
	{
		var neighbor = state.Counters[direction - 1]; // neighbor tile id
		var halfRows = state.RowCount >> 1;
		var halfColumns = state.ColumnCount >> 1;

		if (decoderState.GetOffsetBuffer()[neighbor] != state.ColumnCount || decoderState.GetIndexBuffer()[neighbor] != state.RowCount ||
			decoderState.GetHeaderBytes()[neighbor] == 2 || decoderState.GetHeaderBytes()[neighbor] == 0)
		{
			return false;
		}

		for (var row = 0; row < halfColumns; ++row)
		{
			for (var column = 0; column < halfRows; ++column)
			{
				var y = 2 * row + 1;
				var x = 2 * column + 1;
				var reference = decoderState.GetCoefficients3D()[neighbor, y, x];
				if (reference > 0)
				{
					int predicted;
					int searched;
					int first;
					int second;
					predicted = (int) blockDecoder.djcb.dbxm(state.ScratchBytes[direction], state.GreenChannel); // predicted MV
					searched = (int) blockDecoder.djcb.dbxm(state.ScratchBytes[direction], decoderState.GetPixelGrid()[neighbor, reference]); // search MV
					// Requiring searched to be in 1..31 keeps Interpolate's reciprocal index off
					// the zero entry.
					if (Math.Abs(predicted) <= 31 && Math.Abs(searched) <= 31 && searched > 0)
					{
						first = decoderState.GetCoefficients4D()[neighbor, y, x, 0];
						second = decoderState.GetCoefficients4D()[neighbor, y, x, 1];

						int[] values;

						values = Interpolate(first, second, predicted * sign, searched);

						// save if conditions are satisfied
						if (UpdateTarget(column, row, sign, values, state))
						{
							// Once the target is valid, directions 1 to 7 are all overwritten at
							// that cell, each with its own dbxm numerator over the same searched
							// value.
							for (var target = 1; target <= 7; ++target)
							{
								var distance = (int) blockDecoder.djcb.dbxm(state.GreenChannel, state.ScratchBytes[target]); // different mv component
								values = Interpolate(first, second, distance, searched);
								GetCoefficients()[target][GetTargetRow()][GetTargetColumn()] = values;
							}
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Returns first and second multiplied by numerator/denominator. For example, first 640,
	/// numerator 2 and denominator 4 give 640*2*4096 = 5242880, which shifted by 14 is 320.
	/// Denominators above 31 use index 31, and each result is limited to ±16383.
	/// </summary>
	private int[] Interpolate(int first, int second, int numerator, int denominator)
	{
		var index = Math.Min(31, denominator);
		var clamped = IntMath2.Clamp(-31, 31, numerator);
		var result = new int[2];
		for (var component = 0; component < 2; ++component)
		{
			var value = IntMath2.RoundShiftSigned((component == 0 ? first : second) * clamped * reciprocals[index], 14);
			result[component] = IntMath2.Clamp(-16383, 16383, value);
		}

		return result;
	}

	/// <summary>
	/// Rows move within ColumnCount/2 with no margin, and columns within RowCount/2 with a margin
	/// of 8. Both targets are set even when the result is invalid.
	/// </summary>
	private bool UpdateTarget(int column, int row, int sign, int[] values, EncoderState state)
	{
		ClampResult result;
		result.IsValid = true;
		SetTargetRow(Offset(row, values[0], sign, state.ColumnCount >> 1, 0, ref result));
		SetTargetColumn(Offset(column, values[1], sign, state.RowCount >> 1, 8, ref result));
		return result.IsValid;
	}

	/// <summary>
	/// The step is delta/64 rounded toward zero, then multiplied by sign, so delta -100 gives -1,
	/// not -2. For example, position 13 with delta 200 becomes 16. That lies outside block 8..15
	/// with margin 0, but inside it with margin 8 if below limit.
	/// </summary>
	private static int Offset(int position, int delta, int sign, int limit, int margin, ref ClampResult result)
	{
		var blockStart = position >> 3 << 3;
		int step;
		if (delta >= 0)
		{
			step = delta >> 6;
		}
		else
		{
			step = -(-delta >> 6);
		}

		position += sign * step;

		// Make sure it is in the right range
		if (position < 0 || position >= limit || position < blockStart - margin || position >= blockStart + 8 + margin)
		{
			result.IsValid = false;
		}

		return position;
	}

	[StructLayout(LayoutKind.Auto)]
	private struct ClampResult
	{
		public bool IsValid;
	}
}
