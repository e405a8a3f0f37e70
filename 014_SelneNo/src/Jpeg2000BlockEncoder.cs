/*
 * Encodes the code blocks of a tile's components into arithmetic-coded bit-plane passes, as the
 * JPEG 2000 block coder does. EncodeTileComponent walks every component, resolution, band,
 * precinct and code block. For each block, LoadCodeBlock copies or quantizes the samples into the
 * shared coefficients array and sizes the bordered stateFlags array, then EncodeCodeBlock runs
 * passes from the top bit plane down through EncodePass. The coefficients, stateFlags, block size
 * and the single ArithmeticCoder are instance state reused by every block, so one encoder cannot
 * encode two blocks at once. Each pass adds its weighted distortion decrease to its pass record
 * and to the tile's running total.
 */
using System;

internal sealed class Jpeg2000BlockEncoder
{
	public QmArithmeticCoder ArithmeticCoder;

	private int[] coefficients;

	private short[] stateFlags;

	private int blockWidth;

	private int blockHeight;

	private int flagsStride;

	/// <summary>
	/// Entries come in pairs by sign index: entry ci is the bit an orthogonal neighbour gets for a
	/// positive coefficient (ci 0), and entry ci + 1 adds a sign bit for a negative one; for
	/// example, 64 for positive and 1088 = 64 | 1024 for negative.
	/// </summary>
	private static readonly int[] NeighbourSignFlags = new int[8] { 64, 1088, 32, 544, 128, 2176, 16, 272 };

	public Jpeg2000BlockEncoder()
	{
		ArithmeticCoder = new QmArithmeticCoder();
		// Refinement uses contexts 14 to 16 and the cleanup run mode uses 17 and 18; zero-coding
		// and sign contexts come from the CodingTables lookups.
		ArithmeticCoder.SetContextStates(new TreeNode[19]);
		for (int i = 0; i < ArithmeticCoder.GetContextStates().Length; i++)
		{
			ArithmeticCoder.GetContextStates()[i] = new TreeNode();
		}
	}

	public void EncodeTileComponent(ParameterBlock[] imgareas, DecoderState3 tccp, double[] mct_norms)
	{
		SelneNo.Multithreading.IInterruptMonitor interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		ParameterBlock tile = imgareas[0];
		// Zeroed here because every EncodePass adds its distortion decrease to this tile total.
		tile.SetScale(0.0);
		// Used as the row stride of the component sample arrays when LoadCodeBlock indexes them.
		uint num = (uint)(tile.GetStride() - tile.GetSampleCount());
		int num2 = (int)tile.GetFlags();
		for (int i = 0; i < num2; i++)
		{
			ComponentHolder component = tile.GetSegments()[i];
			HashTable codingStyle = tccp.GetSegments()[i];
			int num3 = (int)component.bfku();
			for (int j = 0; j < num3; j++)
			{
				CodeTableState resolution = component.GetComponents()[j];
				// Resolution index counted from the top, passed on for the wavelet norm lookup:
				// with 3 resolutions, j = 0 gives 2.
				int num4 = num3 - 1 - j;
				int num5 = (int)resolution.GetTertiaryOffset();
				int num6 = (int)(resolution.GetPrimaryOffset() * resolution.GetSecondaryOffset());
				for (int k = 0; k < num5; k++)
				{
					ImageInfo3 band = resolution.GetCodeTables()[k];
					for (int num7 = 0; num7 < num6; num7++)
					{
						ParseState2 precinct = band.GetEntries()[num7];
						int num8 = (int)(precinct.GetOffset() * precinct.GetLength());
						for (int num9 = 0; num9 < num8; num9++)
						{
							// The interrupt is checked once per code block, before that block is
							// loaded.
							if (interruptMonitor != null && interruptMonitor.IsInterrupted)
							{
								throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
							}
							DecoderWorkspace codeBlock = precinct.GetChildren()[num9];
							LoadCodeBlock(codeBlock, j, band, component, num, codingStyle);
							EncodeCodeBlock(codeBlock, band, i, num4, codingStyle, tile, mct_norms);
						}
					}
				}
			}
		}
	}

	private void LoadCodeBlock(DecoderWorkspace cblk, int resno, ImageInfo3 band, ComponentHolder tilec, uint tileCompW, HashTable tccp)
	{
		// Block position relative to the origin of its band.
		int offsetX = cblk.GetPosition() - band.GetLevel();
		int offsetY = cblk.GetLength() - band.GetFlags();
		// Mask bit 1 shifts the start right by the width of the next lower resolution, and bit 2
		// shifts it down by that resolution's height. Both branches index resno - 1, so a band at
		// resolution 0 must have mask 0.
		if ((band.GetMask() & 1u) != 0)
		{
			CodeTableState previous = tilec.GetComponents()[resno - 1];
			offsetX += previous.GetTertiaryCount() - previous.GetPrimaryCount();
		}
		if ((band.GetMask() & 2u) != 0)
		{
			CodeTableState previous2 = tilec.GetComponents()[resno - 1];
			offsetY += previous2.GetQuaternaryCount() - previous2.GetSecondaryCount();
		}
		int num = cblk.GetOffset() - cblk.GetPosition();
		int num2 = cblk.GetDepth() - cblk.GetLength();
		blockWidth = num;
		blockHeight = num2;
		int num3 = num * num2;
		coefficients = new int[num3];
		int[] array = coefficients;
		// One border cell on each side lets UpdateNeighbourFlags write all eight neighbours of an
		// edge sample without bounds checks, so sample (r, c) lives at (r + 1) * flagsStride + c +
		// 1. For a 4x4 block the array holds 6 x 6 = 36 shorts.
		flagsStride = num + 2;
		int num4 = flagsStride * (num2 + 2);
		stateFlags = new short[num4];
		long num5 = offsetY * tileCompW + offsetX;
		// State 1 takes the integer samples unchanged; any other state quantizes the float
		// samples.
		if (tccp.GetState() == 1u)
		{
			int num6 = 0;
			if ((object)tilec.bfkw() is int[] array2)
			{
				for (int i = 0; i < num2; i++)
				{
					// Copies one block row at a time and advances the source by the component
					// stride.
					Array.Copy(array2, num5, array, num6, num);
					num5 += tileCompW;
					num6 += num;
				}
				return;
			}
			for (int j = 0; j < num2; j++)
			{
				for (int k = 0; k < num; k++)
				{
					int num7 = tilec.bfkw()[(int)(num5 + j * tileCompW + k)];
					array[j * num + k] = num7;
				}
			}
			return;
		}
		if ((object)tilec.bfky() is float[] array3)
		{
			for (int l = 0; l < num2; l++)
			{
				for (int m = 0; m < num; m++)
				{
					float num8 = array3[num5 + l * tileCompW + m];
					// Quantizes toward zero by the band scale: -7.9 with scale 2 gives -1 *
					// floor(3.95) = -3.
					int num9 = Math.Sign(num8) * (int)Math.Floor(Math.Abs(num8) / band.GetScale());
					array[l * num + m] = num9;
				}
			}
			return;
		}
		for (int n = 0; n < num2; n++)
		{
			for (int num10 = 0; num10 < num; num10++)
			{
				float num11 = tilec.bfky()[(int)(num5 + n * tileCompW + num10)];
				int num12 = Math.Sign(num11) * (int)Math.Floor(Math.Abs(num11) / band.GetScale());
				array[n * num + num10] = num12;
			}
		}
	}

	private void EncodeCodeBlock(DecoderWorkspace cblk, ImageInfo3 band, int compno, int resno, HashTable tccp, ParameterBlock tcd_tileno, double[] mct_norms)
	{
		uint codingFlags = tccp.GetBitCount();
		QmArithmeticCoder coder = ArithmeticCoder;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		double num4 = 0.0;
		int[] array = coefficients;
		for (int i = 0; i < coefficients.Length; i++)
		{
			// Six fractional bits are added, so each pass tests bit bpno + 6 and the distortion
			// lookups can read the bits below it.
			array[i] <<= 6;
			num = Math.Max(num, Math.Abs(array[i]));
		}
		// Counts the magnitude bit planes and stores the count through SetChecksum. A largest
		// magnitude of 20 becomes 1280, and with Log2 taken as the floor this gives 10 + 1 - 6 = 5
		// planes. An all-zero block gives 0, so the loop below codes no pass.
		cblk.SetChecksum((uint)((num > 0) ? (IntMath.Log2(num) + 1 - 6) : 0));
		int num7 = (int)cblk.GetChecksum() - 1;
		// The first pass is a cleanup pass (type 2), because no coefficient is significant yet at
		// the top plane.
		uint num8 = 2u;
		coder.ResetContextStates();
		// The run-length context (17), the run-position context (18) and context 0 start from
		// their own states instead of the reset default.
		coder.SetContextState(18, 0, 46);
		coder.SetContextState(17, 0, 3);
		coder.SetContextState(0, 0, 4);
		coder.StartDecoding(cblk.GetBuffer());
		CodingState state = new CodingState();
		state.SetCodeBlock(cblk);
		state.SetComponent(tcd_tileno);
		state.SetGains(mct_norms);
		state.SetSubbandType(band.GetMask());
		state.SetComponentIndex(compno);
		state.SetResolution(resno);
		state.SetTransform(tccp.GetState());
		state.SetScale(band.GetScale());
		state.SetCodingFlags(codingFlags);
		// Each EncodePass advances bpno and the pass type. With 3 planes the sequence is cleanup
		// at plane 2, then significance, refinement and cleanup at plane 1 and again at plane 0,
		// for 7 passes.
		while (num7 >= 0)
		{
			num3 = EncodePass(state, num3, ref num7, ref num8, ref num2, ref num4);
		}
		// With flag 0x10 the codeword ends through FlushRemainingBits; without it, the encoder is
		// flushed unless flag 1 is set.
		if ((codingFlags & 0x10u) != 0)
		{
			coder.FlushRemainingBits();
		}
		else if ((codingFlags & 1u) == 0)
		{
			coder.FlushEncoder();
		}
		// The pass count is stored first because UpdatePassLengths loops over it.
		cblk.SetReserved((uint)num3);
		UpdatePassLengths(cblk, coder);
	}

	private static void UpdatePassLengths(DecoderWorkspace cblk, QmArithmeticCoder mqc)
	{
		// Pass ends recorded during encoding include an added margin, so each end is clamped to
		// the bytes actually written.
		uint num = QmArithmeticCoder.GetBytesWritten(mqc);
		for (int i = 0; i < cblk.GetReserved(); i++)
		{
			RecordMetrics pass = cblk.GetEntry(i);
			if (pass.GetFlags() > num)
			{
				pass.SetFlags(num);
			}
			// An end that lands on a 0xFF byte is pulled back by one byte.
			if (pass.GetFlags() > 1 && cblk.GetBuffer()[(int)pass.GetFlags()] == 255)
			{
				uint num2 = pass.GetFlags();
				pass.SetFlags(num2 - 1);
			}
			// Turns cumulative ends into per-pass lengths: ends of 5, 9 and 9 give lengths 5, 4
			// and 0.
			pass.SetCount(pass.GetFlags() - ((i == 0) ? 0u : cblk.GetEntry(i - 1).GetFlags()));
		}
	}

	private int EncodePass(CodingState tcp, int passno, ref int bpno, ref uint cleanupPass, ref int nmsedec, ref double cumwmsedec)
	{
		RecordMetrics pass = tcp.GetCodeBlock().GetEntry(passno);
		uint num = 3u;
		// Raw bypass applies only to significance and refinement passes more than four planes
		// below the top, and only with flag 1; with 10 planes, for example, that means plane 5 and
		// lower.
		byte b = ((bpno < (int)(tcp.GetCodeBlock().GetChecksum() - 4) && cleanupPass < 2 && (tcp.GetCodingFlags() & 1u) != 0) ? ((byte)1) : ((byte)0));
		switch (cleanupPass)
		{
		case 0u:
			EncodeSignificancePass(bpno, tcp.GetSubbandType(), ref nmsedec, b, tcp.GetCodingFlags());
			break;
		case 1u:
			EncodeRefinementPass(bpno, ref nmsedec, b, tcp.GetCodingFlags());
			break;
		case 2u:
			EncodeCleanupPass(bpno, tcp.GetSubbandType(), ref nmsedec, tcp.GetCodingFlags());
			// Flag 0x20 adds a terminator symbol after each cleanup pass.
			if ((tcp.GetCodingFlags() & 0x20u) != 0)
			{
				ArithmeticCoder.CodeTerminator();
			}
			break;
		default:
			throw new SelneNo.CoreExceptions.ImageFormats.Jpeg2000Exception(StringTable.GetString(1522705408));
		}
		// The same decrease goes into the running total stored in the pass records and into the
		// tile component's scale total.
		double num2 = GetDistortionDecrease(tcp, nmsedec, bpno);
		cumwmsedec += num2;
		ParameterBlock tcd_tileno = tcp.GetComponent();
		tcd_tileno.SetScale(tcd_tileno.GetScale() + num2);
		// num starts at 3 and becomes 1 for a terminated pass; it is added to the byte count to
		// form the recorded pass end.
		num = TerminatePass(tcp.GetCodeBlock(), tcp.GetCodingFlags(), bpno, cleanupPass, num, pass);
		// The pass end is read only after AdvancePass has moved bpno and the type on, and possibly
		// reset or rewound the coder.
		AdvancePass(tcp.GetCodeBlock(), tcp.GetCodingFlags(), ref bpno, ref cleanupPass, pass);
		pass.SetScale(cumwmsedec);
		pass.SetFlags(QmArithmeticCoder.GetBytesWritten(ArithmeticCoder) + num);
		// Flag 2 resets the contexts after every pass.
		if ((tcp.GetCodingFlags() & 2u) != 0)
		{
			ArithmeticCoder.InitializeDefaultContexts();
		}
		return ++passno;
	}

	private void AdvancePass(DecoderWorkspace mycblk, uint cblksty, ref int bpno, ref uint cleanup_pass, RecordMetrics pass)
	{
		// After a cleanup pass the type wraps to significance and the next lower plane begins.
		if (++cleanup_pass == 3)
		{
			cleanup_pass = 0u;
			bpno--;
		}
		// Only after a terminated pass (length 1), and while planes remain, the coder is reset for
		// a following raw bypass pass or rewound for an arithmetic one.
		if (pass.GetLength() > 0 && bpno > 0)
		{
			int useBypass = ((bpno < (int)(mycblk.GetChecksum() - 4) && cleanup_pass < 2 && (cblksty & 1u) != 0) ? 1 : 0);
			if (useBypass == 1)
			{
				ArithmeticCoder.ResetEncoder();
			}
			else
			{
				ArithmeticCoder.RewindOutput();
			}
		}
	}

	private uint TerminatePass(DecoderWorkspace cblk, uint cblksty, int bpno, uint segs_completed, uint type, RecordMetrics pass)
	{
		// Flag 4 terminates every pass except the final cleanup at plane 0, which falls through to
		// the bypass check.
		if ((cblksty & 4u) != 0)
		{
			if (segs_completed != 2 || bpno - 1 >= 0)
			{
				ArithmeticCoder.FlushEncoder();
				type = 1u;
				pass.SetLength(1u);
				return type;
			}
		}
		// With flag 1, the refinement and cleanup passes of the bypass planes and the cleanup pass
		// at plane count minus 4 are terminated. Each of these is the last pass before a switch
		// between raw and arithmetic coding.
		if ((bpno < (int)(cblk.GetChecksum() - 4) && segs_completed > 0) || (bpno == (int)(cblk.GetChecksum() - 4) && segs_completed == 2))
		{
			if ((cblksty & 1u) != 0)
			{
				ArithmeticCoder.FlushEncoder();
				type = 1u;
				pass.SetLength(1u);
				return type;
			}
		}
		// An unterminated pass returns type unchanged, which is the 3 that EncodePass passes in.
		pass.SetLength(0u);
		return type;
	}

	private static double GetDistortionDecrease(CodingState tcp, int nmsedec, int bpno)
	{
		// The weight is the component's entry in mct_norms, or 1 when no norms are given.
		double num = 1.0;
		if (tcp.GetGains() != null)
		{
			num = tcp.GetGains()[tcp.GetComponentIndex()];
		}
		double num2 = ((tcp.GetTransform() == 1) ? WaveletTransform.GetHighPassNorm(tcp.GetResolution(), tcp.GetSubbandType()) : WaveletTransform.GetLowPassNorm(tcp.GetResolution(), tcp.GetSubbandType()));
		// The result is the squared step weight at this plane times nmsedec, divided by 8192. For
		// example, weight 1, scale 1 and bpno 2 give 4, and with nmsedec 100 the result is 16 *
		// 100 / 8192 ≈ 0.195.
		double num3 = num * num2 * (double)tcp.GetScale() * (double)(1 << bpno);
		return num3 * (num3 * (double)nmsedec / 8192.0);
	}

	private void EncodeCleanupPass(int bpno, uint orientation, ref int nmsedec, uint cblksty)
	{
		// The bit of the current plane in the shifted coefficients.
		int num = 1 << bpno + 6;
		int num2 = blockHeight;
		int num3 = blockWidth;
		int num4 = flagsStride;
		uint num5 = cblksty & 8u;
		// num6 clears neighbour bits 0x02, 0x40 and 0x80 for the last row of a stripe in
		// vertically causal mode (flag 8); num7 is the significant-or-visited pair 0x5000.
		int num6 = -195;
		int num7 = 20480;
		nmsedec = 0;
		QmArithmeticCoder coder = ArithmeticCoder;
		// Samples are scanned in stripes of four rows, column by column inside each stripe; the
		// significance and refinement passes use the same order.
		for (int i = 0; i < num2; i += 4)
		{
			bool flag = false;
			for (int j = 0; j < num3; j++)
			{
				// A column enters run mode only when its stripe samples and their neighbours carry
				// none of the tested flags.
				flag = CanAggregate(cblksty, i, flag, j);
				// EncodeRunLength returns true when the whole column stays insignificant, and then
				// nothing else is coded for it; otherwise first is the row of the first newly
				// significant sample.
				if (EncodeRunLength(flag, i, j, num, coder, out var first))
				{
					continue;
				}
				int num8 = i + 4;
				for (int num9 = i + first; num9 < num8 && num9 < num2; num9++)
				{
					int num10 = ((num5 > 0 && (num9 == i + 3 || num9 == num2 - 1)) ? 1 : 0);
					int num11 = (num9 + 1) * num4 + j + 1;
					int num12 = num9 * num3 + j;
					// The first sample of the run is already known to be significant, so only its
					// sign is coded.
					bool flag2 = flag && num9 == i + first;
					short num13 = stateFlags[num11];
					int num14 = coefficients[num12];
					uint neighbourFlags = (uint)((num10 > 0) ? (num13 & num6) : num13);
					int num15 = GetSignContext(neighbourFlags);
					if (flag2)
					{
						nmsedec += GetSignificanceMse((uint)Math.Abs(num14), (uint)(bpno + 6));
						coder.SelectContext(num15);
						int value = ((num14 < 0) ? 1 : 0);
						coder.CodeDecision(value ^ GetSignPrediction(neighbourFlags), num15);
						UpdateNeighbourFlags(stateFlags, value, flagsStride, num11);
					}
					// Any other sample is zero-coded unless it is already significant or was
					// visited by this plane's significance pass.
					if (!flag2 && (num13 & num7) == 0)
					{
						byte b = GetZeroContext(neighbourFlags, orientation);
						coder.SelectContext(b);
						int num16 = ((Math.Abs(num14) & num) > 0 ? 1 : 0);
						coder.CodeDecision(num16, b);
						if (num16 > 0)
						{
							nmsedec += GetSignificanceMse((uint)Math.Abs(num14), (uint)(bpno + 6));
							coder.SelectContext(num15);
							int value2 = ((num14 < 0) ? 1 : 0);
							coder.CodeDecision(value2 ^ GetSignPrediction(neighbourFlags), num15);
							UpdateNeighbourFlags(stateFlags, value2, num4, num11);
						}
					}
					// Clearing the visited bit readies the sample for the next plane's
					// significance pass.
					stateFlags[num11] &= -16385;
				}
			}
		}
	}

	private bool EncodeRunLength(bool agg, int curpel_off, int j, int one, QmArithmeticCoder mqc, out int first)
	{
		if (agg)
		{
			// Finds the first of the four rows with the current bit set; first = 4 means none of
			// them has it.
			for (first = 0; first < 4 && (Math.Abs(coefficients[(curpel_off + first) * blockWidth + j]) & one) == 0; first++)
			{
			}
			mqc.SelectContext(17);
			mqc.CodeDecision((first != 4) ? 1 : 0, 17);
			if (first == 4)
			{
				return true;
			}
			mqc.SelectContext(18);
			// The position is sent as two bits, high bit first: first = 2 codes 1, then 0.
			mqc.CodeDecision(((first >> 1) > 0) ? 1 : 0, 18);
			mqc.CodeDecision(((first & 1) > 0) ? 1 : 0, 18);
		}
		else
		{
			first = 0;
		}
		return false;
	}

	private bool CanAggregate(uint cblksty, int curpel_off, bool agg, int j)
	{
		// Only full four-row stripes qualify, so a shorter last stripe is always coded sample by
		// sample.
		if (curpel_off + 3 < blockHeight)
		{
			if ((cblksty & 8u) != 0)
			{
				// In vertically causal mode the bottom row of the stripe is tested with a
				// different mask.
				agg = (GetFlag(1 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(2 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(3 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(4 + curpel_off, 1 + j) & -1095) <= 0;
			}
			else
			{
				agg = (GetFlag(1 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(2 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(3 + curpel_off, 1 + j) & 0x50FF) <= 0 && (GetFlag(4 + curpel_off, 1 + j) & 0x50FF) <= 0;
			}
		}
		else
		{
			agg = false;
		}
		return agg;
	}

	private short GetFlag(int x, int y)
	{
		// x is the row and y the column, both counted in the bordered array.
		return stateFlags[x * flagsStride + y];
	}

	private void EncodeRefinementPass(int bpno, ref int nmsedec, byte type, uint cblksty)
	{
		nmsedec = 0;
		int num = 1 << bpno + 6;
		int num2 = blockWidth;
		int num3 = blockHeight;
		int num4 = flagsStride;
		uint num5 = cblksty & 8u;
		uint num6 = (uint)(bpno + 6);
		bool flag = type == 1;
		QmArithmeticCoder coder = ArithmeticCoder;
		for (int i = 0; i < num3; i += 4)
		{
			for (int j = 0; j < num2; j++)
			{
				int num7 = i + 4;
				for (int k = i; k < num7 && k < num3; k++)
				{
					int num8 = ((num5 > 0 && (k == i + 3 || k == num3 - 1)) ? 1 : 0);
					long num9 = (k + 1) * num4 + j + 1;
					long num10 = k * num2 + j;
					short num11 = stateFlags[num9];
					int num12 = Math.Abs(coefficients[num10]);
					uint neighbourFlags = (uint)((num8 > 0) ? (num11 & -195) : num11);
					// Refines only samples that became significant on an earlier plane, meaning
					// significant but not visited by this plane's significance pass.
					if ((neighbourFlags & 0x5000) == 4096)
					{
						nmsedec += GetRefinementMse((uint)num12, num6);
						int num13 = (((num12 & num) > 0) ? 1 : 0);
						int num14 = GetRefinementContext(neighbourFlags);
						coder.SelectContext(num14);
						if (flag)
						{
							coder.ShiftInBit((uint)num13);
						}
						else
						{
							coder.CodeDecision(num13, num14);
						}
						// Marks the sample as refined, so later planes choose context 16 for it.
						stateFlags[num9] = (short)(stateFlags[num9] | 0x2000);
					}
				}
			}
		}
	}

	private static int GetRefinementContext(uint t1flag)
	{
		// A sample refined before gets context 16; otherwise it gets 15 with any significant
		// neighbour and 14 with none.
		int num = (((t1flag & 0xFFu) > 0) ? 15 : 14);
		if ((t1flag & 0x2000) <= 0)
		{
			return num;
		}
		return 16;
	}

	private static int GetRefinementMse(uint magnitude, uint one)
	{
		// Both distortion lookups read the seven bits from the current plane downward. With one =
		// 10 (bpno 4), the magnitude is shifted right by 4 and masked to 7 bits; at bpno 0 the low
		// seven bits are used directly.
		if (one > 6)
		{
			return CodingTables.azod()[(int)(magnitude >> (int)(one - 6)) & 0x7F];
		}
		return CodingTables.azoe()[(int)magnitude & 0x7F];
	}

	private void EncodeSignificancePass(int bpno, uint orientation, ref int nmsedec, byte type, uint cblksty)
	{
		nmsedec = 0;
		int num = 1 << bpno + 6;
		uint num2 = (uint)(bpno + 6);
		QmArithmeticCoder coder = ArithmeticCoder;
		int num3 = blockWidth;
		int num4 = blockHeight;
		int num5 = flagsStride;
		uint num6 = cblksty & 8u;
		for (int i = 0; i < num4; i += 4)
		{
			for (int j = 0; j < num3; j++)
			{
				int num7 = i + 4;
				for (int k = i; k < num7 && k < num4; k++)
				{
					int num8 = ((num6 > 0 && (k == i + 3 || k == num4 - 1)) ? 1 : 0);
					long num9 = (k + 1) * num5 + j + 1;
					long num10 = k * num3 + j;
					int num11 = coefficients[num10];
					short num12 = stateFlags[num9];
					uint neighbourFlags = (uint)((num8 > 0) ? (num12 & -195) : num12);
					// Codes only samples that are neither significant nor visited and that have at
					// least one significant neighbour.
					if ((neighbourFlags & 0xFFu) <= 0 || (neighbourFlags & 0x5000) != 0)
					{
						continue;
					}
					int num13 = ((Math.Abs(num11) & num) > 0 ? 1 : 0);
					byte b = GetZeroContext(neighbourFlags, orientation);
					coder.SelectContext(b);
					// In bypass (type 1) the bits go out raw, and the sign is sent without the
					// prediction XOR.
					if (type == 1)
					{
						coder.ShiftInBit((uint)num13);
					}
					else
					{
						coder.CodeDecision(num13, b);
					}
					if (num13 > 0)
					{
						num13 = ((num11 < 0) ? 1 : 0);
						nmsedec += GetSignificanceMse((uint)Math.Abs(num11), num2);
						int num14 = GetSignContext(neighbourFlags);
						coder.SelectContext(num14);
						if (type == 1)
						{
							coder.ShiftInBit((uint)num13);
						}
						else
						{
							coder.CodeDecision(num13 ^ GetSignPrediction(neighbourFlags), num14);
						}
						UpdateNeighbourFlags(stateFlags, num13, num5, num9);
					}
					// Visited is set even when the sample stays insignificant, so the cleanup pass
					// skips it on this plane.
					stateFlags[num9] = (short)(stateFlags[num9] | 0x4000);
				}
			}
		}
	}

	private static byte GetSignPrediction(uint t1flag)
	{
		// The index is the eight orthogonal significance and sign bits, 0x10 to 0x800, shifted
		// down by four.
		return CodingTables.azoa()[((int)t1flag & 0xFF0) >> 4];
	}

	private static int GetSignContext(uint t1flag)
	{
		return CodingTables.aznz()[((int)t1flag & 0xFF0) >> 4];
	}

	private static int GetSignificanceMse(uint cwmsedec, uint one)
	{
		if (one > 6)
		{
			return CodingTables.azob()[(int)(cwmsedec >> (int)(one - 6)) & 0x7F];
		}
		return CodingTables.azoc()[(int)cwmsedec & 0x7F];
	}

	public static byte GetZeroContext(uint t1flag, uint orientation)
	{
		// The table holds 256 entries per orientation, indexed by the low eight
		// neighbour-significance bits.
		return CodingTables.azny()[(int)orientation * 256 + ((int)t1flag & 0xFF)];
	}

	private static void UpdateNeighbourFlags(short[] flagsp, int ci, int fwidth, long fpindex)
	{
		// The sample itself gets 0x1000 and its four diagonal neighbours one bit each. Each
		// orthogonal neighbour gets a significance bit from NeighbourSignFlags, plus a sign bit
		// when ci is 1.
		flagsp[fpindex - fwidth - 1] |= 2;
		flagsp[fpindex - fwidth] |= (short)NeighbourSignFlags[ci];
		flagsp[fpindex - fwidth + 1] |= 4;
		flagsp[fpindex - 1] |= (short)NeighbourSignFlags[ci + 2];
		flagsp[fpindex] |= 4096;
		flagsp[fpindex + 1] |= (short)NeighbourSignFlags[ci + 4];
		flagsp[fpindex + fwidth - 1] |= 1;
		flagsp[fpindex + fwidth] |= (short)NeighbourSignFlags[ci + 6];
		flagsp[fpindex + fwidth + 1] |= 8;
	}

	/// <summary>
	/// Bundles the per-block parameters that EncodeCodeBlock sets once and every pass of that block
	/// reads.
	/// </summary>
	private sealed class CodingState
	{
		private DecoderWorkspace codeBlock;

		private double[] gains;

		private ParameterBlock component;

		private uint subbandType;

		private int componentIndex;

		private int resolution;

		private uint transform;

		private float scale;

		private uint codingFlags;

		public DecoderWorkspace GetCodeBlock()
		{
			return codeBlock;
		}

		public void SetCodeBlock(DecoderWorkspace value)
		{
			codeBlock = value;
		}

		public double[] GetGains()
		{
			return gains;
		}

		public void SetGains(double[] value)
		{
			gains = value;
		}

		public ParameterBlock GetComponent()
		{
			return component;
		}

		public void SetComponent(ParameterBlock value)
		{
			component = value;
		}

		public uint GetSubbandType()
		{
			return subbandType;
		}

		public void SetSubbandType(uint value)
		{
			subbandType = value;
		}

		public int GetComponentIndex()
		{
			return componentIndex;
		}

		public void SetComponentIndex(int value)
		{
			componentIndex = value;
		}

		public int GetResolution()
		{
			return resolution;
		}

		public void SetResolution(int value)
		{
			resolution = value;
		}

		public uint GetTransform()
		{
			return transform;
		}

		public void SetTransform(uint value)
		{
			transform = value;
		}

		public float GetScale()
		{
			return scale;
		}

		public void SetScale(float value)
		{
			scale = value;
		}

		public uint GetCodingFlags()
		{
			return codingFlags;
		}

		public void SetCodingFlags(uint value)
		{
			codingFlags = value;
		}
	}
}
