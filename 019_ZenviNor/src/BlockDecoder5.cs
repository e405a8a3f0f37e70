/// <summary>
/// Reconstructs the inter-predicted pixels of one 16x16 macroblock and its two half-resolution
/// chroma planes from a reference frame chosen by the block's mode. ReconstructMacroblock stores
/// the destination frame and its strides in fields, then splits the macroblock by its partitioning
/// and sends each part through PredictPartition, or straight to PredictLuma and PredictChroma.
/// Those helpers split each motion vector into a whole step and a fraction, and pick a filter from
/// the predictor table by block width and sub-pixel margins. When the filter's footprint would
/// leave the frame, they read from an edge-extended copy in a scratch buffer with a stride of 32.
/// The mode selectors, the DC predictor and the border exchange are separate helpers.
/// </summary>
internal sealed class BlockDecoder5
{
	private bool enabled;

	private readonly BlockTransforms transforms;

	private readonly ScanContext[] referenceFrames;

	private readonly int heightInBlocks;

	private readonly int widthInBlocks;

	private readonly int version;

	/// <summary>
	/// Indexed [widthClass][marginY][marginX], where the width class is 0 for 16-pixel blocks, 1
	/// for 8 and 2 for 4, as chosen in PredictPartition and the 4x4 split.
	/// </summary>
	private readonly FilterBank.BlockPredictor[][][] predictors;

	private readonly byte[][] edgeRows;

	private readonly FilterBank filterBank;

	private readonly DecoderTables2 tables;

	/// <summary>
	/// The predict and border helpers write into this frame's planes, but only
	/// ReconstructMacroblock assigns it, so that method must run first for each frame.
	/// </summary>
	private ScanContext currentFrame;

	private int lumaStride;

	private int chromaStride;

	private readonly ScratchPad scratch = new ScratchPad();

	public BlockDecoder5(int widthInBlocks, int heightInBlocks, bool enabled, ScanContext[] referenceFrames, BlockTransforms transforms, int version, byte[][] edgeRows, FilterBank filterBank, DecoderTables2 tables)
	{
		this.widthInBlocks = widthInBlocks;
		this.heightInBlocks = heightInBlocks;
		this.enabled = enabled;
		this.referenceFrames = referenceFrames;
		this.transforms = transforms;
		this.version = version;
		this.edgeRows = edgeRows;
		this.filterBank = filterBank;
		this.tables = tables;
		// Version 0 selects the six-tap filters, and any other version selects the bilinear ones.
		predictors = ((this.version != 0) ? this.filterBank.GetBilinearPredictors() : this.filterBank.GetSixTapPredictors());
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public void ReconstructMacroblock(ScanContext frame, int[] offsets, System.Collections.Generic.IList<DecoderState> blocks, int index, int blockX, int blockY)
	{
		// These fields must be set before any prediction below, because the predictions write into
		// this frame and step rows by these strides; U and V share the stride at index 2.
		currentFrame = frame;
		lumaStride = frame.GetStrides()[0];
		chromaStride = frame.GetStrides()[2];
		// This is the macroblock's pixel origin: block (3, 2) starts at luma (48, 32).
		int x = blockX << 4;
		int y = blockY << 4;
		int frameWidth = 16 * widthInBlocks;
		int frameHeight = 16 * heightInBlocks;
		// The block's mode, cast to int, indexes the reference frame array directly.
		ScanContext reference = referenceFrames[(int)blocks[index].GetMode()];
		Dimensions7[] vectors = blocks[index].GetEntries();
		CipherConfig partitioning = blocks[index].GetParameters();
		switch (partitioning)
		{
		case CipherConfig.Split16x8:
			PredictPartition(offsets, reference, x, y, 0, 0, 16, 8, frameWidth, frameHeight, vectors[0]);
			PredictPartition(offsets, reference, x, y, 0, 8, 16, 8, frameWidth, frameHeight, vectors[1]);
			break;
		case CipherConfig.Whole:
			// The whole-block case takes its vector from the block itself rather than from the
			// entries array.
			PredictPartition(offsets, reference, x, y, 0, 0, 16, 16, frameWidth, frameHeight, blocks[index].__n68fe2e3fb583cd1656aafe3a());
			break;
		case CipherConfig.Split4x4:
		{
			Dimensions7 chromaVector = Dimensions7.Empty();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					// The sixteen 4x4 luma parts are handled in raster order; each uses its own
					// vector entry 4*row+column and the 4-wide filters at predictors[2].
					PredictLuma(offsets[0] + 4 * row * lumaStride + column * 4, reference, vectors[4 * row + column], 4 * column + x, 4 * row + y, 4, 4, frameWidth, frameHeight, lumaStride, predictors[2]);
				}
			}
			// The origin and frame size are halved for the chroma planes, which have half the
			// resolution in each direction.
			x >>= 1;
			y >>= 1;
			frameWidth >>= 1;
			frameHeight >>= 1;
			for (int row = 0; row < 2; row++)
			{
				for (int column = 0; column < 2; column++)
				{
					// Each chroma 4x4 covers a 2x2 group of luma parts; for row 1, column 0 the
					// summed entries are 8, 9, 12 and 13.
					chromaVector.SetWidth(blocks[index].GetEntries()[2 * row * 4 + 2 * column].GetWidth() + blocks[index].GetEntries()[2 * row * 4 + 2 * column + 1].GetWidth() + blocks[index].GetEntries()[(2 * row + 1) * 4 + 2 * column].GetWidth() + blocks[index].GetEntries()[(2 * row + 1) * 4 + 2 * column + 1].GetWidth());
					chromaVector.SetHeight(blocks[index].GetEntries()[2 * row * 4 + 2 * column].GetHeight() + blocks[index].GetEntries()[2 * row * 4 + 2 * column + 1].GetHeight() + blocks[index].GetEntries()[(2 * row + 1) * 4 + 2 * column].GetHeight() + blocks[index].GetEntries()[(2 * row + 1) * 4 + 2 * column + 1].GetHeight());
					// Shift binds looser than addition, so this computes (sum + 2 + sign) >> 2, a
					// rounded average of the four vectors that is symmetric about zero: a sum of
					// 10 gives 12 >> 2 = 3, and a sum of -10 gives -9 >> 2 = -3. The result, in
					// luma quarter units at full resolution, is read by PredictChroma as eighth
					// units at half resolution.
					chromaVector.SetWidth(chromaVector.GetWidth() + 2 + (chromaVector.GetWidth() >> 31) >> 2);
					chromaVector.SetHeight(chromaVector.GetHeight() + 2 + (chromaVector.GetHeight() >> 31) >> 2);
					// Version 3 clears the low three bits, which leaves a whole-pixel chroma step:
					// 13 becomes 8 and -5 becomes -8.
					if (version == 3)
					{
						chromaVector.SetWidth(chromaVector.GetWidth() & -8);
						chromaVector.SetHeight(chromaVector.GetHeight() & -8);
					}
					PredictChroma(offsets[1] + 4 * row * chromaStride + column * 4, offsets[2] + 4 * row * chromaStride + column * 4, reference, chromaVector, 4 * column + x, 4 * row + y, 4, 4, frameWidth, frameHeight, chromaStride, predictors[2]);
				}
			}
			break;
		}
		case CipherConfig.Split8x16:
			PredictPartition(offsets, reference, x, y, 0, 0, 8, 16, frameWidth, frameHeight, vectors[0]);
			PredictPartition(offsets, reference, x, y, 8, 0, 8, 16, frameWidth, frameHeight, vectors[1]);
			break;
		case CipherConfig.Split8x8:
			PredictPartition(offsets, reference, x, y, 0, 0, 8, 8, frameWidth, frameHeight, vectors[0]);
			PredictPartition(offsets, reference, x, y, 8, 0, 8, 8, frameWidth, frameHeight, vectors[1]);
			PredictPartition(offsets, reference, x, y, 0, 8, 8, 8, frameWidth, frameHeight, vectors[2]);
			PredictPartition(offsets, reference, x, y, 8, 8, 8, 8, frameWidth, frameHeight, vectors[3]);
			break;
		}
	}

	/// <summary>
	/// Returns 6 at column 0, row 0; 5 elsewhere in column 0; 4 elsewhere in row 0; and the given
	/// mode for interior positions.
	/// </summary>
	private static int SelectDcMode(int mode, int column, int row)
	{
		switch (column)
		{
		default:
			switch (row)
			{
			default:
				return mode;
			case 0:
				return 4;
			}
		case 0:
			switch (row)
			{
			default:
				return 5;
			case 0:
				return 6;
			}
		}
	}

	/// <summary>
	/// Maps a sub-block mode by its position. Some edge cases swap in another mode: mode 3 or 7 in
	/// row 0 becomes 12, and mode 8 in column 0 becomes 13. Others keep the mode and set
	/// needsEdgeCopy, as modes 2, 4, 5 and 6 do on any top or left edge. The flag is only ever set
	/// here and never cleared, so callers must initialise it.
	/// </summary>
	private static int SelectBlockMode(int mode, int column, int row, ref bool needsEdgeCopy)
	{
		switch (mode)
		{
		default:
			return mode;
		case 0:
			if (column == 0 && row != 0)
			{
				needsEdgeCopy = true;
				return mode;
			}
			if (row != 0)
			{
				return mode;
			}
			return 12;
		case 3:
		case 7:
			if (row == 0)
			{
				return 12;
			}
			return mode;
		case 1:
			if (row == 0)
			{
				needsEdgeCopy = true;
				return mode;
			}
			if (column == 0)
			{
				return 13;
			}
			return mode;
		case 8:
			if (column == 0)
			{
				return 13;
			}
			return mode;
		case 9:
			return SelectBlockTrueMotionMode(mode, column, row);
		case 2:
		case 4:
		case 5:
		case 6:
			if (column != 0 && row != 0)
			{
				return mode;
			}
			needsEdgeCopy = true;
			return mode;
		}
	}

	/// <summary>
	/// Modes 0 and 3 defer to the position tables, mode 2 becomes 7 in row 0, mode 1 becomes 8 in
	/// column 0, and other modes pass through unchanged.
	/// </summary>
	private static int SelectMode(int mode, int column, int row)
	{
		switch (mode)
		{
		default:
			return mode;
		case 0:
			return SelectDcMode(mode, column, row);
		case 2:
			if (row == 0)
			{
				return 7;
			}
			return mode;
		case 1:
			if (column == 0)
			{
				return 8;
			}
			return mode;
		case 3:
			return SelectTrueMotionMode(mode, column, row);
		}
	}

	/// <summary>
	/// This is the position table for mode 9: 13 at the corner, 10 down column 0, and 14 along row
	/// 0.
	/// </summary>
	private static int SelectBlockTrueMotionMode(int mode, int column, int row)
	{
		switch (column)
		{
		default:
			switch (row)
			{
			default:
				return mode;
			case 0:
				return 14;
			}
		case 0:
			switch (row)
			{
			default:
				return 10;
			case 0:
				return 13;
			}
		}
	}

	/// <summary>
	/// This is the position table for mode 3: 8 at the corner, 2 down column 0, and 1 along row 0.
	/// </summary>
	private static int SelectTrueMotionMode(int mode, int column, int row)
	{
		switch (column)
		{
		default:
			switch (row)
			{
			default:
				return mode;
			case 0:
				return 1;
			}
		case 0:
			switch (row)
			{
			default:
				return 2;
			case 0:
				return 8;
			}
		}
	}

	/// <summary>
	/// prediction holds the previous DC in [0] and a repeat count in [1]. Once the count exceeds 3,
	/// the previous DC is added to this block's DC and 1 is returned; otherwise 0 is returned.
	/// Example: prediction {5, 4} with block[0] 0 gives dc 5 and result 1, and because 5 equals the
	/// previous value the count becomes 5.
	/// </summary>
	private int PredictDc(short[] block, short[] prediction)
	{
		short dc = block[0];
		int result = 0;
		if (prediction[1] > 3)
		{
			dc = (short)(dc + prediction[0]);
			result = 1;
		}
		// Promotion to int makes the XOR negative exactly when the signs differ, so a zero
		// previous value, a zero DC or a sign change resets the count to 0.
		if (prediction[0] == 0 || dc == 0 || (prediction[0] ^ dc) >> 31 != 0)
		{
			prediction[0] = dc;
			block[0] = dc;
			prediction[1] = 0;
		}
		else
		{
			if (prediction[0] == dc)
			{
				prediction[1]++;
			}
			prediction[0] = dc;
			block[0] = dc;
		}
		return result;
	}

	private void PredictChroma(int uOffset, int vOffset, ScanContext reference, Dimensions7 motion, int x, int y, int width, int height, int frameWidth, int frameHeight, int stride, FilterBank.BlockPredictor[][] filters)
	{
		System.Collections.Generic.IList<byte> uPlane = reference.GetPlanes()[1];
		System.Collections.Generic.IList<byte> vPlane = reference.GetPlanes()[2];
		int uSource = 0;
		int vSource = 0;
		// When vwq.eezo returns zero, the else branch filters with zero fractions directly from
		// the reference at the block position.
		if (vwq.eezo(motion) != 0)
		{
			// The chroma vector is in eighths: the low three bits give the fraction and the
			// arithmetic shift gives the whole step, so -3 steps by -1 with fraction 5.
			int fractionX = motion.GetWidth() & 7;
			int marginX = CodecTables.Table38[0][fractionX];
			int fractionY = motion.GetHeight() & 7;
			int marginY = CodecTables.Table38[0][fractionY];
			x += motion.GetWidth() >> 3;
			y += motion.GetHeight() >> 3;
			uSource = y * stride + x;
			vSource = y * stride + x;
			// The filter reads marginX or marginY samples before the block and a Table38[2] amount
			// past it; the reference is read in place only when that whole footprint lies inside
			// the frame.
			if (x >= marginX && x < frameWidth - width - CodecTables.Table38[2][fractionX] && y >= marginY && y < frameHeight - height - CodecTables.Table38[2][fractionY])
			{
				filters[marginY][marginX](currentFrame.GetPlanes()[1], uOffset, stride, uPlane, uSource, stride, height, fractionX, fractionY);
				filters[marginY][marginX](currentFrame.GetPlanes()[2], vOffset, stride, vPlane, vSource, stride, height, fractionX, fractionY);
				return;
			}
			// Otherwise the footprint, widened by Table38[1], is copied with edge extension into
			// the shared scratch buffer (stride 32), and the source is re-pointed at the block's
			// top-left within it.
			ImageRegionOps.CopyWithEdgeExtension(tables.PixelData, uSource - marginY * stride - marginX, uPlane, 32, stride, width + CodecTables.Table38[1][fractionX], height + CodecTables.Table38[1][fractionY], x - marginX, y - marginY, frameWidth, frameHeight);
			uPlane = tables.PixelData;
			uSource = marginX + 32 * marginY;
			filters[marginY][marginX](currentFrame.GetPlanes()[1], uOffset, stride, uPlane, uSource, 32, height, fractionX, fractionY);
			// U must be filtered before V is copied, because both reuse the same scratch buffer.
			ImageRegionOps.CopyWithEdgeExtension(tables.PixelData, vSource - marginY * stride - marginX, vPlane, 32, stride, width + CodecTables.Table38[1][fractionX], height + CodecTables.Table38[1][fractionY], x - marginX, y - marginY, frameWidth, frameHeight);
			vPlane = tables.PixelData;
			vSource = marginX + 32 * marginY;
			filters[marginY][marginX](currentFrame.GetPlanes()[2], vOffset, stride, vPlane, vSource, 32, height, fractionX, fractionY);
		}
		else
		{
			filters[0][0](currentFrame.GetPlanes()[1], uOffset, stride, uPlane, uSource + y * stride + x, stride, height, 0, 0);
			filters[0][0](currentFrame.GetPlanes()[2], vOffset, stride, vPlane, vSource + y * stride + x, stride, height, 0, 0);
		}
	}

	private void PredictLuma(int offset, ScanContext reference, Dimensions7 motion, int x, int y, int width, int height, int frameWidth, int frameHeight, int stride, FilterBank.BlockPredictor[][] filters)
	{
		System.Collections.Generic.IList<byte> plane = reference.GetPlanes()[0];
		int source = 0;
		if (vwq.eezo(motion) != 0)
		{
			// Luma vectors are in quarters, and shifting left once turns the fraction into
			// eighths, so both planes share the margin tables and filters. Example: 5 gives a step
			// of 1 and fraction 2, and -3 gives a step of -1 and fraction 2.
			int fractionX = motion.GetWidth() << 1 & 7;
			int marginX = CodecTables.Table38[0][fractionX];
			int fractionY = motion.GetHeight() << 1 & 7;
			int marginY = CodecTables.Table38[0][fractionY];
			x += motion.GetWidth() >> 2;
			y += motion.GetHeight() >> 2;
			source = y * stride + x;
			int sourceStride = stride;
			// This is the same footprint test as for chroma: a footprint that leaves the frame is
			// read from the scratch buffer with stride 32, and one inside the frame is read from
			// the reference directly.
			if (x < marginX || x >= frameWidth - width - CodecTables.Table38[2][fractionX] || y < marginY || y >= frameHeight - height - CodecTables.Table38[2][fractionY])
			{
				ImageRegionOps.CopyWithEdgeExtension(tables.PixelData, source - marginY * stride - marginX, plane, 32, stride, width + CodecTables.Table38[1][fractionX], height + CodecTables.Table38[1][fractionY], x - marginX, y - marginY, frameWidth, frameHeight);
				plane = tables.PixelData;
				source = marginX + 32 * marginY;
				sourceStride = 32;
			}
			filters[marginY][marginX](currentFrame.GetPlanes()[0], offset, stride, plane, source, sourceStride, height, fractionX, fractionY);
		}
		else
		{
			filters[0][0](currentFrame.GetPlanes()[0], offset, stride, plane, source + y * stride + x, stride, height, 0, 0);
		}
	}

	private void PredictPartition(int[] offsets, ScanContext reference, int x, int y, int partX, int partY, int width, int height, int frameWidth, int frameHeight, Dimensions7 motion)
	{
		Dimensions7 vector = motion;
		// 16-wide parts use predictors[0], and 8-wide parts use predictors[1].
		PredictLuma(offsets[0] + partY * lumaStride + partX, reference, motion, x + partX, y + partY, width, height, frameWidth, frameHeight, lumaStride, predictors[(int)System.Convert.ToByte(width == 8)]);
		// The version 3 whole-pixel rounding comes after the luma call, so only chroma is
		// affected.
		if (version == 3)
		{
			vector.SetWidth(vector.GetWidth() & -8);
			vector.SetHeight(vector.GetHeight() & -8);
		}
		x >>= 1;
		y >>= 1;
		partX >>= 1;
		partY >>= 1;
		frameWidth >>= 1;
		frameHeight >>= 1;
		width >>= 1;
		height >>= 1;
		// After halving, an 8-wide chroma part uses predictors[1] and a 4-wide part uses
		// predictors[2].
		PredictChroma(offsets[1] + partY * chromaStride + partX, offsets[2] + partY * chromaStride + partX, reference, vector, x + partX, y + partY, width, height, frameWidth, frameHeight, chromaStride, predictors[1 + System.Convert.ToByte(width == 4)]);
	}

	/// <summary>
	/// Moves eight bytes between the buffer and the plane through SwapRange or MemoryUtility.daul;
	/// if either range would fall outside its array, the call does nothing.
	/// </summary>
	private static void CopyRow(byte[] buffer, System.Collections.Generic.IList<byte> plane, int bufferOffset, int planeOffset, bool swap)
	{
		if (bufferOffset >= 0 && planeOffset >= 0 && planeOffset + 8 <= plane.Count && bufferOffset + 8 <= buffer.Length)
		{
			if (swap)
			{
				MathUtil3.SwapRange(buffer, plane, bufferOffset, planeOffset, 8);
			}
			else
			{
				MemoryUtility.daul(buffer, bufferOffset, plane, planeOffset, 8L);
			}
		}
	}

	/// <summary>
	/// Works on the row just above the macroblock. Each borders entry holds luma at offsets 0 and
	/// 8, U at 16 and V at 24, and the previous column's entry holds the eight pixels to the left.
	/// </summary>
	private void ExchangeBorders(byte[][] borders, int column, int lumaOffset, int uOffset, int vOffset, int blockX, int blockY, bool swap)
	{
		int previous = column - 1;
		lumaOffset -= lumaStride;
		uOffset -= chromaStride;
		vOffset -= chromaStride;
		CopyRow(borders[previous], currentFrame.GetPlanes()[0], 8, lumaOffset - 8, swap);
		CopyRow(borders[column], currentFrame.GetPlanes()[0], 0, lumaOffset, swap);
		// The right half of the current column's luma row is swapped whatever the swap flag says.
		CopyRow(borders[column], currentFrame.GetPlanes()[0], 8, lumaOffset + 8, true);
		// The next column's entry is touched only when another macroblock follows in this row.
		if (blockX < widthInBlocks - 1)
		{
			CopyRow(borders[column + 1], currentFrame.GetPlanes()[0], 0, lumaOffset + 16, true);
		}
		// When transforms.cqew() is true, chroma rows are exchanged only for the top block row;
		// the current column's chroma rows are always swapped.
		if (!transforms.cqew() || blockY == 0)
		{
			CopyRow(borders[previous], currentFrame.GetPlanes()[1], 16, uOffset - 8, swap);
			CopyRow(borders[previous], currentFrame.GetPlanes()[2], 24, vOffset - 8, swap);
			CopyRow(borders[column], currentFrame.GetPlanes()[1], 16, uOffset, true);
			CopyRow(borders[column], currentFrame.GetPlanes()[2], 24, vOffset, true);
		}
	}
}
