/*
 * Applies a direction-adaptive smoothing filter to a decoded frame in 8x8 luma blocks, with
 * matching subsampled chroma blocks. Allocate must run first, because it creates the working
 * planes given to the decoder and the output grid that ProcessBlocks returns. ProcessBlocks looks
 * up a strength index per block and calls FilterBlock. FilterBlock copies the block unchanged into
 * the output, then, unless the block is switched off or fully skipped, estimates its dominant
 * direction with FindDirection and runs FilterPlane for each plane. Filtering reads only the
 * decoder's planes and writes only the output, so every block sees unfiltered neighbours.
 */
using System;

internal sealed class BlockDeblocker
{
	private readonly BlockDecoder2 decoder;

	private bool neighborAvailable;

	private PaddedGrid3D<int> output;

	/// <summary>
	/// Maps the luma direction to a chroma direction, indexed by horizontal subsampling, then
	/// vertical subsampling, then direction; the [0,0] and [1,1] rows map each direction to itself.
	/// </summary>
	private readonly int[,,] chromaDirections = new int[2, 2, 8]
	{
		{
			{ 0, 1, 2, 3, 4, 5, 6, 7 },
			{ 1, 2, 2, 2, 3, 4, 6, 0 }
		},
		{
			{ 7, 0, 2, 4, 5, 6, 6, 6 },
			{ 0, 1, 2, 3, 4, 5, 6, 7 }
		}
	};

	/// <summary>
	/// Weight for a squared line sum in FindDirection, indexed by the number of pixels on that
	/// line; entry n times n is 840 for every n from 1 to 8, so short and long lines count alike.
	/// </summary>
	private readonly int[] divisorTable = new int[9] { 0, 840, 420, 280, 210, 168, 140, 120, 105 };

	/// <summary>
	/// Primary tap weights: the row is picked by the parity of the unscaled primary strength, the
	/// column by tap distance k (0 or 1).
	/// </summary>
	private readonly int[,] primaryTaps = new int[2, 2]
	{
		{ 4, 2 },
		{ 3, 3 }
	};

	private readonly int[,] secondaryTaps = new int[2, 2]
	{
		{ 2, 1 },
		{ 2, 1 }
	};

	/// <summary>
	/// Row and column step for each of the eight directions at distances k = 0 and 1; GetTap
	/// multiplies them by the sign to reach both sides of the pixel, so direction 2 steps along a
	/// row and direction 6 down a column.
	/// </summary>
	private readonly int[,,] directionOffsets = new int[8, 2, 2]
	{
		{
			{ -1, 1 },
			{ -2, 2 }
		},
		{
			{ 0, 1 },
			{ -1, 2 }
		},
		{
			{ 0, 1 },
			{ 0, 2 }
		},
		{
			{ 0, 1 },
			{ 1, 2 }
		},
		{
			{ 1, 1 },
			{ 2, 2 }
		},
		{
			{ 1, 0 },
			{ 2, 1 }
		},
		{
			{ 1, 0 },
			{ 2, 0 }
		},
		{
			{ 1, 0 },
			{ 2, -1 }
		}
	};

	public BlockDeblocker(BlockDecoder2 decoder)
	{
		this.decoder = decoder;
	}

	/// <summary>
	/// Loop variables count 4x4-pixel units; the outer bound is state.ColumnCount and the inner one
	/// state.RowCount as written. The returned grid exists only after Allocate.
	/// </summary>
	public PaddedGrid3D<int> ProcessBlocks(PaddedGrid3D<int> planes, BlockFrame frame, EncoderState state, LayerChannelState layerState)
	{
		decoder.SetPlanes(planes);
		int step = BlockGeometry.GetBlockSteps()[3];
		// Clearing the low bits of the unit coordinates makes nearby units share one strength
		// entry in signedGrid.
		int mask = ~(BlockGeometry.GetBlockSteps()[12] - 1);
		for (int row = 0; row < state.ColumnCount; row += step)
		{
			for (int col = 0; col < state.RowCount; col += step)
			{
				int maskedRow = row & mask;
				int maskedCol = col & mask;
				int strengthIndex = layerState.signedGrid[maskedRow, maskedCol];
				this.FilterBlock(row, col, strengthIndex, frame, state);
			}
		}
		return this.output;
	}

	public void Allocate(int width, int height, int depth)
	{
		decoder.SetPlanes(new PaddedGrid3D<int>(depth, height, width, 1, false, false));
		this.output = new PaddedGrid3D<int>(depth, height, width, 1, false, false);
		decoder.GetLineBuffers().SetLine(new int[width + height]);
		decoder.GetLineBuffers().SetRows(new int[height][]);
		for (int i = 0; i < height; i++)
		{
			decoder.GetLineBuffers().GetRows()[i] = new int[width];
		}
	}

	private void FilterBlock(int row, int col, int strengthIndex, BlockFrame frame, EncoderState state)
	{
		// Converts units to pixels: row 2, col 4 gives a block over rows 8..15 and columns 16..23.
		int rowStart = row << 2;
		int rowEnd = rowStart + 8;
		int colStart = col << 2;
		int colEnd = colStart + 8;
		for (int i = rowStart; i < rowEnd; i++)
		{
			for (int j = colStart; j < colEnd; j++)
			{
				this.output[0, i, j] = decoder.GetPlanes()[0, i, j];
			}
		}
		// Chroma bounds are shifted by the subsampling, so with both shifts at 1 the same block
		// covers chroma rows 4..7 and columns 8..11.
		if (frame.Format.PlaneCount > 1)
		{
			rowStart >>= frame.Format.SubsamplingY;
			rowEnd >>= frame.Format.SubsamplingY;
			colStart >>= frame.Format.SubsamplingX;
			colEnd >>= frame.Format.SubsamplingX;
			for (int k = rowStart; k < rowEnd; k++)
			{
				for (int l = colStart; l < colEnd; l++)
				{
					this.output[1, k, l] = decoder.GetPlanes()[1, k, l];
					this.output[2, k, l] = decoder.GetPlanes()[2, k, l];
				}
			}
		}
		// The copy above runs first, so blocks that return here still appear, unfiltered, in the
		// output.
		if (strengthIndex == -1)
		{
			return;
		}
		int bitDepthShift = frame.Format.GetBitDepth() - 8;
		// The 8x8 block spans four 4x4 units; it stays unfiltered only when all four have a
		// positive mask entry.
		if (state.GetMaskMatrix()[row, col] > 0 && state.GetMaskMatrix()[row + 1, col] > 0 && state.GetMaskMatrix()[row, col + 1] > 0 && state.GetMaskMatrix()[row + 1, col + 1] > 0)
		{
			return;
		}
		this.FindDirection(row, col, out int direction, out int variance, frame);
		// Strengths are given for 8-bit samples and scaled up by the bit depth, e.g. times 4 at 10
		// bits.
		int primary = state.ImageCodec.YPrimaryStrengths[strengthIndex] << bitDepthShift;
		int secondary = state.ImageCodec.YSecondaryStrengths[strengthIndex] << bitDepthShift;
		int filterDirection = ((primary == 0) ? 0 : direction);
		// The primary strength is rescaled by block variance: variance 1000 gives 1000>>6 = 15 and
		// floor log2 3, so a strength of 8 becomes (8*7+8)>>4 = 4; zero variance disables the
		// primary taps.
		int adjustment = ((variance >> 6 > 0) ? Math.Min(IntMath2.GetFloorLog2(variance >> 6), 12) : 0);
		primary = ((variance != 0) ? ((primary * (4 + adjustment) + 8) >> 4) : 0);
		int damping = state.ImageCodec.Damping + bitDepthShift;
		this.FilterPlane(0, row, col, primary, secondary, damping, filterDirection, frame, state);
		if (frame.Format.PlaneCount == 1)
		{
			return;
		}
		primary = state.ImageCodec.UvPrimaryStrengths[strengthIndex] << bitDepthShift;
		secondary = state.ImageCodec.UvSecondaryStrengths[strengthIndex] << bitDepthShift;
		// Chroma reuses the luma direction, remapped for the subsampling layout, and uses a
		// damping one lower than luma.
		filterDirection = ((primary == 0) ? 0 : this.chromaDirections[frame.Format.SubsamplingX, frame.Format.SubsamplingY, direction]);
		damping = state.ImageCodec.Damping + bitDepthShift - 1;
		this.FilterPlane(1, row, col, primary, secondary, damping, filterDirection, frame, state);
		this.FilterPlane(2, row, col, primary, secondary, damping, filterDirection, frame, state);
	}

	/// <summary>
	/// Projects the 8x8 luma block onto eight directions: partials[d, line] sums the pixels on each
	/// line of direction d, and the cost of d is the weighted sum of its squared line sums. Samples
	/// are first reduced to 8 bits and centred on zero, so flat blocks give small sums.
	/// </summary>
	private void FindDirection(int row, int col, out int direction, out int variance, BlockFrame frame)
	{
		int[,] partials = new int[8, 15];
		int[] costs = new int[8];
		int bestCost = 0;
		direction = 0;
		int colStart = col << 2;
		int rowStart = row << 2;
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				int pixel = (decoder.GetPlanes()[0, rowStart + i, colStart + j] >> frame.Format.GetBitDepth() - 8) - 128;
				partials[0, i + j] += pixel;
				partials[1, i + j / 2] += pixel;
				partials[2, i] += pixel;
				partials[3, 3 + i - j / 2] += pixel;
				partials[4, 7 + i - j] += pixel;
				partials[5, 3 - i / 2 + j] += pixel;
				partials[6, j] += pixel;
				partials[7, i / 2 + j] += pixel;
			}
		}
		// Directions 2 and 6 have eight lines of eight pixels each, so every line gets the same
		// weight.
		for (int m = 0; m < 8; m++)
		{
			costs[2] += partials[2, m] * partials[2, m];
			costs[6] += partials[6, m] * partials[6, m];
		}
		costs[2] *= this.divisorTable[8];
		costs[6] *= this.divisorTable[8];
		for (int k = 0; k < 7; k++)
		{
			costs[0] += (partials[0, k] * partials[0, k] + partials[0, 14 - k] * partials[0, 14 - k]) * this.divisorTable[k + 1];
			costs[4] += (partials[4, k] * partials[4, k] + partials[4, 14 - k] * partials[4, 14 - k]) * this.divisorTable[k + 1];
		}
		costs[0] += partials[0, 7] * partials[0, 7] * this.divisorTable[8];
		costs[4] += partials[4, 7] * partials[4, 7] * this.divisorTable[8];
		for (int d = 1; d < 8; d += 2)
		{
			for (int m = 0; m < 5; m++)
			{
				costs[d] += partials[d, m + 3] * partials[d, m + 3];
			}
			costs[d] *= this.divisorTable[8];
			for (int n = 0; n < 3; n++)
			{
				costs[d] += (partials[d, n] * partials[d, n] + partials[d, 10 - n] * partials[d, 10 - n]) * this.divisorTable[2 * n + 2];
			}
		}
		// The strict comparison keeps the lowest index on ties, and all-zero costs leave direction
		// 0.
		for (int d = 0; d < 8; d++)
		{
			if (costs[d] > bestCost)
			{
				bestCost = costs[d];
				direction = d;
			}
		}
		// Subtraction binds tighter than the shift, so this is (best cost minus the cost of the
		// perpendicular direction) >> 10.
		variance = bestCost - costs[(direction + 4) & 7] >> 10;
	}

	/// <summary>
	/// Each pixel gets a weighted sum of constrained differences to two primary taps per side along
	/// the direction and to secondary taps along the direction ±2. The result is then clamped to
	/// the range spanned by the pixel and its available taps.
	/// </summary>
	private void FilterPlane(int plane, int row, int col, int primary, int secondary, int damping, int direction, BlockFrame frame, EncoderState state)
	{
		int bitDepthShift = frame.Format.GetBitDepth() - 8;
		int xShift = ((plane > 0) ? frame.Format.SubsamplingX : 0);
		int yShift = ((plane > 0) ? frame.Format.SubsamplingY : 0);
		int x0 = col * 4 >> xShift;
		int y0 = row * 4 >> yShift;
		int width = 8 >> xShift;
		int height = 8 >> yShift;
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				int sum = 0;
				int pixel = decoder.GetPlanes()[plane, y0 + i, x0 + j];
				int max = pixel;
				int min = pixel;
				for (int k = 0; k < 2; k++)
				{
					for (int sign = -1; sign <= 1; sign += 2)
					{
						// GetTap reports availability through neighborAvailable, so the flag must
						// be read right after each call; an unavailable tap adds nothing and does
						// not widen min or max.
						int primaryTap = this.GetTap(plane, x0, y0, i, j, direction, k, sign, xShift, yShift, state);
						if (this.neighborAvailable)
						{
							// Even unscaled primary strengths weight the taps 4 then 2 for k = 0,
							// 1; odd strengths weight them 3 and 3.
							sum += this.primaryTaps[(primary >> bitDepthShift) & 1, k] * this.Constrain(primaryTap - pixel, primary, damping);
							max = Math.Max(primaryTap, max);
							min = Math.Min(primaryTap, min);
						}
						for (int offset = -2; offset <= 2; offset += 4)
						{
							// Adding ±2 and masking with 7 wraps the secondary directions, e.g.
							// direction 1 uses 7 and 3.
							int secondaryTap = this.GetTap(plane, x0, y0, i, j, (direction + offset) & 7, k, sign, xShift, yShift, state);
							if (this.neighborAvailable)
							{
								sum += this.secondaryTaps[(primary >> bitDepthShift) & 1, k] * this.Constrain(secondaryTap - pixel, secondary, damping);
								max = Math.Max(secondaryTap, max);
								min = Math.Min(secondaryTap, min);
							}
						}
					}
				}
				// Rounds sum/16 to the nearest value with halves away from zero: sum 8 adds 1, sum
				// -8 gives (8-8-1)>>4 = -1, and sums from -7 to 7 add 0.
				this.output[plane, y0 + i, x0 + j] = IntMath2.Clamp(min, max, pixel + ((8 + sum - ((sum < 0) ? 1 : 0)) >> 4));
			}
		}
	}

	/// <summary>
	/// Limits a difference to the threshold and shrinks that limit as the difference grows. With
	/// threshold 4 and damping 6 the shift is 4, so 2 stays 2, 20 becomes 3 and 70 becomes 0; the
	/// sign is restored afterwards.
	/// </summary>
	private int Constrain(int difference, int threshold, int damping)
	{
		if (threshold == 0)
		{
			return 0;
		}
		int shift = Math.Max(0, damping - IntMath2.GetFloorLog2(threshold));
		return ((difference < 0) ? (-1) : 1) * IntMath2.Clamp(0, Math.Abs(difference), threshold - (Math.Abs(difference) >> shift));
	}

	/// <summary>
	/// Tap coordinates are mapped back to luma 4x4 units (scaled up by the subsampling, divided by
	/// 4) for the bounds check; out-of-bounds taps return 0 and clear neighborAvailable.
	/// </summary>
	private int GetTap(int plane, int x0, int y0, int i, int j, int direction, int k, int sign, int xShift, int yShift, EncoderState state)
	{
		int tapRow = y0 + i + sign * this.directionOffsets[direction, k, 0];
		int tapCol = x0 + j + sign * this.directionOffsets[direction, k, 1];
		int blockRow = tapRow << yShift >> 2;
		int blockCol = tapCol << xShift >> 2;
		if (state.IsInBounds(blockRow, blockCol))
		{
			this.neighborAvailable = true;
			return decoder.GetPlanes()[plane, tapRow, tapCol];
		}
		this.neighborAvailable = false;
		return 0;
	}
}
