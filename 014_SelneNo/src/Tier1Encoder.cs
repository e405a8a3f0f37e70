/*
 * Walks every code-block of every component, resolution, band and precinct, and codes its bit
 * planes with the shared Coder. For each block, LoadCodeBlock fills the coefficients and
 * stateFlags fields and the block size, and EncodeCodeBlock then codes from them, so the two must
 * run in that order and each block overwrites the previous block's state. EncodeCodeBlock runs
 * EncodePass once per pass, starting with a cleanup pass on the top plane and then cycling
 * significance, refinement and cleanup on each lower plane. After each pass, it records the
 * distortion and the byte end of the pass in that pass's entry, and it adds the pass's distortion
 * to the head state's scale.
 */
using System;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Multithreading;

/// <summary>
/// JPEG 2000 Tier-1 bit-plane coder: runs the cleanup, significance
/// propagation and magnitude refinement passes over every code-block.
/// </summary>
internal sealed class Tier1Encoder
{
	/// <summary>
	/// Indexed as sign + 2k, where k is 0 for the sample above, 1 for the left, 2 for the right and
	/// 3 for the sample below, so each direction has one entry for positive (sign 0) and one for
	/// negative (sign 1).
	/// </summary>
	private static readonly int[] SignNeighborFlags;

	public ArithmeticDecoder2 Coder;

	/// <summary>Coefficients of the current code-block.</summary>
	private int[] coefficients;

	/// <summary>Per-sample state flags with a one-sample guard ring.</summary>
	private short[] stateFlags;

	private int blockWidth;

	private int blockHeight;

	/// <summary>Stride of <see cref="stateFlags"/> = <c>blockWidth + 2</c>.</summary>
	private int flagStride;

	public Tier1Encoder()
	{
		this.Coder = new ArithmeticDecoder2();
		// EncodeRun uses 19 context states: 17 and 18; GetRefinementContext uses 14 to 16; and the
		// lookup tables pick the rest.
		this.Coder.SetStates(new TreeNode3[19]);
		for (int k = 0; k < this.Coder.GetStates().Length; k++)
		{
			this.Coder.GetStates()[k] = new TreeNode3();
		}
	}

	public void EncodeComponents(CodecState2[] codecStates, ImageDataBuffers buffers, double[] gains)
	{
		CodecState2 head = codecStates[0];
		// Starts at zero because EncodePass adds each pass's distortion to it, so after the call
		// it holds the total for all blocks.
		head.SetScale(0.0);
		IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
		// Used by LoadCodeBlock as the row stride of the component sample buffers.
		uint stride = (uint)(head.GetDepth() - head.GetWidth());
		int componentCount = (int)head.GetFlags();
		for (int component = 0; component < componentCount; component++)
		{
			BlockList tileComponent = head.GetPalette()[component];
			EntropyCoderState codingState = buffers.GetSegments()[component];
			int resolutionCount = (int)tileComponent.NumResolutions;
			for (int resolution = 0; resolution < resolutionCount; resolution++)
			{
				ParserState2 level = tileComponent.GetBlocks()[resolution];
				// For 3 resolutions, resolution 0 gives 2 and resolution 2 gives 0; this value is
				// passed as the level for the norm lookup.
				int inverseLevel = resolutionCount - 1 - resolution;
				int bandCount = (int)level.GetHashC();
				int precinctCount = (int)(level.GetHashA() * level.GetHashB());
				for (int band = 0; band < bandCount; band++)
				{
					ChunkHeader subband = level.GetNodes()[band];
					for (int precinct = 0; precinct < precinctCount; precinct++)
					{
						DecoderState3 precinctBlocks = subband.Entries()[precinct];
						int blockCount = (int)(precinctBlocks.GetScanStart() * precinctBlocks.GetScanEnd());
						for (int block = 0; block < blockCount; block++)
						{
							// Checked before each code-block, so an interrupt stops the walk
							// between blocks.
							if (monitor != null && monitor.IsInterrupted)
							{
								throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
							}

							DecoderState6 codeBlock = precinctBlocks.GetComponents()[block];
							// Must come first, because EncodeCodeBlock reads the coefficients,
							// stateFlags and size fields that this call sets.
							this.LoadCodeBlock(codeBlock, resolution, subband, tileComponent, stride, codingState);
							this.EncodeCodeBlock(codeBlock, subband, component, inverseLevel, codingState, head, gains);
						}
					}
				}
			}
		}
	}

	private void LoadCodeBlock(DecoderState6 codeBlock, int resolution, ChunkHeader subband, BlockList tileComponent, uint stride, EntropyCoderState codingState)
	{
		// Block position relative to the subband origin, then shifted when the band flags place it
		// after the lower resolution's band.
		int x0 = codeBlock.GetPosition() - subband.Width();
		int y0 = codeBlock.GetLimit() - subband.Height();
		if ((subband.Flags() & 1u) > 0u)
		{
			// When either flag bit is set, resolution must be at least 1, or this index is -1 and
			// throws.
			ParserState2 lower = tileComponent.GetBlocks()[resolution - 1];
			x0 += lower.GetThirdValue() - lower.GetFirstValue();
		}

		if ((subband.Flags() & 2u) > 0u)
		{
			ParserState2 lower = tileComponent.GetBlocks()[resolution - 1];
			y0 += lower.GetFourthValue() - lower.GetSecondValue();
		}

		int width = codeBlock.GetLastByte() - codeBlock.GetPosition();
		int height = codeBlock.GetCount() - codeBlock.GetLimit();
		blockWidth = width;
		blockHeight = height;
		// Fresh arrays for each block; flags get a one-sample guard ring so MarkSignificant can
		// touch all eight neighbors of an edge sample, e.g. a 32x32 block gets 34x34 = 1156 flags.
		coefficients = new int[width * height];
		int[] data = coefficients;
		flagStride = width + 2;
		stateFlags = new short[flagStride * (height + 2)];
		long offset = y0 * stride + x0;

		// Span 1 copies integer samples unchanged; any other span quantizes float samples by the
		// subband step.
		if (codingState.GetSpan() == 1u)
		{
			object rawData = tileComponent.Data;
			// A plain int array lets each row be copied in one Array.Copy; other storage is read
			// element by element.
			if (rawData is int[] source)
			{
				int target = 0;
				for (int row = 0; row < height; row++)
				{
					Array.Copy(source, offset, data, target, width);
					offset += stride;
					target += width;
				}

				return;
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					data[row * width + column] = tileComponent.Data[(int)(offset + row * (long)stride + column)];
				}
			}

			return;
		}

		object rawFloatData = tileComponent.FloatData;
		if (rawFloatData is float[] floats)
		{
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					float value = floats[offset + row * (long)stride + column];
					// Quantizes toward zero: -7.6 with step 2 gives -(floor(3.8)) = -3.
					data[row * width + column] = Math.Sign(value) * (int)Math.Floor(Math.Abs(value) / subband.Scale());
				}
			}

			return;
		}

		for (int row = 0; row < height; row++)
		{
			for (int column = 0; column < width; column++)
			{
				float value = tileComponent.FloatData[(int)(offset + row * (long)stride + column)];
				data[row * width + column] = Math.Sign(value) * (int)Math.Floor(Math.Abs(value) / subband.Scale());
			}
		}
	}

	private void EncodeCodeBlock(DecoderState6 codeBlock, ChunkHeader subband, int component, int level, EntropyCoderState codingState, CodecState2 head, double[] gains)
	{
		uint options = codingState.GetTop();
		ArithmeticDecoder2 coder = this.Coder;
		int passIndex = 0;
		int maxMagnitude = 0;
		int samples = 0;
		double distortion = 0.0;

		int[] data = coefficients;
		for (int i = 0; i < data.Length; i++)
		{
			// Adds 6 fractional bits, which is why the passes test bit bitPlane + 6.
			data[i] <<= 6;
			maxMagnitude = Math.Max(maxMagnitude, Math.Abs(data[i]));
		}

		// Counts the magnitude bit planes: a largest coefficient of 5 becomes 320, Log2Floor gives
		// 8, and 8 + 1 - 6 = 3 planes; an all-zero block gives 0, so no pass runs.
		codeBlock.SetRange((uint)(maxMagnitude > 0 ? MathHelpers.Log2Floor(maxMagnitude) + 1 - 6 : 0));
		int bitPlane = (int)codeBlock.GetRange() - 1;
		// The first pass is cleanup, since no sample is significant yet.
		uint pass = 2u;

		coder.ResetStates();
		coder.SetStateEntry(18, 0, 46);
		coder.SetStateEntry(17, 0, 3);
		coder.SetStateEntry(0, 0, 4);
		// The code-block's Data array receives the coded bytes.
		coder.StartDecoding(codeBlock.Data);

		EncodingState state = new EncodingState();
		state.SetCodeBlock(codeBlock);
		state.SetDistortionMeter(head);
		state.SetGains(gains);
		state.SetBandOrientation(subband.Flags());
		state.SetComponentIndex(component);
		state.SetResolutionLevel(level);
		state.SetTransformType(codingState.GetSpan());
		state.SetQuantizationStep(subband.Scale());
		state.SetCodingOptions(options);

		// EncodePass moves pass and bitPlane through AdvancePass; the loop ends after the cleanup
		// pass on plane 0.
		while (bitPlane >= 0)
		{
			passIndex = this.EncodePass(state, passIndex, ref bitPlane, ref pass, ref samples, ref distortion);
		}

		// Option bit 16 flushes; otherwise FinishDecoding runs unless option bit 1 is set.
		if ((options & 16u) > 0u)
		{
			coder.FlushRemaining();
		}
		else if ((options & 1u) == 0u)
		{
			coder.FinishDecoding();
		}

		// The tag holds the pass count that FinalizePassLengths iterates over.
		codeBlock.SetTag((uint)passIndex);
		FinalizePassLengths(codeBlock, coder);
	}

	private static void FinalizePassLengths(DecoderState6 codeBlock, ArithmeticDecoder2 coder)
	{
		// Each pass's cumulative end is capped at the bytes written and moved back one when the
		// byte at that end is 255; the ends are then turned into per-pass lengths, e.g. ends 10,
		// 25, 40 give 10, 15, 15.
		uint written = ArithmeticDecoder2.GetBytesWritten(coder);
		for (int i = 0; i < codeBlock.GetTag(); i++)
		{
			PenObject2 passInfo = codeBlock.GetBitTreeModel(i);
			if (passInfo.GetPenStyle() > written)
			{
				passInfo.SetPenStyle(written);
			}

			if (passInfo.GetPenStyle() > 1u && codeBlock.Data[(int)passInfo.GetPenStyle()] == 255)
			{
				passInfo.SetPenStyle(passInfo.GetPenStyle() - 1u);
			}

			passInfo.SetColorRef(passInfo.GetPenStyle() - (i == 0 ? 0u : codeBlock.GetBitTreeModel(i - 1).GetPenStyle()));
		}
	}

	private int EncodePass(EncodingState state, int passIndex, ref int bitPlane, ref uint pass, ref int samples, ref double distortion)
	{
		PenObject2 passInfo = state.GetCodeBlock().GetBitTreeModel(passIndex);
		// TerminatePass returns this unchanged when it does not terminate; it is then added to the
		// bytes written as the pass end.
		uint terminated = 3u;
		// Raw bypass applies only with option bit 1, only to significance or refinement passes,
		// and only below the top four planes: with a range of 10, that means plane 5 and below.
		byte bypass = bitPlane < (int)(state.GetCodeBlock().GetRange() - 4u) && pass < 2u && (state.GetCodingOptions() & 1u) > 0u ? (byte)1 : (byte)0;

		switch (pass)
		{
			case 0:
				this.SignificancePass(bitPlane, state.GetBandOrientation(), ref samples, bypass, state.GetCodingOptions());
				break;
			case 1:
				this.RefinementPass(bitPlane, ref samples, bypass, state.GetCodingOptions());
				break;
			case 2:
				this.CleanupPass(bitPlane, state.GetBandOrientation(), ref samples, state.GetCodingOptions());
				// Option bit 32 calls DecodeSymbols after every cleanup pass.
				if ((state.GetCodingOptions() & 32u) > 0u)
				{
					this.Coder.DecodeSymbols();
				}
				break;
			default:
				throw new Jpeg2000Exception(StringDecoder.DecodeString(312996685));
		}

		double passDistortion = GetPassDistortion(state, samples, bitPlane);
		distortion = distortion + passDistortion;
		CodecState2 meter = state.GetDistortionMeter();
		meter.SetScale(meter.GetScale() + passDistortion);

		// Must come before AdvancePass, which reads the brush style set here to decide whether the
		// coder restarts.
		terminated = this.TerminatePass(state.GetCodeBlock(), state.GetCodingOptions(), bitPlane, pass, terminated, passInfo);
		this.AdvancePass(state.GetCodeBlock(), state.GetCodingOptions(), ref bitPlane, ref pass, passInfo);

		// Stores this block's cumulative distortion up to and including this pass.
		passInfo.SetPenWidth(distortion);
		passInfo.SetPenStyle(ArithmeticDecoder2.GetBytesWritten(this.Coder) + terminated);

		// Option bit 2 resets all contexts after every pass.
		if ((state.GetCodingOptions() & 2u) > 0u)
		{
			this.Coder.InitializeContexts();
		}

		return passIndex + 1;
	}

	private void AdvancePass(DecoderState6 codeBlock, uint options, ref int bitPlane, ref uint pass, PenObject2 passInfo)
	{
		// Passes run in the order 2, 0, 1, 2; the plane drops when the order wraps after cleanup,
		// so the top plane gets only cleanup.
		pass = pass + 1u;
		if (pass == 3u)
		{
			pass = 0u;
			bitPlane = bitPlane - 1;
		}

		// After a terminated pass, when planes remain, the coder restarts in raw bit mode if the
		// next pass is bypassed, otherwise in arithmetic mode.
		if (passInfo.GetBrushStyle() > 0u && bitPlane > 0)
		{
			bool bypassNext = bitPlane < (int)(codeBlock.GetRange() - 4u) && pass < 2u && (options & 1u) > 0u;
			if (bypassNext)
			{
				this.Coder.ResetBitBuffer();
				return;
			}

			this.Coder.RewindStream();
		}
	}

	private uint TerminatePass(DecoderState6 codeBlock, uint options, int bitPlane, uint pass, uint terminated, PenObject2 passInfo)
	{
		// Option bit 4 terminates every pass except the final cleanup on plane 0.
		if ((options & 4u) > 0u)
		{
			if (pass != 2u || bitPlane - 1 >= 0)
			{
				this.Coder.FinishDecoding();
				passInfo.SetBrushStyle(1u);
				return 1u;
			}
		}

		// With option bit 1, terminates the cleanup pass on plane range-4 and every refinement and
		// cleanup pass below it; with a range of 10, that is cleanup on plane 6, then refinement
		// and cleanup on planes 5 to 0.
		if (bitPlane < (int)(codeBlock.GetRange() - 4u) && pass > 0u ||
			bitPlane == (int)(codeBlock.GetRange() - 4u) && pass == 2u)
		{
			if ((options & 1u) > 0u)
			{
				this.Coder.FinishDecoding();
				passInfo.SetBrushStyle(1u);
				return 1u;
			}
		}

		passInfo.SetBrushStyle(0u);
		return terminated;
	}

	private static double GetPassDistortion(EncodingState state, int samples, int bitPlane)
	{
		double gain = 1.0;
		if (state.GetGains() != null)
		{
			gain = state.GetGains()[state.GetComponentIndex()];
		}

		double norm;
		if (state.GetTransformType() == 1u)
		{
			norm = WaveletCodec.GetNorm(state.GetResolutionLevel(), state.GetBandOrientation());
		}
		else
		{
			norm = WaveletCodec.GetStepSize(state.GetResolutionLevel(), state.GetBandOrientation());
		}

		// With gain 1, norm 1, step 0.5 and plane 3, weight is 4, and 2048 samples give 16 * 2048
		// / 8192 = 4. Null gains mean a gain of 1.
		double weight = gain * norm * state.GetQuantizationStep() * (1 << bitPlane);
		return weight * (weight * samples / 8192.0);
	}

	private void CleanupPass(int bitPlane, uint orientation, ref int samples, uint options)
	{
		ArithmeticDecoder2 coder = this.Coder;
		samples = 0;
		bool runMode = false;
		int shift = bitPlane + 6;
		int bitMask = 1 << shift;
		int height = blockHeight;
		int width = blockWidth;
		int stride = flagStride;
		uint verticallyCausal = options & 8u;
		int causalMask = -195;
		// 20480 is 16384 (visited by this plane's significance pass) plus 4096 (significant).
		int visitedOrSignificant = 20480;

		// In vertically causal mode, the last row of each stripe or of the block masks its flags
		// with causalMask before any context lookup.
		for (int stripe = 0; stripe < height; stripe += 4)
		{
			for (int column = 0; column < width; column++)
			{
				runMode = this.CanUseRunMode(options, stripe, runMode, column);
				int runLength;
				// True when all four rows are insignificant in this plane; the whole column is
				// then coded by one bit.
				if (this.EncodeRun(runMode, stripe, column, bitMask, coder, out runLength))
				{
					continue;
				}

				int stripeEnd = stripe + 4;
				// Rows before runLength were covered by the run, so coding resumes at the first
				// significant row.
				for (int row = stripe + runLength; row < stripeEnd && row < height; row++)
				{
					bool causal = verticallyCausal > 0u && (row == stripe + 3 || row == height - 1);
					long flagIndex = (row + 1) * stride + column + 1;
					long dataIndex = row * width + column;
					bool firstAfterRun = runMode && row == stripe + runLength;
					short flags = stateFlags[flagIndex];
					int value = coefficients[dataIndex];
					uint context = (uint)(causal ? flags & causalMask : flags);
					int signContext = GetSignContext(context);
					if (firstAfterRun)
					{
						samples = samples + GetSignificanceSampleCount((uint)Math.Abs(value), (uint)shift);
						coder.SetCurrentStateIndex(signContext);
						int sign = value < 0 ? 1 : 0;
						coder.DecodeBit(sign ^ GetSignPrediction(context), signContext);
						MarkSignificant(stateFlags, sign, flagStride, flagIndex);
					}

					if (!firstAfterRun && (flags & visitedOrSignificant) == 0)
					{
						byte zeroContext = GetZeroCodingContext(context, orientation);
						coder.SetCurrentStateIndex(zeroContext);
						int bit = (Math.Abs(value) & bitMask) > 0 ? 1 : 0;
						coder.DecodeBit(bit, zeroContext);
						if (bit > 0)
						{
							samples = samples + GetSignificanceSampleCount((uint)Math.Abs(value), (uint)shift);
							coder.SetCurrentStateIndex(signContext);
							int sign = value < 0 ? 1 : 0;
							coder.DecodeBit(sign ^ GetSignPrediction(context), signContext);
							MarkSignificant(stateFlags, sign, stride, flagIndex);
						}
					}

					// Clears the visited bit so the next plane's significance pass starts fresh.
					stateFlags[flagIndex] &= -16385;
				}
			}
		}
	}

	private bool EncodeRun(bool runMode, int stripe, int column, int bitMask, ArithmeticDecoder2 coder, out int runLength)
	{
		if (!runMode)
		{
			runLength = 0;
			return false;
		}

		runLength = 0;
		// Indexing is safe because CanUseRunMode allows run mode only on full four-row stripes.
		while (runLength < 4 && (Math.Abs(coefficients[(stripe + runLength) * blockWidth + column]) & bitMask) <= 0)
		{
			runLength++;
		}

		coder.SetCurrentStateIndex(17);
		coder.DecodeBit(runLength != 4 ? 1 : 0, 17);
		if (runLength == 4)
		{
			return true;
		}

		coder.SetCurrentStateIndex(18);
		// The run position is coded as two bits, high bit first: position 2 gives 1 then 0.
		coder.DecodeBit(runLength >> 1 > 0 ? 1 : 0, 18);
		coder.DecodeBit((runLength & 1) > 0 ? 1 : 0, 18);
		return false;
	}

	private bool CanUseRunMode(uint options, int stripe, bool runMode, int column)
	{
		// Run mode needs a full stripe with no visited, significant or neighbor-significant sample
		// in its four rows; 20735 is 20480 plus the 255 neighbor bits.
		if (stripe + 3 < blockHeight)
		{
			if ((options & 8u) > 0u)
			{
				runMode = (GetStateFlag(1 + stripe, 1 + column) & 20735) <= 0 &&
					(GetStateFlag(2 + stripe, 1 + column) & 20735) <= 0 &&
					(GetStateFlag(3 + stripe, 1 + column) & 20735) <= 0 &&
					!((GetStateFlag(4 + stripe, 1 + column) & -1095) > 0);
			}
			else
			{
				runMode = (GetStateFlag(1 + stripe, 1 + column) & 20735) <= 0 &&
					(GetStateFlag(2 + stripe, 1 + column) & 20735) <= 0 &&
					(GetStateFlag(3 + stripe, 1 + column) & 20735) <= 0 &&
					!((GetStateFlag(4 + stripe, 1 + column) & 20735) > 0);
			}
		}
		else
		{
			runMode = false;
		}

		return runMode;
	}

	private short GetStateFlag(int row, int column)
	{
		return stateFlags[row * flagStride + column];
	}

	private void RefinementPass(int bitPlane, ref int samples, byte bypass, uint options)
	{
		samples = 0;
		int bitMask = 1 << bitPlane + 6;
		int width = blockWidth;
		int height = blockHeight;
		int stride = flagStride;
		uint verticallyCausal = options & 8u;
		uint shift = (uint)(bitPlane + 6);
		bool rawMode = bypass == 1;
		ArithmeticDecoder2 coder = this.Coder;

		for (int stripe = 0; stripe < height; stripe += 4)
		{
			for (int column = 0; column < width; column++)
			{
				int stripeEnd = stripe + 4;
				for (int row = stripe; row < stripeEnd && row < height; row++)
				{
					bool causal = verticallyCausal > 0u && (row == stripe + 3 || row == height - 1);
					long flagIndex = (row + 1) * stride + column + 1;
					long dataIndex = row * width + column;
					short flags = stateFlags[flagIndex];
					int magnitude = Math.Abs(coefficients[dataIndex]);
					uint context = (uint)(causal ? flags & -195 : flags);
					// Refines only samples that became significant on earlier planes: bit 4096 set
					// and visited bit 16384 clear.
					if ((context & 20480u) == 4096u)
					{
						samples = samples + GetRefinementSampleCount((uint)magnitude, shift);
						int bit = (magnitude & bitMask) > 0 ? 1 : 0;
						int refinementContext = GetRefinementContext(context);
						coder.SetCurrentStateIndex(refinementContext);
						if (rawMode)
						{
							coder.AppendBit((uint)bit);
						}
						else
						{
							coder.DecodeBit(bit, refinementContext);
						}

						// Marks the sample as refined, so later refinements use context 16.
						stateFlags[flagIndex] |= 8192;
					}
				}
			}
		}
	}

	private static int GetRefinementContext(uint flags)
	{
		// A first refinement uses 15 when any neighbor bit is set, otherwise 14.
		int context = (flags & 255u) > 0u ? 15 : 14;
		if ((flags & 8192u) == 0u)
		{
			return context;
		}

		return 16;
	}

	private static int GetRefinementSampleCount(uint magnitude, uint shift)
	{
		if (shift <= 6u)
		{
			return CodeTables.GetShortTableD()[(int)magnitude & 127];
		}

		// Takes 7 magnitude bits starting at shift - 6: shift 9 uses bits 3 to 9; shifts of 6 or
		// less use the low 7 bits with the other table.
		return CodeTables.GetShortTableC()[(int)((magnitude >> ((int)shift - 6)) & 127u)];
	}

	private void SignificancePass(int bitPlane, uint orientation, ref int samples, byte bypass, uint options)
	{
		samples = 0;
		int[] data = coefficients;
		short[] flagsArray = stateFlags;
		int width = blockWidth;
		int height = blockHeight;
		int stride = flagStride;
		int bitMask = 1 << bitPlane + 6;
		uint shift = (uint)(bitPlane + 6);
		ArithmeticDecoder2 coder = this.Coder;
		uint verticallyCausal = options & 8u;

		for (int stripe = 0; stripe < height; stripe += 4)
		{
			for (int column = 0; column < width; column++)
			{
				int stripeEnd = stripe + 4;
				for (int row = stripe; row < stripeEnd && row < height; row++)
				{
					bool causal = verticallyCausal > 0u && (row == stripe + 3 || row == height - 1);
					long flagIndex = (row + 1) * stride + column + 1;
					long dataIndex = row * width + column;
					int value = data[dataIndex];
					short flags = flagsArray[flagIndex];
					uint context = (uint)(causal ? flags & -195 : flags);
					// Codes samples that have a significant neighbor and are neither significant
					// nor already visited.
					if ((context & 255u) > 0u && (context & 20480u) == 0u)
					{
						int bit = (Math.Abs(value) & bitMask) > 0 ? 1 : 0;
						byte zeroContext = GetZeroCodingContext(context, orientation);
						coder.SetCurrentStateIndex(zeroContext);
						if (bypass == 1)
						{
							coder.AppendBit((uint)bit);
						}
						else
						{
							coder.DecodeBit(bit, zeroContext);
						}

						if (bit > 0)
						{
							int sign = value < 0 ? 1 : 0;
							samples = samples + GetSignificanceSampleCount((uint)Math.Abs(value), shift);
							int signContext = GetSignContext(context);
							coder.SetCurrentStateIndex(signContext);
							if (bypass == 1)
							{
								coder.AppendBit((uint)sign);
							}
							else
							{
								coder.DecodeBit(sign ^ GetSignPrediction(context), signContext);
							}

							MarkSignificant(flagsArray, sign, stride, flagIndex);
						}

						// Marks the sample as visited whatever its bit was, so refinement and
						// cleanup skip it in this plane.
						flagsArray[flagIndex] |= 16384;
					}
				}
			}
		}
	}

	private static byte GetSignPrediction(uint flags)
	{
		// Flag bits 4 to 11 give a 0 to 255 index.
		return CodeTables.GetByteTableC()[((int)flags & 4080) >> 4];
	}

	private static int GetSignContext(uint flags)
	{
		return CodeTables.GetByteTableB()[((int)flags & 4080) >> 4];
	}

	private static int GetSignificanceSampleCount(uint magnitude, uint shift)
	{
		if (shift <= 6u)
		{
			return CodeTables.GetShortTableB()[(int)magnitude & 127];
		}

		return CodeTables.GetShortTableA()[(int)((magnitude >> ((int)shift - 6)) & 127u)];
	}

	public static byte GetZeroCodingContext(uint flags, uint orientation)
	{
		// Orientation selects a 256-entry section and the low 8 flag bits select the entry:
		// orientation 2 with neighbor bits 5 gives index 517.
		return CodeTables.GetByteTableA()[(int)(orientation << 8) | ((int)flags & 255)];
	}

	private static void MarkSignificant(short[] flags, int sign, int stride, long index)
	{
		flags[index - stride - 1L] |= 2;
		flags[index - stride] |= (short)SignNeighborFlags[sign];
		flags[index - stride + 1L] |= 4;
		flags[index - 1L] |= (short)SignNeighborFlags[sign + 2];
		// The guard ring keeps all eight neighbor writes inside the array for edge samples.
		flags[index] |= 4096;
		flags[index + 1L] |= (short)SignNeighborFlags[sign + 4];
		flags[index + stride - 1L] |= 1;
		flags[index + stride] |= (short)SignNeighborFlags[sign + 6];
		flags[index + stride + 1L] |= 8;
	}

	/// <summary>
	/// Carries one block's parameters into EncodePass and GetPassDistortion; EncodeCodeBlock builds
	/// a new instance for each block.
	/// </summary>
	private sealed class EncodingState
	{
		private DecoderState6 codeBlock;

		private double[] gains;

		private CodecState2 distortionMeter;

		private uint bandOrientation;

		private int componentIndex;

		private int resolutionLevel;

		private uint transformType;

		private float quantizationStep;

		private uint codingOptions;

		public DecoderState6 GetCodeBlock()
		{
			return this.codeBlock;
		}

		public void SetCodeBlock(DecoderState6 data)
		{
			this.codeBlock = data;
		}

		public double[] GetGains()
		{
			return this.gains;
		}

		public void SetGains(double[] value)
		{
			this.gains = value;
		}

		public CodecState2 GetDistortionMeter()
		{
			return this.distortionMeter;
		}

		public void SetDistortionMeter(CodecState2 value)
		{
			this.distortionMeter = value;
		}

		public uint GetBandOrientation()
		{
			return this.bandOrientation;
		}

		public void SetBandOrientation(uint type)
		{
			this.bandOrientation = type;
		}

		public int GetComponentIndex()
		{
			return this.componentIndex;
		}

		public void SetComponentIndex(int index)
		{
			this.componentIndex = index;
		}

		public int GetResolutionLevel()
		{
			return this.resolutionLevel;
		}

		public void SetResolutionLevel(int level)
		{
			this.resolutionLevel = level;
		}

		public uint GetTransformType()
		{
			return this.transformType;
		}

		public void SetTransformType(uint a)
		{
			this.transformType = a;
		}

		public float GetQuantizationStep()
		{
			return this.quantizationStep;
		}

		public void SetQuantizationStep(float a)
		{
			this.quantizationStep = a;
		}

		public uint GetCodingOptions()
		{
			return this.codingOptions;
		}

		public void SetCodingOptions(uint a)
		{
			this.codingOptions = a;
		}
	}
}
