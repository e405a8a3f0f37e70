internal sealed partial class Jpeg2000BlockEncoder
{
	private sealed partial class EncodeState
	{
		private CodeBlock codeBlock;

		private double[] weights;

		private ColorTransformState transformState;

		private uint bandFlags;

		private int componentIndex;

		private int resolutionLevel;

		private uint transformType;

		private float stepSize;

		private uint codingStyle;
	}

	/// <summary>
	/// These bit pairs are OR-ed into the four edge neighbours by UpdateNeighborFlags, indexed sign
	/// + 0, 2, 4 and 6 for the cells above, left, right and below. Even entries serve positive
	/// coefficients and odd entries serve negative ones.
	/// </summary>
	private static readonly int[] NeighborSignFlags = new int[]
	{
		64,
		1088,
		32,
		544,
		128,
		2176,
		16,
		272
	};

	public MqEncoder Encoder = new MqEncoder();

	/// <summary>
	/// Holds the samples of the current code block in row-major order with Width per row. Each
	/// sample is shifted left by 6, so bit plane p lives at bit p + 6.
	/// </summary>
	public int[] Coefficients;

	/// <summary>
	/// Per-coefficient state bits on a grid padded by one cell on every side, so coefficient (y, x)
	/// sits at (y + 1) × FlagStride + x + 1. Bit 4096 marks significance, 16384 marks a visit by
	/// the significance pass, and 8192 marks a refinement already coded.
	/// </summary>
	public short[] Flags;

	public uint Width;

	public uint Height;

	public uint CoefficientCapacity;

	public uint FlagCapacity;

	public uint FlagStride;

	public Jpeg2000BlockEncoder()
	{
		// Nineteen nodes cover the indices 0, 17 and 18 that EncodeCodeBlock passes to agrs for
		// each block.
		this.Encoder.agrs(new TreeNode[19]);
		for (int i = 0; i < this.Encoder.agrs().Length; i++)
		{
			this.Encoder.agrs()[i] = new TreeNode();
		}
	}

	/// <summary>
	/// Walks the components, their entries, each entry's bands and precincts, down to the code
	/// blocks. Each block is loaded and then encoded through the shared Coefficients and Flags
	/// buffers. The transform state's Scale is reset to 0 here, and EncodePass adds every pass's
	/// distortion to it.
	/// </summary>
	public void EncodeTiles(ColorTransformState[] states, ImageState image, double[] weights)
	{
		ColorTransformState state = states[0];
		state.Scale(0.0);
		Aspose.PSD.Multithreading.InterruptMonitor monitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
		// LoadCoefficients uses this value as the row stride of the component sample arrays.
		uint stride = (uint)(state.TileWidth() - state.SourceWidth());
		int componentCount = (int)state.Flags();
		for (int i = 0; i < componentCount; i++)
		{
			LayerRecord component = state.Segments()[i];
			ArithmeticDecoderState coding = image.Palettes()[i];
			int entryCount = (int)component.GetChecksum();
			for (int j = 0; j < entryCount; j++)
			{
				ColorEntry2 entry = component.GetEntries()[j];
				// Entries are counted down, so the first entry gets the highest level and the last
				// entry gets 0.
				int level = entryCount - 1 - j;
				int bandCount = (int)entry.aulg();
				int precinctCount = (int)(entry.auld() * entry.aulf());
				for (int k = 0; k < bandCount; k++)
				{
					Resolution band = entry.aule()[k];
					for (int l = 0; l < precinctCount; l++)
					{
						ImageMetadata precinct = band.apau()[l];
						int blockCount = (int)(precinct.Offset() * precinct.Length());
						for (int m = 0; m < blockCount; m++)
						{
							if (monitor != null && monitor.IsInterrupted)
							{
								throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
							}
							CodeBlock block = precinct.Palettes()[m];
							this.LoadCoefficients(block, j, band, component, stride, coding);
							this.EncodeCodeBlock(block, band, i, level, coding, state, weights);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies the block's samples from the component into Coefficients. The block origin is made
	/// band-relative, and bits 1 and 2 of apat() move it right or down by the previous entry's
	/// extent, so entryIndex must then be above 0. Each sample becomes an integer shifted left by
	/// 6.
	/// </summary>
	private void LoadCoefficients(CodeBlock block, int entryIndex, Resolution band, LayerRecord component, uint stride, ArithmeticDecoderState coding)
	{
		int x = block.asuw() - band.hbh();
		int y = block.aair() - band.hbi();
		if ((band.apat() & 1u) > 0u)
		{
			ColorEntry2 previous = component.GetEntries()[entryIndex - 1];
			x += previous.aidt() - previous.aidr();
		}
		if ((band.apat() & 2u) > 0u)
		{
			ColorEntry2 previous = component.GetEntries()[entryIndex - 1];
			y += previous.aidu() - previous.aids();
		}
		this.PrepareBuffers((uint)(block.aais() - block.asuw()), (uint)(block.aait() - block.aair()));
		int[] coefficients = this.Coefficients;
		uint width = this.Width;
		uint height = this.Height;
		long offset = y * stride + x;
		if (coding.ahhj() == 1u)
		{
			// A plain int[] is indexed directly; the fallback calls GetIndices for each sample and
			// uses an int index.
			if ((object)component.GetIndices() is int[])
			{
				int[] indices = (int[])(object)component.GetIndices();
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						int value = indices[offset + row * stride + column];
						coefficients[row * width + column] = value << 6;
					}
				}
				return;
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					int value = component.GetIndices()[(int)(offset + row * stride + column)];
					coefficients[row * width + column] = value << 6;
				}
			}
			return;
		}
		else
		{
			if ((object)component.GetWeights() is float[])
			{
				float[] samples = (float[])(object)component.GetWeights();
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						float sample = samples[offset + row * stride + column];
						// The quotient by apav() is truncated toward zero with its sign kept. For
						// example, -7.9 with apav() 2 gives 3.95, which floors to 3; the value is
						// -3, stored as -192.
						int value = System.Math.Sign(sample) * (int)System.Math.Floor((double)(System.Math.Abs(sample) / band.apav()));
						coefficients[row * width + column] = value << 6;
					}
				}
				return;
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					float sample = component.GetWeights()[(int)(offset + row * stride + column)];
					int value = System.Math.Sign(sample) * (int)System.Math.Floor((double)(System.Math.Abs(sample) / band.apav()));
					coefficients[row * width + column] = value << 6;
				}
			}
			return;
		}
	}

	/// <summary>
	/// Derives the block's bit-plane count from its largest magnitude, then resets the encoder and
	/// presets indices 18, 17 and 0. It runs passes from the top plane down to plane 0 and ends
	/// with the closing call chosen by style bits 16 and 1.
	/// </summary>
	private void EncodeCodeBlock(CodeBlock block, Resolution band, int componentIndex, int level, ArithmeticDecoderState coding, ColorTransformState state, double[] weights)
	{
		uint style = coding.ahhi();
		MqEncoder encoder = this.Encoder;
		int maxMagnitude = 0;
		int passIndex = 0;
		int passDistortion = 0;
		double totalDistortion = 0.0;
		for (int i = 0; i < this.Width * this.Height; i++)
		{
			int magnitude = System.Math.Abs(this.Coefficients[i]);
			maxMagnitude = IntMath2.Max(maxMagnitude, magnitude);
		}
		// Six is subtracted to undo the shift added by LoadCoefficients. If Log2 gives the floor,
		// a largest magnitude of 640 (10 << 6) yields 9 + 1 - 6 = 4 planes. An all-zero block
		// yields 0 planes and no passes.
		block.aaiq((uint)((maxMagnitude > 0) ? (IntMath2.Log2(maxMagnitude) + 1 - 6) : 0));
		int bitPlane = (int)block.asux() - 1;
		// Coding starts with a cleanup pass (type 2) on the top plane. AdvancePass then cycles
		// significance (0), refinement (1) and cleanup (2) on each lower plane, so 4 planes give 1
		// + 3 × 3 = 10 passes.
		uint passType = 2u;
		encoder.audn();
		encoder.audo();
		encoder.agrs(18, 0, 46);
		encoder.agrs(17, 0, 3);
		encoder.agrs(0, 0, 4);
		encoder.agrs(block.aaiq());
		Jpeg2000BlockEncoder.EncodeState encodeState = new Jpeg2000BlockEncoder.EncodeState();
		encodeState.ofd(block);
		encodeState.ofd(state);
		encodeState.ofd(weights);
		encodeState.ofd(band.apat());
		encodeState.ofd(componentIndex);
		encodeState.ofe(level);
		encodeState.ofe(coding.ahhj());
		encodeState.ofd(band.apav());
		encodeState.off(style);
		while (bitPlane >= 0)
		{
			passIndex = this.EncodePass(encodeState, passIndex, ref bitPlane, ref passType, ref passDistortion, ref totalDistortion);
		}
		// Style bit 16 selects agrz; without it, agrv runs only when style bit 1 is clear.
		if ((style & 16u) > 0u)
		{
			encoder.agrz();
		}
		else if ((style & 1u) <= 0u)
		{
			encoder.agrv();
		}
		block.aaiu((uint)passIndex);
		Jpeg2000BlockEncoder.UpdatePassLengths(block, encoder);
	}

	/// <summary>
	/// Caps each pass's recorded end position at MqEncoder.agrs(encoder) and steps back one when
	/// the byte of block.aaiq() at that position is 255. It then stores in lzd the length since the
	/// previous pass, so ends of 12 and 20 give 8.
	/// </summary>
	private static void UpdatePassLengths(CodeBlock block, MqEncoder encoder)
	{
		for (int i = 0; i < block.aaiu(); i++)
		{
			PassInfo pass = block.asuz(i);
			if (pass.lzc() > MqEncoder.agrs(encoder))
			{
				pass.lzc(MqEncoder.agrs(encoder));
			}
			if (pass.lzc() > 1u && block.aaiq()[(int)pass.lzc()] == 255)
			{
				pass.lzc(pass.lzc() - 1u);
			}
			pass.lzd(pass.lzc() - ((i == 0) ? 0u : block.asuz(i - 1).lzc()));
		}
	}

	/// <summary>
	/// Codes one pass for the current passType and bitPlane, then adds its distortion to the
	/// running total and to the transform's Scale. Termination must come before advancing, because
	/// AdvancePass reads the lze flag that TerminatePass has just set.
	/// </summary>
	private int EncodePass(Jpeg2000BlockEncoder.EncodeState state, int passIndex, ref int bitPlane, ref uint passType, ref int passDistortion, ref double totalDistortion)
	{
		PassInfo pass = state.ofd().asuz(passIndex);
		uint terminated = 3u;
		// Raw bypass applies only to significance and refinement passes below plane asux() - 4,
		// and only when style bit 1 is set.
		byte bypass = (bitPlane < (int)(state.ofd().asux() - 4u) && passType < 2u && (state.off() & 1u) > 0u) ? (byte)1 : (byte)0;
		switch (passType)
		{
		case 0u:
			this.SignificancePass(bitPlane, state.aqix(), ref passDistortion, bypass, state.off());
			break;
		case 1u:
			this.RefinementPass(bitPlane, ref passDistortion, bypass, state.off());
			break;
		case 2u:
			this.CleanupPass(bitPlane, state.aqix(), ref passDistortion, state.off());
			if ((state.off() & 32u) > 0u)
			{
				this.Encoder.agru();
			}
			break;
		default:
			throw new Aspose.PSD.CoreExceptions.ImageFormats.Jpeg2000Exception(StringTable.DecodeString(2109618627));
		}
		double delta = Jpeg2000BlockEncoder.ComputeDistortion(state, passDistortion, bitPlane);
		totalDistortion += delta;
		ColorTransformState transform = state.aqiw();
		transform.Scale(transform.Scale() + delta);
		terminated = this.TerminatePass(state.ofd(), state.off(), bitPlane, passType, terminated, pass);
		this.AdvancePass(state.ofd(), state.off(), ref bitPlane, ref passType, pass);
		// The pass records the cumulative distortion and the encoder position plus 3, or plus 1
		// when TerminatePass ended it. UpdatePassLengths later caps these positions.
		pass.lzc(totalDistortion);
		pass.lzc(MqEncoder.agrs(this.Encoder) + terminated);
		if ((state.off() & 2u) > 0u)
		{
			this.Encoder.agry();
		}
		return passIndex + 1;
	}

	/// <summary>
	/// Moves to the next pass type and drops a plane after each cleanup. After a terminated pass
	/// with planes left, the encoder is restarted through agrw when the next pass is a bypass pass,
	/// or through agrx otherwise.
	/// </summary>
	private void AdvancePass(CodeBlock block, uint style, ref int bitPlane, ref uint passType, PassInfo pass)
	{
		if ((passType += 1u) == 3u)
		{
			passType = 0u;
			bitPlane--;
		}
		if (pass.lze() > 0u && bitPlane > 0)
		{
			byte bypass = (bitPlane < (int)(block.asux() - 4u) && passType < 2u && (style & 1u) > 0u) ? (byte)1 : (byte)0;
			if (bypass == 1)
			{
				this.Encoder.agrw();
				return;
			}
			this.Encoder.agrx();
		}
	}

	/// <summary>
	/// Style bit 4 ends every pass except the last cleanup on plane 0. With bit 1 instead,
	/// refinement and cleanup passes below plane asux() - 4 are ended, as is the cleanup on that
	/// plane itself; with asux() 10, plane 5's significance pass stays open. When asux() is below
	/// 4, the uint subtraction wraps and the int cast gives a negative bound, so that branch never
	/// matches.
	/// </summary>
	private uint TerminatePass(CodeBlock block, uint style, int bitPlane, uint passType, uint terminated, PassInfo pass)
	{
		if ((style & 4u) > 0u && (passType != 2u || bitPlane - 1 >= 0))
		{
			this.Encoder.agrv();
			terminated = 1u;
			pass.lze(1u);
		}
		else if (((bitPlane < (int)(block.asux() - 4u) && passType > 0u) || (bitPlane == (int)(block.asux() - 4u) && passType == 2u)) && (style & 1u) > 0u)
		{
			this.Encoder.agrv();
			terminated = 1u;
			pass.lze(1u);
		}
		else
		{
			pass.lze(0u);
		}
		return terminated;
	}

	/// <summary>
	/// Multiplies the weight at aqiy() (1 when aqiv() is null), a gain from acqf or acqg chosen by
	/// aqja(), aqiz() and 2^bitPlane, then squares the product and scales it by passDistortion /
	/// 8192. For example, weight 1, gain 2, aqiz() 0.5 and plane 3 give 8; with passDistortion 1024
	/// the result is 64 × 1024 / 8192 = 8.
	/// </summary>
	private static double ComputeDistortion(Jpeg2000BlockEncoder.EncodeState state, int passDistortion, int bitPlane)
	{
		double weight = 1.0;
		if (state.aqiv() != null)
		{
			weight = state.aqiv()[(int)state.aqiy()];
		}
		double gain;
		if (state.aqja() == 1u)
		{
			gain = QuantizationMath.acqf(state.ofe(), state.aqix());
		}
		else
		{
			gain = QuantizationMath.acqg(state.ofe(), state.aqix());
		}
		double result = weight * gain * state.aqiz() * (double)(1 << bitPlane);
		result *= result * (double)passDistortion / 8192.0;
		return result;
	}

	/// <summary>
	/// Visits the block in stripes of four rows, column by column. A column whose four flags show
	/// no significance and no significant neighbours is coded in run mode. Otherwise, each
	/// coefficient not yet coded in this plane goes to CleanupCoefficient.
	/// </summary>
	private void CleanupPass(int bitPlane, uint orientation, ref int passDistortion, uint style)
	{
		MqEncoder encoder = this.Encoder;
		passDistortion = 0;
		bool runMode = false;
		int mask = 1 << bitPlane + 6;
		int height = (int)this.Height;
		int width = (int)this.Width;
		int stride = (int)this.FlagStride;
		for (int row = 0; row < height; row += 4)
		{
			for (int column = 0; column < width; column++)
			{
				runMode = this.IsRunLengthCandidate(style, row, runMode, column);
				int start;
				// A true return means all four coefficients were zero at this plane and one symbol
				// covered the column. Otherwise, start marks where per-coefficient coding resumes;
				// in run mode, that first coefficient is already known to be significant.
				if (!this.EncodeRunLength(runMode, row, column, mask, encoder, out start))
				{
					for (int y = row + start; y < row + 4 && y < height; y++)
					{
						// With style bit 8, the stripe's last row, or the block's last row, reads
						// its flags through the -195 mask, which drops those bits from context
						// selection.
						int causal = (((style & 8u) > 0u) && (y == row + 3 || y == height - 1)) ? 1 : 0;
						long flagIndex = (long)((y + 1) * stride + column + 1);
						long coefficientIndex = (long)(y * width + column);
						this.CleanupCoefficient(flagIndex, coefficientIndex, orientation, bitPlane, causal, ref passDistortion, runMode && y == row + start);
					}
				}
			}
		}
	}

	/// <summary>
	/// In run mode, one symbol sent with 17 says whether any of the four coefficients is
	/// significant at this plane. If one is, two symbols sent with 18 give its row, high bit first;
	/// start 2 sends 1 then 0. Run mode implies a full stripe, so the four reads stay inside the
	/// block.
	/// </summary>
	private bool EncodeRunLength(bool runMode, int row, int column, int mask, MqEncoder encoder, out int start)
	{
		if (runMode)
		{
			start = 0;
			while (start < 4)
			{
				if ((System.Math.Abs(this.Coefficients[(row + start) * this.Width + column]) & mask) > 0)
				{
					break;
				}
				start++;
			}
			encoder.agrs(17);
			encoder.agrs((start == 4) ? 0u : 1u, 17);
			if (start == 4)
			{
				return true;
			}
			encoder.agrs(18);
			encoder.agrs((uint)((start >> 1 > 0) ? 1 : 0), 18);
			encoder.agrs((uint)(((start & 1) > 0) ? 1 : 0), 18);
		}
		else
		{
			start = 0;
		}
		return false;
	}

	/// <summary>
	/// Run mode needs a full four-row stripe with none of the 20735 bits set in the column's four
	/// flag entries; under style bit 8, the fourth row is tested with -1095 instead. The incoming
	/// candidate value is overwritten on every path.
	/// </summary>
	private bool IsRunLengthCandidate(uint style, int row, bool candidate, int column)
	{
		if (row + 3 < this.Height)
		{
			if ((style & 8u) > 0u)
			{
				candidate = ((this.GetFlag(1 + row, 1 + column) & 20735) <= 0 && (this.GetFlag(2 + row, 1 + column) & 20735) <= 0 && (this.GetFlag(3 + row, 1 + column) & 20735) <= 0 && ((this.GetFlag(4 + row, 1 + column) & -1095) <= 0));
			}
			else
			{
				candidate = ((this.GetFlag(1 + row, 1 + column) & 20735) <= 0 && (this.GetFlag(2 + row, 1 + column) & 20735) <= 0 && (this.GetFlag(3 + row, 1 + column) & 20735) <= 0 && ((this.GetFlag(4 + row, 1 + column) & 20735) <= 0));
			}
		}
		else
		{
			candidate = false;
		}
		return candidate;
	}

	/// <summary>
	/// A coefficient reached from run mode codes only its sign. Any other coefficient is coded only
	/// when neither bit 4096 nor bit 16384 is set: first its significance, then, if significant,
	/// its sign XOR the predicted sign, followed by a neighbour update. Clearing 16384 at the end
	/// resets the significance-pass mark for the next plane.
	/// </summary>
	private void CleanupCoefficient(long flagIndex, long coefficientIndex, uint orientation, int bitPlane, int causal, ref int passDistortion, bool fromRun)
	{
		MqEncoder encoder = this.Encoder;
		uint flags = (uint)((causal <= 0) ? ((int)this.Flags[flagIndex]) : (this.Flags[flagIndex] & -195));
		if (fromRun)
		{
			passDistortion += Jpeg2000BlockEncoder.GetSignificanceDistortion((uint)System.Math.Abs(this.Coefficients[coefficientIndex]), (uint)(bitPlane + 6));
			encoder.agrs(Jpeg2000BlockEncoder.GetSignContext(flags));
			int sign = (this.Coefficients[coefficientIndex] < 0) ? 1 : 0;
			encoder.agrs((uint)(sign ^ Jpeg2000BlockEncoder.GetSignPrediction(flags)), Jpeg2000BlockEncoder.GetSignContext(flags));
			Jpeg2000BlockEncoder.UpdateNeighborFlags(this.Flags, sign, this.FlagStride, flagIndex);
		}
		if (!fromRun && (this.Flags[flagIndex] & 20480) <= 0)
		{
			encoder.agrs((int)Jpeg2000BlockEncoder.GetZeroContext(flags, orientation));
			int mask = 1 << bitPlane + 6;
			int significant = ((System.Math.Abs(this.Coefficients[coefficientIndex]) & mask) > 0) ? 1 : 0;
			encoder.agrs((uint)significant, (int)Jpeg2000BlockEncoder.GetZeroContext(flags, orientation));
			if (significant > 0)
			{
				passDistortion += Jpeg2000BlockEncoder.GetSignificanceDistortion((uint)System.Math.Abs(this.Coefficients[coefficientIndex]), (uint)(bitPlane + 6));
				encoder.agrs(Jpeg2000BlockEncoder.GetSignContext(flags));
				int sign = (this.Coefficients[coefficientIndex] < 0) ? 1 : 0;
				encoder.agrs((uint)(sign ^ Jpeg2000BlockEncoder.GetSignPrediction(flags)), Jpeg2000BlockEncoder.GetSignContext(flags));
				Jpeg2000BlockEncoder.UpdateNeighborFlags(this.Flags, sign, this.FlagStride, flagIndex);
			}
		}
		this.Flags[flagIndex] &= -16385;
	}

	private short GetFlag(int row, int column)
	{
		return this.Flags[row * this.FlagStride + column];
	}

	private void RefinementPass(int bitPlane, ref int passDistortion, byte bypass, uint style)
	{
		passDistortion = 0;
		int mask = 1 << bitPlane + 6;
		int width = (int)this.Width;
		int height = (int)this.Height;
		int stride = (int)this.FlagStride;
		for (int row = 0; row < height; row += 4)
		{
			for (int column = 0; column < width; column++)
			{
				for (int y = row; y < row + 4 && y < height; y++)
				{
					int causal = (((style & 8u) > 0u) && (y == row + 3 || y == height - 1)) ? 1 : 0;
					long flagIndex = (long)((y + 1) * stride + column + 1);
					long coefficientIndex = (long)(y * width + column);
					this.RefineCoefficient(flagIndex, coefficientIndex, bitPlane, mask, ref passDistortion, bypass, causal);
				}
			}
		}
	}

	private void RefineCoefficient(long flagIndex, long coefficientIndex, int bitPlane, int mask, ref int passDistortion, byte bypass, int causal)
	{
		MqEncoder encoder = this.Encoder;
		uint flags = (uint)((causal <= 0) ? ((int)this.Flags[flagIndex]) : (this.Flags[flagIndex] & -195));
		// Selects coefficients with bit 4096 set and bit 16384 clear, so coefficients made
		// significant in this plane's significance pass are not refined yet.
		if ((flags & 20480u) == 4096u)
		{
			passDistortion += Jpeg2000BlockEncoder.GetRefinementDistortion((uint)System.Math.Abs(this.Coefficients[coefficientIndex]), (uint)(bitPlane + 6));
			int bit = ((System.Math.Abs(this.Coefficients[coefficientIndex]) & mask) > 0) ? 1 : 0;
			encoder.agrs(Jpeg2000BlockEncoder.GetRefinementContext(flags));
			if (bypass == 1)
			{
				encoder.agrs((uint)bit);
			}
			else
			{
				encoder.agrs((uint)bit, Jpeg2000BlockEncoder.GetRefinementContext(flags));
			}
			// Sets 8192 so GetRefinementContext returns 16 from now on. Before the first
			// refinement, it returns 15 when any of the low eight neighbour bits is set and 14
			// otherwise.
			this.Flags[flagIndex] |= 8192;
		}
	}

	private static int GetRefinementContext(uint flags)
	{
		int context = ((flags & 255u) > 0u) ? 15 : 14;
		return ((flags & 8192u) > 0u) ? 16 : context;
	}

	private static int GetRefinementDistortion(uint magnitude, uint shift)
	{
		if (shift > 6u)
		{
			// Indexes by seven magnitude bits whose top bit is the current plane's bit, so shift 9
			// uses (magnitude >> 3) & 127. Plane 0 uses the low seven bits and the other table.
			return CodingTables2.atzc()[magnitude >> (int)shift - 6 & 127u];
		}
		return CodingTables2.afwo()[magnitude & 127u];
	}

	/// <summary>
	/// Codes, in stripe order, each coefficient that is not yet significant but has a neighbour bit
	/// among the low eight flag bits. It marks every visited coefficient with 16384 so the cleanup
	/// pass skips it.
	/// </summary>
	private void SignificancePass(int bitPlane, uint orientation, ref int passDistortion, byte bypass, uint style)
	{
		passDistortion = 0;
		int width = (int)this.Width;
		int height = (int)this.Height;
		int stride = (int)this.FlagStride;
		for (int row = 0; row < height; row += 4)
		{
			for (int column = 0; column < width; column++)
			{
				for (int y = row; y < row + 4 && y < height; y++)
				{
					int causal = (((style & 8u) > 0u) && (y == row + 3 || y == height - 1)) ? 1 : 0;
					long flagIndex = (long)((y + 1) * stride + column + 1);
					long coefficientIndex = (long)(y * width + column);
					this.SignificanceCoefficient(flagIndex, coefficientIndex, orientation, bitPlane, causal, ref passDistortion, bypass);
				}
			}
		}
	}

	private void SignificanceCoefficient(long flagIndex, long coefficientIndex, uint orientation, int bitPlane, int causal, ref int passDistortion, byte bypass)
	{
		MqEncoder encoder = this.Encoder;
		uint flags = (uint)((causal <= 0) ? ((int)this.Flags[flagIndex]) : (this.Flags[flagIndex] & -195));
		if ((flags & 255u) > 0u && (flags & 20480u) <= 0u)
		{
			int mask = 1 << bitPlane + 6;
			int bit = ((System.Math.Abs(this.Coefficients[coefficientIndex]) & mask) > 0) ? 1 : 0;
			encoder.agrs((int)Jpeg2000BlockEncoder.GetZeroContext(flags, orientation));
			if (bypass == 1)
			{
				encoder.agrs((uint)bit);
			}
			else
			{
				encoder.agrs((uint)bit, (int)Jpeg2000BlockEncoder.GetZeroContext(flags, orientation));
			}
			if (bit > 0)
			{
				bit = ((this.Coefficients[coefficientIndex] < 0) ? 1 : 0);
				passDistortion += Jpeg2000BlockEncoder.GetSignificanceDistortion((uint)System.Math.Abs(this.Coefficients[coefficientIndex]), (uint)(bitPlane + 6));
				encoder.agrs(Jpeg2000BlockEncoder.GetSignContext(flags));
				if (bypass == 1)
				{
					encoder.agrs((uint)bit);
				}
				else
				{
					encoder.agrs((uint)(bit ^ Jpeg2000BlockEncoder.GetSignPrediction(flags)), Jpeg2000BlockEncoder.GetSignContext(flags));
				}
				Jpeg2000BlockEncoder.UpdateNeighborFlags(this.Flags, bit, this.FlagStride, flagIndex);
			}
			this.Flags[flagIndex] |= 16384;
		}
	}

	private static byte GetSignPrediction(uint flags)
	{
		// Bits 4 to 11 of the flags, shifted down, give a table index from 0 to 255;
		// GetSignContext uses the same index.
		return CodingTables2.afwn()[(flags & 4080u) >> 4];
	}

	private static int GetSignContext(uint flags)
	{
		return CodingTables2.afwm()[(flags & 4080u) >> 4];
	}

	private static int GetSignificanceDistortion(uint magnitude, uint shift)
	{
		if (shift > 6u)
		{
			return CodingTables2.atza()[magnitude >> (int)shift - 6 & 127u];
		}
		return CodingTables2.atzb()[magnitude & 127u];
	}

	public static byte GetZeroContext(uint flags, uint orientation)
	{
		// The orientation picks a block of 256 entries, and the low eight flag bits pick the entry
		// within it. For example, orientation 2 with flags 5 reads entry 517.
		return CodingTables2.afwl()[orientation << 8 | flags & 255u];
	}

	/// <summary>
	/// Reuses the arrays when they are large enough but clears their whole capacity, so no state
	/// survives from an earlier block. A 32 by 32 block gets FlagStride 34 and 34 × 34 = 1156 flag
	/// entries.
	/// </summary>
	private void PrepareBuffers(uint width, uint height)
	{
		uint coefficientCount = width * height;
		if (coefficientCount > this.CoefficientCapacity)
		{
			this.Coefficients = new int[coefficientCount];
			this.CoefficientCapacity = coefficientCount;
		}
		for (int i = 0; i < this.CoefficientCapacity; i++)
		{
			this.Coefficients[i] = 0;
		}
		this.FlagStride = width + 2u;
		uint flagCount = this.FlagStride * (height + 2u);
		if (flagCount > this.FlagCapacity)
		{
			this.Flags = new short[flagCount];
			this.FlagCapacity = flagCount;
		}
		for (int j = 0; j < this.FlagCapacity; j++)
		{
			this.Flags[j] = 0;
		}
		this.Width = width;
		this.Height = height;
	}

	/// <summary>
	/// Marks all eight neighbours of the newly significant coefficient and sets 4096 on the
	/// coefficient itself; the edge neighbours get sign-dependent bits from NeighborSignFlags. The
	/// one-cell padding keeps these writes in bounds at block edges.
	/// </summary>
	private static void UpdateNeighborFlags(short[] flags, int sign, uint stride, long index)
	{
		flags[index - stride - 1L] |= 2;
		flags[index - stride] |= (short)Jpeg2000BlockEncoder.NeighborSignFlags[sign];
		flags[index - stride + 1L] |= 4;
		flags[index - 1L] |= (short)Jpeg2000BlockEncoder.NeighborSignFlags[sign + 2];
		flags[index] |= 4096;
		flags[index + 1L] |= (short)Jpeg2000BlockEncoder.NeighborSignFlags[sign + 4];
		flags[index + stride - 1L] |= 1;
		flags[index + stride] |= (short)Jpeg2000BlockEncoder.NeighborSignFlags[sign + 6];
		flags[index + stride + 1L] |= 8;
	}
}
