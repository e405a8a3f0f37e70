/*
 * Builds the inter-predicted pixels of one 16x16 macroblock by reading motion-shifted blocks from
 * a reference frame into the current frame's three planes. PredictMacroblock records the target
 * frame and its strides, picks the reference frame and splits the macroblock by its partition
 * kind. Each part goes to PredictBlock, which runs PredictLuma and then PredictChroma at half
 * scale. Near frame edges the source region is first copied into the decoder state's shared
 * scratch buffer with a 32-byte row stride, and the filter reads from there. PredictLuma and
 * PredictChroma rely on fields set by PredictMacroblock, so they only give correct output after it
 * has run.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockReconstructor
{
	/// <summary>
	/// Read and written only through IsEnabled and SetEnabled; none of the prediction methods here
	/// consult it.
	/// </summary>
	private bool enabled;

	private readonly JpegEncoderState[] referenceFrames;

	private readonly int mbHeight;

	private readonly int mbWidth;

	private readonly int version;

	/// <summary>
	/// Filter table indexed [size][marginY][marginX]; the first index is 0 for 16-wide luma, 1 for
	/// 8-wide blocks and 2 for 4-wide blocks, as PredictBlock and the 4x4 split choose it.
	/// </summary>
	private readonly Vp8Predictor.PredictFunction[][][] predictFunctions;

	private readonly Vp8Predictor predictor;

	private readonly DecoderState7 decoderState;

	/// <summary>
	/// Destination frame, set on each PredictMacroblock call and read by PredictLuma and
	/// PredictChroma as the target of every filter call.
	/// </summary>
	private JpegEncoderState currentFrame;

	private int lumaStride;

	private int chromaStride;

	public BlockReconstructor(int mbWidth, int mbHeight, bool enabled, JpegEncoderState[] referenceFrames, PredictionKernels kernels, int version, byte[][] rows, Vp8Predictor predictor, DecoderState7 decoderState)
	{
		this.mbWidth = mbWidth;
		this.mbHeight = mbHeight;
		this.enabled = enabled;
		this.referenceFrames = referenceFrames;
		this.version = version;
		this.predictor = predictor;
		this.decoderState = decoderState;
		// Version 0 uses the table from GetSixTapFunctions; every other version uses
		// GetBilinearFunctions.
		this.predictFunctions = this.version == 0 ? this.predictor.GetSixTapFunctions() : this.predictor.GetBilinearFunctions();
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool compressed)
	{
		this.enabled = compressed;
	}

	public void PredictMacroblock(JpegEncoderState frame, int[] offsets, IList<EncoderState2> macroblocks, int index, int mbX, int mbY)
	{
		this.currentFrame = frame;
		// Element 0 serves as the luma row stride and element 2 as the stride shared by both
		// chroma planes.
		this.lumaStride = frame.GetQuantTables()[0];
		this.chromaStride = frame.GetQuantTables()[2];
		// Macroblock origin and frame size in luma pixels; for example mbX 3 gives x 48.
		int x = mbX * 16;
		int y = mbY * 16;
		int width = 16 * this.mbWidth;
		int height = 16 * this.mbHeight;
		JpegEncoderState reference = this.referenceFrames[(int)macroblocks[index].GetReferenceFrame()];
		IndexPair[] motions = macroblocks[index].Entries();
		StateBlock partition = macroblocks[index].StateBlock();
		switch (partition)
		{
		default:
			// An unrecognised partition kind writes nothing.
			return;
		case StateBlock.Whole16x16:
			this.PredictBlock(offsets, reference, x, y, 0, 0, 16, 16, width, height, macroblocks[index].CurrentEntry());
			return;
		case StateBlock.Split4x4:
		{
			IndexPair chromaMotion = IndexPair.Empty();
			for (int j = 0; j < 4; j++)
			{
				for (int i = 0; i < 4; i++)
				{
					// Each of the 16 luma 4x4 blocks has its own vector, motions[4*j+i] in raster
					// order, and uses the 4-wide filter set.
					PredictLuma(offsets[0] + 4 * j * this.lumaStride + i * 4, reference, motions[4 * j + i], 4 * i + x, 4 * j + y, 4, 4, width, height, this.lumaStride, this.predictFunctions[2]);
				}
			}
			// Switch to chroma coordinates, which are half the luma ones in both directions.
			x >>= 1;
			y >>= 1;
			width >>= 1;
			height >>= 1;
			for (int j = 0; j < 2; j++)
			{
				for (int i = 0; i < 2; i++)
				{
					// Each chroma 4x4 block covers a 2x2 group of luma 4x4 blocks, so its vector
					// starts as the sum of those four vectors.
					chromaMotion.SetStart(macroblocks[index].Entries()[2 * j * 4 + 2 * i].GetStart() + macroblocks[index].Entries()[2 * j * 4 + 2 * i + 1].GetStart() + macroblocks[index].Entries()[(2 * j + 1) * 4 + 2 * i].GetStart() + macroblocks[index].Entries()[(2 * j + 1) * 4 + 2 * i + 1].GetStart());
					chromaMotion.SetEnd(macroblocks[index].Entries()[2 * j * 4 + 2 * i].GetEnd() + macroblocks[index].Entries()[2 * j * 4 + 2 * i + 1].GetEnd() + macroblocks[index].Entries()[(2 * j + 1) * 4 + 2 * i].GetEnd() + macroblocks[index].Entries()[(2 * j + 1) * 4 + 2 * i + 1].GetEnd());
					// Divides the sum by 4 with halves rounded away from zero: the sign term (-1
					// for negative, else 0) keeps the shift symmetric, so 6 gives 8>>2 = 2 and -6
					// gives -5>>2 = -2.
					chromaMotion.SetStart(chromaMotion.GetStart() + 2 + (chromaMotion.GetStart() >> 31) >> 2);
					chromaMotion.SetEnd(chromaMotion.GetEnd() + 2 + (chromaMotion.GetEnd() >> 31) >> 2);
					if (this.version == 3)
					{
						// Version 3 clears the three fractional bits, keeping whole-pixel chroma
						// motion rounded downward; 13 becomes 8 and -3 becomes -8.
						chromaMotion.SetStart(chromaMotion.GetStart() & -8);
						chromaMotion.SetEnd(chromaMotion.GetEnd() & -8);
					}
					PredictChroma(offsets[1] + 4 * j * this.chromaStride + i * 4, offsets[2] + 4 * j * this.chromaStride + i * 4, reference, chromaMotion, 4 * i + x, 4 * j + y, 4, 4, width, height, this.chromaStride, this.predictFunctions[2]);
				}
			}
			return;
		}
		case StateBlock.Split16x8:
			this.PredictBlock(offsets, reference, x, y, 0, 0, 16, 8, width, height, motions[0]);
			this.PredictBlock(offsets, reference, x, y, 0, 8, 16, 8, width, height, motions[1]);
			return;
		case StateBlock.Split8x16:
			this.PredictBlock(offsets, reference, x, y, 0, 0, 8, 16, width, height, motions[0]);
			this.PredictBlock(offsets, reference, x, y, 8, 0, 8, 16, width, height, motions[1]);
			return;
		case StateBlock.Split8x8:
			this.PredictBlock(offsets, reference, x, y, 0, 0, 8, 8, width, height, motions[0]);
			this.PredictBlock(offsets, reference, x, y, 8, 0, 8, 8, width, height, motions[1]);
			this.PredictBlock(offsets, reference, x, y, 0, 8, 8, 8, width, height, motions[2]);
			this.PredictBlock(offsets, reference, x, y, 8, 8, 8, 8, width, height, motions[3]);
			return;
		}
	}

	private void PredictChroma(int uOffset, int vOffset, JpegEncoderState reference, IndexPair motion, int x, int y, int blockWidth, int blockHeight, int width, int height, int stride, Vp8Predictor.PredictFunction[][] functions)
	{
		// Reference U and V planes; replaced by the scratch buffer when the filter footprint
		// leaves the frame.
		IList<byte> uSource = reference.GetDcTables()[1];
		IList<byte> vSource = reference.GetDcTables()[2];
		int uPosition = 0;
		int vPosition = 0;
		if (AlphaFrameDecoder.IsNonZero(motion) != 0)
		{
			// Chroma vectors are in eighth-pixel units: the low three bits are the fraction and
			// the rest the whole-pixel offset, so -3 gives fraction 5 and offset -1.
			int fractionX = motion.GetStart() & 7;
			// SpanTable[0] gives the margin the filter needs before the block, [1] the extra size
			// of the region it reads and [2] the margin needed after it, each looked up by
			// fraction.
			int marginX = CodecTables.SpanTable[0][fractionX];
			int fractionY = motion.GetEnd() & 7;
			int marginY = CodecTables.SpanTable[0][fractionY];
			x += motion.GetStart() >> 3;
			y += motion.GetEnd() >> 3;
			uPosition = y * stride + x;
			vPosition = y * stride + x;
			// True when the filter would read outside the plane on any side.
			if (x < marginX || x >= width - blockWidth - CodecTables.SpanTable[2][fractionX] || y < marginY || y >= height - blockHeight - CodecTables.SpanTable[2][fractionY])
			{
				// Copies the needed region into the scratch buffer at row stride 32, passing the
				// plane width and height along, then reads from its margin-adjusted start.
				ClampedCopyHelper.CopyClampedRegion(this.decoderState.GetOutputBuffer(), uPosition - marginY * stride - marginX, uSource, 32, stride, blockWidth + CodecTables.SpanTable[1][fractionX], blockHeight + CodecTables.SpanTable[1][fractionY], x - marginX, y - marginY, width, height);
				uSource = this.decoderState.GetOutputBuffer();
				uPosition = marginX + 32 * marginY;
				// U is filtered before V is copied because both use the same scratch buffer;
				// copying V first would filter V's pixels into U.
				functions[marginY][marginX](this.currentFrame.GetDcTables()[1], uOffset, stride, uSource, uPosition, 32, blockHeight, fractionX, fractionY);
				ClampedCopyHelper.CopyClampedRegion(this.decoderState.GetOutputBuffer(), vPosition - marginY * stride - marginX, vSource, 32, stride, blockWidth + CodecTables.SpanTable[1][fractionX], blockHeight + CodecTables.SpanTable[1][fractionY], x - marginX, y - marginY, width, height);
				vSource = this.decoderState.GetOutputBuffer();
				vPosition = marginX + 32 * marginY;
				functions[marginY][marginX](this.currentFrame.GetDcTables()[2], vOffset, stride, vSource, vPosition, 32, blockHeight, fractionX, fractionY);
				return;
			}
			functions[marginY][marginX](this.currentFrame.GetDcTables()[1], uOffset, stride, uSource, uPosition, stride, blockHeight, fractionX, fractionY);
			functions[marginY][marginX](this.currentFrame.GetDcTables()[2], vOffset, stride, vSource, vPosition, stride, blockHeight, fractionX, fractionY);
			return;
		}
		// Zero motion: a plain fraction-0 copy from the co-located position.
		functions[0][0](this.currentFrame.GetDcTables()[1], uOffset, stride, uSource, uPosition + y * stride + x, stride, blockHeight, 0, 0);
		functions[0][0](this.currentFrame.GetDcTables()[2], vOffset, stride, vSource, vPosition + y * stride + x, stride, blockHeight, 0, 0);
	}

	private void PredictLuma(int offset, JpegEncoderState reference, IndexPair motion, int x, int y, int blockWidth, int blockHeight, int width, int height, int stride, Vp8Predictor.PredictFunction[][] functions)
	{
		IList<byte> source = reference.GetDcTables()[0];
		int position = 0;
		if (AlphaFrameDecoder.IsNonZero(motion) != 0)
		{
			int sourceStride = stride;
			// Luma vectors are in quarter-pixel units; shifting left by one puts the fraction on
			// the same eighth-pixel scale as chroma, so start 5 gives fraction 2 and whole offset
			// 1.
			int fractionX = motion.GetStart() << 1 & 7;
			int marginX = CodecTables.SpanTable[0][fractionX];
			int fractionY = motion.GetEnd() << 1 & 7;
			int marginY = CodecTables.SpanTable[0][fractionY];
			x += motion.GetStart() >> 2;
			y += motion.GetEnd() >> 2;
			position = y * stride + x;
			if (x < marginX || x >= width - blockWidth - CodecTables.SpanTable[2][fractionX] || y < marginY || y >= height - blockHeight - CodecTables.SpanTable[2][fractionY])
			{
				ClampedCopyHelper.CopyClampedRegion(this.decoderState.GetOutputBuffer(), position - marginY * stride - marginX, source, 32, stride, blockWidth + CodecTables.SpanTable[1][fractionX], blockHeight + CodecTables.SpanTable[1][fractionY], x - marginX, y - marginY, width, height);
				source = this.decoderState.GetOutputBuffer();
				position = marginX + 32 * marginY;
				// Scratch rows are 32 bytes apart, unlike the plane stride.
				sourceStride = 32;
			}
			// The margins pick the filter variant from the size row passed in.
			functions[marginY][marginX](this.currentFrame.GetDcTables()[0], offset, stride, source, position, sourceStride, blockHeight, fractionX, fractionY);
			return;
		}
		functions[0][0](this.currentFrame.GetDcTables()[0], offset, stride, source, position + y * stride + x, stride, blockHeight, 0, 0);
	}

	private void PredictBlock(int[] offsets, JpegEncoderState reference, int x, int y, int blockX, int blockY, int blockWidth, int blockHeight, int width, int height, IndexPair motion)
	{
		IndexPair chromaMotion = motion;
		// Luma uses filter set 1 for 8-wide parts and set 0 for 16-wide ones.
		this.PredictLuma(offsets[0] + blockY * this.lumaStride + blockX, reference, motion, x + blockX, y + blockY, blockWidth, blockHeight, width, height, this.lumaStride, this.predictFunctions[(int)System.Convert.ToByte(blockWidth == 8)]);
		// The version 3 rounding comes after luma has already been predicted, so only the chroma
		// prediction sees the rounded vector.
		if (this.version == 3)
		{
			chromaMotion.SetStart(chromaMotion.GetStart() & -8);
			chromaMotion.SetEnd(chromaMotion.GetEnd() & -8);
		}
		x >>= 1;
		y >>= 1;
		blockX >>= 1;
		blockY >>= 1;
		width >>= 1;
		height >>= 1;
		blockWidth >>= 1;
		blockHeight >>= 1;
		int uOffset = offsets[1] + blockY * this.chromaStride + blockX;
		int vOffset = offsets[2] + blockY * this.chromaStride + blockX;
		// After halving, an 8-wide chroma part uses set 1 and a 4-wide one set 2; a 16x8 luma part
		// at offset (0,8) becomes 8x4 chroma at (0,4).
		this.PredictChroma(uOffset, vOffset, reference, chromaMotion, x + blockX, y + blockY, blockWidth, blockHeight, width, height, this.chromaStride, this.predictFunctions[1 + System.Convert.ToByte(blockWidth == 4)]);
	}
}
