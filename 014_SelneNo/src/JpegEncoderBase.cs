/*
 * Encodes block data into a BlockChain through a shared EncodingState, with subclasses supplying
 * the row, column, secondary, refinement and cost steps. Encode picks LzEncoder when the state has
 * a spectral table and LzCodec otherwise. It then runs either a single scan into Buffers[0] or a
 * two-pass comparison of Buffers[0] and Buffers[1]. The position chosen along the way is handed
 * back through the ref argument, and a null result means a step failed.
 */
using System.Collections.Generic;

internal abstract partial class JpegEncoderBase
{
	protected sealed partial class EncodingState
	{
		public readonly int Width;

		public readonly int Height;

		public readonly int Stride;

		public readonly IList<int> ComponentIds;

		public readonly int[] SpectralTable;

		public readonly LzMatchFinder Output;

		public readonly bool SingleScan;

		public readonly int Quality;

		public readonly BlockChain[] Buffers;

		public readonly MemoryTracker Callback;

		/// <summary>
		/// Set by the single-scan path or the search, read by later steps and the histograms, and
		/// copied to the caller's ref argument at the end.
		/// </summary>
		private int position;

		public int GetPosition()
		{
			return position;
		}

		public void SetPosition(int value)
		{
			position = value;
		}
	}

	protected abstract bool TryEncodeBlockRow(EncodingState state, int position, bool quantize, BlockChain chain);

	protected abstract bool TryEncodeColumns(EncodingState state, BlockChain chain);

	protected abstract double MeasureCost(EncodingState state, int position, BlockChain chain);

	protected abstract bool TryEncodeSecondary(EncodingState state, BlockChain chain);

	protected abstract bool TryRefine(EncodingState state, BlockChain chain);

	protected JpegEncoderBase()
	{
	}

	public static BlockChain Encode(int width, int height, IList<int> componentIds, int quality, bool singleScan, ref int position, LzMatchFinder output, BlockChain[] buffers, MemoryTracker callback)
	{
		EncodingState state = new EncodingState(width, height, componentIds, quality, singleScan, position, output, buffers, callback);
		JpegEncoderBase encoder = ((state.SpectralTable != null) ? ((JpegEncoderBase)new LzEncoder()) : ((JpegEncoderBase)new LzCodec()));
		return encoder.EncodeWith(state, out position);
	}

	protected int EstimateHeaderSize(int count, bool compact)
	{
		// For count 16, compact gives 6 + 256/128 = 8; otherwise the result is 10.
		return (compact ? 6 : 8) + count * count / 128;
	}

	protected int ClampScale(int quality, int size)
	{
		// Quality above 75 gives the 1048456 cap outright. For 51-75, 26-50 and up to 25, size is
		// shifted left by 8, 6 and 4, so quality 60 with size 100 gives 25600. Results over the
		// cap are cut to it.
		int num = ((quality > 75) ? 1048456 : ((quality > 50) ? (size << 8) : ((quality <= 25) ? (size << 4) : (size << 6))));
		if (num > 1048456)
		{
			return 1048456;
		}
		return num;
	}

	protected int ClampLimit(int value)
	{
		if (value >= 4096)
		{
			return 4096;
		}
		return value;
	}

	protected int ZigZagIndex(int width, int index)
	{
		// Only the first eight rows near the left edge and the first seven near the right edge
		// read CodeTables.zzu plus one; every other index is offset by 120. With width 100, index
		// 205 is row 2, column 5 and reads zzu[35], and index 950 gives 1070.
		int row = index / width;
		int column = index - row * width;
		if (column <= 8 && row < 8)
		{
			return CodeTables.zzu[row * 16 + 8 - column] + 1;
		}
		if (column > width - 8 && row < 7)
		{
			return CodeTables.zzu[(row + 1) * 16 + 8 + (width - column)] + 1;
		}
		return index + 120;
	}

	private BlockChain EncodeWith(EncodingState state, out int position)
	{
		BlockChain result = ((!state.SingleScan) ? EncodeTwoPass(state) : EncodeSingleScan(state));
		position = state.GetPosition();
		return result;
	}

	private BlockChain EncodeSingleScan(EncodingState state)
	{
		BlockChain chain = state.Buffers[0];
		state.SetPosition(0);
		if (!TryEncodeBlockRow(state, 0, true, chain))
		{
			return null;
		}
		RemapIndices(state, chain);
		return chain;
	}

	private BlockChain EncodeTwoPass(EncodingState state)
	{
		BlockChain primary = state.Buffers[0];
		BlockChain secondary = state.Buffers[1];
		if (!SearchPosition(state, primary, out var found))
		{
			return null;
		}
		// found is 0 when the search was skipped, so primary has not been encoded yet. After a
		// real search it was encoded at position 0, and it only needs the secondary pass when a
		// nonzero position won.
		if (found == 0)
		{
			if (!TryEncodeBlockRow(state, state.GetPosition(), false, primary))
			{
				return null;
			}
		}
		else if (state.GetPosition() > 0 && !TryEncodeSecondary(state, primary))
		{
			return null;
		}
		if (!TryEncodeColumns(state, secondary))
		{
			return null;
		}
		HistogramSet2 histogram = new HistogramSet2(state.GetPosition());
		histogram.Initialize(primary, state.GetPosition());
		double primaryCost = histogram.EstimateTotalCost();
		histogram = new HistogramSet2(state.GetPosition());
		histogram.Initialize(secondary, state.GetPosition());
		double secondaryCost = histogram.EstimateTotalCost();
		BlockChain best;
		// Ties go to the column-encoded secondary chain. When primary is cheaper and quality is at
		// least 25, primary is copied over secondary and refined, and the copy replaces it only if
		// strictly cheaper.
		if (primaryCost < secondaryCost)
		{
			bool refine = state.Quality >= 25;
			best = primary;
			if (refine)
			{
				BlockChain candidate = secondary;
				if (!candidate.CopyFrom(primary))
				{
					return null;
				}
				if (TryRefine(state, candidate))
				{
					histogram.Initialize(candidate, state.GetPosition());
					if (histogram.EstimateTotalCost() < primaryCost)
					{
						best = candidate;
					}
				}
			}
		}
		else
		{
			best = secondary;
		}
		RemapIndices(state, best);
		return best;
	}

	private void RemapIndices(EncodingState state, BlockChain chain)
	{
		ChainedListCursor cursor = new ChainedListCursor(chain);
		while (cursor.MoveNext())
		{
			if (cursor.GetCurrent().cbws())
			{
				int index = cursor.GetCurrent().adcg();
				int mapped = ZigZagIndex(state.Width, index);
				cursor.GetCurrent().adch(mapped);
			}
			cursor.Advance();
		}
	}

	private bool SearchPosition(EncodingState state, BlockChain chain, out int found)
	{
		// Each cost is raised by 0.05% per unit of position, so cost 1000 at position 40 counts as
		// 1020. The cheaper end becomes the position and the other bound moves to the midpoint,
		// until neither bound changes. Quality 25 or below skips the search with position 0.
		bool lowDirty = true;
		bool highDirty = true;
		double lowCost = 1E+30;
		double highCost = 1E+30;
		int low = 0;
		int high = ((state.Quality <= 25) ? 0 : state.GetPosition());
		found = 0;
		if (high == 0)
		{
			state.SetPosition(0);
			return true;
		}
		if (!TryEncodeBlockRow(state, low, false, chain))
		{
			return false;
		}
		while (lowDirty || highDirty)
		{
			if (lowDirty)
			{
				lowCost = MeasureCost(state, low, chain);
				lowCost += lowCost * low * 0.0005;
				lowDirty = false;
			}
			if (highDirty)
			{
				highCost = MeasureCost(state, high, chain);
				highCost += highCost * high * 0.0005;
				highDirty = false;
			}
			if (highCost < lowCost)
			{
				int previousLow = low;
				state.SetPosition(high);
				low = (low + high) / 2;
				if (low != previousLow)
				{
					lowDirty = true;
				}
			}
			else
			{
				state.SetPosition(low);
				high = (low + high) / 2;
				if (high != low)
				{
					highDirty = true;
				}
			}
		}
		found = 1;
		return true;
	}
}
