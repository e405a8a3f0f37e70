/*
 * Builds the motion-compensated prediction for one macroblock. PredictMacroblock picks a reference
 * frame by the block's GetAlphaLevel value. It then calls PredictPartition or the luma and chroma
 * helpers according to the block's partition layout. Each helper runs a predictor from the
 * version-chosen table into the current frame's three planes. Reads whose filter margin would
 * leave the frame are first copied into the codecTables work buffer with a 32-byte stride.
 * PredictMacroblock sets currentState and both strides, so it must run before ExchangeBorders,
 * which moves 8-byte runs of the row above the macroblock into per-column border buffers.
 */
using System;
using System.Collections.Generic;

internal sealed class Vp8MacroblockDecoder
{
	private bool filterEnabled;

	private readonly DecoderContext context = new DecoderContext();

	private readonly QuantizerParams quantizerParams;

	/// <summary>
	/// Indexed by each block's GetAlphaLevel value to pick the reference frame.
	/// </summary>
	private readonly DecodingState[] referenceStates;

	private readonly int macroblockRows;

	private readonly int macroblockColumns;

	private readonly int version;

	/// <summary>
	/// Indexed [size][marginY][marginX]: size 0 serves 16-wide luma, 1 serves 8-wide blocks and 2
	/// serves 4-wide blocks.
	/// </summary>
	private readonly Vp8Reconstructor.BlockPredictor[][][] predictors;

	private readonly byte[][] topBorders;

	private readonly Vp8Reconstructor reconstructor;

	private readonly CodecTables codecTables;

	private DecodingState currentState;

	private int lumaStride;

	private int chromaStride;

	private readonly IList<byte> scratchBytes = new byte[40];

	public Vp8MacroblockDecoder(int columns, int rows, bool filterEnabled, DecodingState[] referenceStates, QuantizerParams quantizerParams, int version, byte[][] topBorders, Vp8Reconstructor reconstructor, CodecTables codecTables)
	{
		macroblockColumns = columns;
		macroblockRows = rows;
		this.filterEnabled = filterEnabled;
		this.referenceStates = referenceStates;
		this.quantizerParams = quantizerParams;
		this.version = version;
		this.topBorders = topBorders;
		this.reconstructor = reconstructor;
		this.codecTables = codecTables;
		// Version 0 takes the six-tap predictor set; every other version takes the bilinear set.
		predictors = ((this.version == 0) ? this.reconstructor.GetSixTapPredictors() : this.reconstructor.GetBilinearPredictors());
	}

	public bool IsFilterEnabled()
	{
		return filterEnabled;
	}

	public void SetFilterEnabled(bool value)
	{
		filterEnabled = value;
	}

	public void PredictMacroblock(DecodingState state, int[] offsets, IList<DrawingState2> blocks, int index, int mbX, int mbY)
	{
		currentState = state;
		lumaStride = state.GetOffsets()[0];
		chromaStride = state.GetOffsets()[2];
		// Macroblocks are 16 pixels square, so mbX 3 starts at pixel column 48.
		int x = mbX << 4;
		int y = mbY << 4;
		// Frame size in whole macroblocks of pixels; the helpers test motion-shifted positions
		// against it.
		int width = 16 * macroblockColumns;
		int height = 16 * macroblockRows;
		DecodingState reference = referenceStates[(int)blocks[index].GetAlphaLevel()];
		MotionVector[] vectors = blocks[index].GetPathCache();
		BlockKind2 kind = blocks[index].GetPattern();
		switch (kind)
		{
		// Unknown layouts write no prediction at all.
		default:
			return;
		case BlockKind2.None:
			// One vector, taken from GetClipPath, covers the whole 16x16 block.
			PredictPartition(offsets, reference, x, y, 0, 0, 16, 16, width, height, blocks[index].GetClipPath());
			return;
		case BlockKind2.Split4x4:
		{
			MotionVector chromaVector = MotionVector.CreateEmpty();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					// Sixteen 4x4 luma blocks, each with its own vector at index 4 * row + column,
					// placed 4 rows down and 4 pixels across per step.
					PredictLuma(offsets[0] + 4 * row * lumaStride + column * 4, reference, vectors[4 * row + column], 4 * column + x, 4 * row + y, 4, 4, width, height, lumaStride, predictors[2]);
				}
			}
			// Halving moves positions and frame size to chroma resolution.
			x >>= 1;
			y >>= 1;
			width >>= 1;
			height >>= 1;
			for (int row = 0; row < 2; row++)
			{
				for (int column = 0; column < 2; column++)
				{
					// Each 4x4 chroma block covers a 2x2 group of luma blocks, so its vector sums
					// their four vectors; row 0, column 1 uses entries 2, 3, 6 and 7.
					chromaVector.SetX(blocks[index].GetPathCache()[2 * row * 4 + 2 * column].GetX() + blocks[index].GetPathCache()[2 * row * 4 + 2 * column + 1].GetX() + blocks[index].GetPathCache()[(2 * row + 1) * 4 + 2 * column].GetX() + blocks[index].GetPathCache()[(2 * row + 1) * 4 + 2 * column + 1].GetX());
					chromaVector.SetY(blocks[index].GetPathCache()[2 * row * 4 + 2 * column].GetY() + blocks[index].GetPathCache()[2 * row * 4 + 2 * column + 1].GetY() + blocks[index].GetPathCache()[(2 * row + 1) * 4 + 2 * column].GetY() + blocks[index].GetPathCache()[(2 * row + 1) * 4 + 2 * column + 1].GetY());
					// Divides the sum by 4 with rounding, and the sign term makes ties round away
					// from zero: 2 gives 1, -2 gives -1, 6 gives 2.
					chromaVector.SetX(chromaVector.GetX() + 2 + (chromaVector.GetX() >> 31) >> 2);
					chromaVector.SetY(chromaVector.GetY() + 2 + (chromaVector.GetY() >> 31) >> 2);
					// Version 3 clears the low three bits, leaving a whole chroma pixel offset; 13
					// becomes 8 and -3 becomes -8.
					if (version == 3)
					{
						chromaVector.SetX(chromaVector.GetX() & -8);
						chromaVector.SetY(chromaVector.GetY() & -8);
					}
					PredictChroma(offsets[1] + 4 * row * chromaStride + column * 4, offsets[2] + 4 * row * chromaStride + column * 4, reference, chromaVector, 4 * column + x, 4 * row + y, 4, 4, width, height, chromaStride, predictors[2]);
				}
			}
			return;
		}
		case BlockKind2.Split16x8:
			PredictPartition(offsets, reference, x, y, 0, 0, 16, 8, width, height, vectors[0]);
			PredictPartition(offsets, reference, x, y, 0, 8, 16, 8, width, height, vectors[1]);
			return;
		case BlockKind2.Split8x16:
			PredictPartition(offsets, reference, x, y, 0, 0, 8, 16, width, height, vectors[0]);
			PredictPartition(offsets, reference, x, y, 8, 0, 8, 16, width, height, vectors[1]);
			return;
		case BlockKind2.Split8x8:
			PredictPartition(offsets, reference, x, y, 0, 0, 8, 8, width, height, vectors[0]);
			PredictPartition(offsets, reference, x, y, 8, 0, 8, 8, width, height, vectors[1]);
			PredictPartition(offsets, reference, x, y, 0, 8, 8, 8, width, height, vectors[2]);
			PredictPartition(offsets, reference, x, y, 8, 8, 8, 8, width, height, vectors[3]);
			return;
		}
	}

	/// <summary>
	/// Returns 6 when x and y are both 0, 5 when only x is 0, 4 when only y is 0, and the given
	/// mode otherwise.
	/// </summary>
	private static int CheckDcMode(int mode, int x, int y)
	{
		if (x == 0)
		{
			if (y == 0)
			{
				return 6;
			}
			return 5;
		}
		if (y == 0)
		{
			return 4;
		}
		return mode;
	}

	/// <summary>
	/// needsCopy is only ever set to true, so callers clear it first. Mode 0 becomes 12 when y is 0
	/// and flags a copy when only x is 0. Modes 3 and 7 become 12 when y is 0. Mode 1 flags a copy
	/// when y is 0 and otherwise becomes 13 when x is 0. Mode 8 becomes 13 when x is 0.
	/// </summary>
	private static int CheckSubblockMode(int mode, int x, int y, ref bool needsCopy)
	{
		switch (mode)
		{
		case 0:
			if (x == 0 && y != 0)
			{
				needsCopy = true;
				return mode;
			}
			if (y != 0)
			{
				return mode;
			}
			return 12;
		case 3:
		case 7:
			if (y != 0)
			{
				return mode;
			}
			return 12;
		case 1:
			if (y == 0)
			{
				needsCopy = true;
				return mode;
			}
			if (x != 0)
			{
				return mode;
			}
			return 13;
		case 8:
			if (x != 0)
			{
				return mode;
			}
			return 13;
		case 9:
			return CheckSubblockDcMode(mode, x, y);
		// These four keep their mode but flag a copy when x or y is 0.
		case 2:
		case 4:
		case 5:
		case 6:
			if (y == 0 || x == 0)
			{
				needsCopy = true;
			}
			return mode;
		default:
			return mode;
		}
	}

	/// <summary>
	/// Mode 0 goes to CheckDcMode and mode 3 to CheckTrueMotionMode; mode 2 becomes 7 when y is 0,
	/// and mode 1 becomes 8 when x is 0.
	/// </summary>
	private static int CheckBlockMode(int mode, int x, int y)
	{
		switch (mode)
		{
		case 0:
			return CheckDcMode(mode, x, y);
		case 2:
			if (y != 0)
			{
				return mode;
			}
			return 7;
		case 1:
			if (x != 0)
			{
				return mode;
			}
			return 8;
		case 3:
			return CheckTrueMotionMode(mode, x, y);
		default:
			return mode;
		}
	}

	/// <summary>
	/// Returns 13 when x and y are both 0, 10 when only x is 0, 14 when only y is 0.
	/// </summary>
	private static int CheckSubblockDcMode(int mode, int x, int y)
	{
		if (x == 0)
		{
			if (y == 0)
			{
				return 13;
			}
			return 10;
		}
		if (y == 0)
		{
			return 14;
		}
		return mode;
	}

	/// <summary>
	/// Returns 8 when x and y are both 0, 2 when only x is 0, 1 when only y is 0.
	/// </summary>
	private static int CheckTrueMotionMode(int mode, int x, int y)
	{
		if (x == 0)
		{
			if (y == 0)
			{
				return 8;
			}
			return 2;
		}
		if (y == 0)
		{
			return 1;
		}
		return mode;
	}

	/// <summary>
	/// history[0] holds the last value and history[1] a repeat count; past 3 repeats the last value
	/// is added to current[0] and 1 is returned. A zero or a sign change resets the count, and an
	/// equal value raises it. Example: history {5, 4} with current {2} yields 7 and returns 1, and
	/// the count stays 4.
	/// </summary>
	private int UpdateRepeat(short[] current, short[] history)
	{
		short value = current[0];
		int result = 0;
		if (history[1] > 3)
		{
			value += history[0];
			result = 1;
		}
		if (history[0] == 0 || value == 0 || (history[0] ^ value) >> 31 != 0)
		{
			history[0] = value;
			current[0] = value;
			history[1] = 0;
		}
		else
		{
			if (history[0] == value)
			{
				history[1]++;
			}
			history[0] = value;
			current[0] = value;
		}
		return result;
	}

	private void PredictChroma(int uOffset, int vOffset, DecodingState reference, MotionVector vector, int x, int y, int blockWidth, int blockHeight, int width, int height, int stride, Vp8Reconstructor.BlockPredictor[][] blockPredictors)
	{
		int marginX = 0;
		int marginY = 0;
		IList<byte> uSource = reference.GetBuffers()[1];
		IList<byte> vSource = reference.GetBuffers()[2];
		int uSourceOffset = 0;
		int vSourceOffset = 0;
		if (FrameDecoder2.PackVector(vector) != 0)
		{
			// Chroma vectors are in eighth-pixel units: the low three bits are the fraction and
			// the shift the whole step, so -11 splits into -2 pixels plus 5/8.
			int fractionX = vector.GetX() & 7;
			marginX = ArithmeticTables.SubpelIndices[0][fractionX];
			int fractionY = vector.GetY() & 7;
			marginY = ArithmeticTables.SubpelIndices[0][fractionY];
			x += vector.GetX() >> 3;
			y += vector.GetY() >> 3;
			uSourceOffset = y * stride + x;
			vSourceOffset = y * stride + x;
			// By fraction, SubpelIndices[0] gives the margin needed before the block, [2] the
			// margin after it and [1] the extra size; if that footprint leaves the frame, the
			// source is copied into the work buffer first.
			if (x < marginX || x >= width - blockWidth - ArithmeticTables.SubpelIndices[2][fractionX] || y < marginY || y >= height - blockHeight - ArithmeticTables.SubpelIndices[2][fractionY])
			{
				ImageBlitter.BlitRegion(codecTables.GetWorkBuffer(), uSourceOffset - marginY * stride - marginX, uSource, 32, stride, blockWidth + ArithmeticTables.SubpelIndices[1][fractionX], blockHeight + ArithmeticTables.SubpelIndices[1][fractionY], x - marginX, y - marginY, width, height);
				uSource = codecTables.GetWorkBuffer();
				// In the 32-stride copy the block origin sits after the margin rows and columns.
				uSourceOffset = marginX + 32 * marginY;
				blockPredictors[marginY][marginX](currentState.GetBuffers()[1], uOffset, stride, uSource, uSourceOffset, 32, blockHeight, fractionX, fractionY);
				// U is predicted before V is copied, because both reuse the single work buffer.
				ImageBlitter.BlitRegion(codecTables.GetWorkBuffer(), vSourceOffset - marginY * stride - marginX, vSource, 32, stride, blockWidth + ArithmeticTables.SubpelIndices[1][fractionX], blockHeight + ArithmeticTables.SubpelIndices[1][fractionY], x - marginX, y - marginY, width, height);
				vSource = codecTables.GetWorkBuffer();
				vSourceOffset = marginX + 32 * marginY;
				blockPredictors[marginY][marginX](currentState.GetBuffers()[2], vOffset, stride, vSource, vSourceOffset, 32, blockHeight, fractionX, fractionY);
			}
			else
			{
				blockPredictors[marginY][marginX](currentState.GetBuffers()[1], uOffset, stride, uSource, uSourceOffset, stride, blockHeight, fractionX, fractionY);
				blockPredictors[marginY][marginX](currentState.GetBuffers()[2], vOffset, stride, vSource, vSourceOffset, stride, blockHeight, fractionX, fractionY);
			}
		}
		else
		{
			// A zero vector reads straight from the co-located position with no fraction.
			blockPredictors[0][0](currentState.GetBuffers()[1], uOffset, stride, uSource, uSourceOffset + y * stride + x, stride, blockHeight, 0, 0);
			blockPredictors[0][0](currentState.GetBuffers()[2], vOffset, stride, vSource, vSourceOffset + y * stride + x, stride, blockHeight, 0, 0);
		}
	}

	private void PredictLuma(int destinationOffset, DecodingState reference, MotionVector vector, int x, int y, int blockWidth, int blockHeight, int width, int height, int stride, Vp8Reconstructor.BlockPredictor[][] blockPredictors)
	{
		int marginX = 0;
		int marginY = 0;
		int sourceOffset = 0;
		IList<byte> source = reference.GetBuffers()[0];
		if (FrameDecoder2.PackVector(vector) != 0)
		{
			int sourceStride = stride;
			// Luma vectors are in quarter-pixel units, so doubling gives the eighth-pixel
			// fraction; 5 becomes 1 whole pixel with fraction 2, that is 1.25.
			int fractionX = vector.GetX() << 1 & 7;
			marginX = ArithmeticTables.SubpelIndices[0][fractionX];
			int fractionY = vector.GetY() << 1 & 7;
			marginY = ArithmeticTables.SubpelIndices[0][fractionY];
			x += vector.GetX() >> 2;
			y += vector.GetY() >> 2;
			sourceOffset = y * stride + x;
			if (x < marginX || x >= width - blockWidth - ArithmeticTables.SubpelIndices[2][fractionX] || y < marginY || y >= height - blockHeight - ArithmeticTables.SubpelIndices[2][fractionY])
			{
				ImageBlitter.BlitRegion(codecTables.GetWorkBuffer(), sourceOffset - marginY * stride - marginX, source, 32, stride, blockWidth + ArithmeticTables.SubpelIndices[1][fractionX], blockHeight + ArithmeticTables.SubpelIndices[1][fractionY], x - marginX, y - marginY, width, height);
				source = codecTables.GetWorkBuffer();
				sourceOffset = marginX + 32 * marginY;
				// Only the work-buffer copy uses stride 32; otherwise the reference plane is read
				// with the frame stride.
				sourceStride = 32;
			}
			blockPredictors[marginY][marginX](currentState.GetBuffers()[0], destinationOffset, stride, source, sourceOffset, sourceStride, blockHeight, fractionX, fractionY);
		}
		else
		{
			blockPredictors[0][0](currentState.GetBuffers()[0], destinationOffset, stride, source, sourceOffset + y * stride + x, stride, blockHeight, 0, 0);
		}
	}

	private void PredictPartition(int[] offsets, DecodingState reference, int x, int y, int blockX, int blockY, int blockWidth, int blockHeight, int width, int height, MotionVector vector)
	{
		MotionVector chromaVector = vector;
		// predictors[0] serves 16-wide luma and predictors[1] 8-wide; luma runs before the version
		// 3 masking, so it uses the unmasked vector.
		PredictLuma(offsets[0] + blockY * lumaStride + blockX, reference, vector, x + blockX, y + blockY, blockWidth, blockHeight, width, height, lumaStride, predictors[Convert.ToByte(blockWidth == 8)]);
		if (version == 3)
		{
			chromaVector.SetX(chromaVector.GetX() & -8);
			chromaVector.SetY(chromaVector.GetY() & -8);
		}
		// The same vector serves chroma, since quarter-pixel luma units equal eighth-pixel units
		// at half resolution; an 8-wide partition at blockX 8 becomes blockX 4 and width 4, which
		// picks predictors[2].
		x >>= 1;
		y >>= 1;
		blockX >>= 1;
		blockY >>= 1;
		width >>= 1;
		height >>= 1;
		blockWidth >>= 1;
		blockHeight >>= 1;
		PredictChroma(offsets[1] + blockY * chromaStride + blockX, offsets[2] + blockY * chromaStride + blockX, reference, chromaVector, x + blockX, y + blockY, blockWidth, blockHeight, width, height, chromaStride, predictors[1 + Convert.ToByte(blockWidth == 4)]);
	}

	private static void CopyBorder(byte[] border, IList<byte> source, int borderOffset, int sourceOffset, bool swap)
	{
		// Each guard returns silently unless 8 bytes fit in both border and source at the given
		// offsets.
		if (borderOffset < 0)
		{
			return;
		}
		if (sourceOffset < 0)
		{
			return;
		}
		if (sourceOffset + 8 > source.Count)
		{
			return;
		}
		if (borderOffset + 8 > border.Length)
		{
			return;
		}
		// swap selects MathUtils.ReplaceBytes over ArrayCopier.CopyList for the same 8-byte range.
		if (swap)
		{
			MathUtils.ReplaceBytes(border, source, borderOffset, sourceOffset, 8);
		}
		else
		{
			ArrayCopier.CopyList(border, borderOffset, source, sourceOffset, 8L);
		}
	}

	private void ExchangeBorders(byte[][] borders, int column, int lumaOffset, int uOffset, int vOffset, int mbX, int mbY, bool swap)
	{
		// Offsets move up one row, so every copy touches the row just above this macroblock.
		int previous = column - 1;
		lumaOffset -= lumaStride;
		uOffset -= chromaStride;
		vOffset -= chromaStride;
		// Border buffers hold luma at bytes 0..15 and the two chroma planes at 16 and 24; the
		// previous column's second luma half takes the 8 pixels left of this macroblock.
		CopyBorder(borders[previous], currentState.GetBuffers()[0], 8, lumaOffset - 8, swap);
		CopyBorder(borders[column], currentState.GetBuffers()[0], 0, lumaOffset, swap);
		CopyBorder(borders[column], currentState.GetBuffers()[0], 8, lumaOffset + 8, true);
		// The last macroblock column has no right neighbour entry to fill.
		if (mbX < macroblockColumns - 1)
		{
			CopyBorder(borders[column + 1], currentState.GetBuffers()[0], 0, lumaOffset + 16, true);
		}
		// Chroma rows are exchanged unless the simple filter is on, in which case only the first
		// macroblock row does it.
		if (!quantizerParams.IsSimpleFilter() || mbY == 0)
		{
			CopyBorder(borders[previous], currentState.GetBuffers()[1], 16, uOffset - 8, swap);
			CopyBorder(borders[previous], currentState.GetBuffers()[2], 24, vOffset - 8, swap);
			CopyBorder(borders[column], currentState.GetBuffers()[1], 16, uOffset, true);
			CopyBorder(borders[column], currentState.GetBuffers()[2], 24, vOffset, true);
		}
	}
}
