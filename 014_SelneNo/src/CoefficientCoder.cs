/// <summary>
/// Codes 16-entry coefficient blocks as a tree of binary decisions and also estimates their bit
/// cost or tallies their decision statistics. Probability, statistics and cost tables are chosen by
/// type from the encoder's probability set. EncodeBlock and DecodeBlock walk one macroblock in the
/// same order: an optional DC block, sixteen luma blocks, then eight chroma blocks. Each block's
/// context is the sum of the neighbour flags kept in frame.GetFlags (columns) and frame.GetLevels
/// (rows). Each coded block then writes its 0/1 nonzero result back into both arrays for the next
/// block.
/// </summary>
internal struct CoefficientCoder
{
	public short[] coefficients;
	public int probabilityType;
	public int[][][] costs;
	public int firstCoefficient;
	/// <summary>
	/// Index of the last nonzero entry among the first 16, or -1 when all 16 are zero;
	/// SetCoefficients keeps it current.
	/// </summary>
	public int lastNonZero;
	public byte[][][] probabilities;
	public long[][][] statistics;
	public CoefficientCoder(int first, int type, BlockEncoder encoder)
	{
		// A struct constructor must assign every field before it can call an instance method such
		// as Configure.
		this = default(CoefficientCoder);
		Configure(first, type, encoder);
		lastNonZero = 0;
		// An empty array makes the first SetCoefficients call clone its input, because the lengths
		// differ.
		coefficients = new short[0];
	}
	/// <summary>
	/// Luma contexts use flags[0..3] and levels[0..3], chroma uses indices 4..7, and the DC block
	/// uses index 8. Each context is a sum of two 0/1 values, so it lies in 0..2.
	/// </summary>
	public static void EncodeBlock(BlockState block, FrameCoder frame)
	{
		int row;
		int column;
		int channel;
		ArithmeticEncoder encoder = frame.GetReference();
		CoefficientCoder coder = new CoefficientCoder(0, 1, frame.GetImage());
		int type = frame.GetImage().GetMacroblocks()[frame.GetRowIndex()].GetTag();
		int segment = frame.GetImage().GetMacroblocks()[frame.GetRowIndex()].ajrm();
		frame.UnpackBlockBits();
		int dc;
		long lumaEnd;
		int chroma;
		long start = encoder.GetBitCount();
		// With a nonzero tag, the DC block is coded first with type 1 tables, and luma then starts
		// at coefficient 1 with type 0. Otherwise luma starts at coefficient 0 with type 3.
		if (type != 0)
		{
			coder.SetCoefficients(block.GetTempRow());
			dc = EncodeCoefficients(frame.GetFlags()[8] + frame.GetLevels()[8], coder, encoder);
			frame.GetLevels()[8] = dc;
			frame.GetFlags()[8] = dc;
			coder.Configure(1, 0, frame.GetImage());
		}
		else
		{
			coder.Configure(0, 3, frame.GetImage());
		}
		for (row = 0; row < 4; row++)
		{
			for (column = 0; column < 4; column++)
			{
				int context = frame.GetFlags()[column] + frame.GetLevels()[row];
				coder.SetCoefficients(block.GetRows16()[column + row * 4]);
				frame.GetFlags()[column] = (frame.GetLevels()[row] = EncodeCoefficients(context, coder, encoder));
			}
		}
		lumaEnd = encoder.GetBitCount();
		coder.Configure(0, 2, frame.GetImage());
		// Channel takes the values 0 and 2. Rows8 indices channel*2+column+row*2 therefore give
		// 0..3 for the first plane and 4..7 for the second, and the context slots are 4,5 and 6,7.
		for (channel = 0; channel <= 2; channel += 2)
		{
			for (row = 0; row < 2; row++)
			{
				for (column = 0; column < 2; column++)
				{
					int chromaContext = frame.GetFlags()[4 + channel + column] + frame.GetLevels()[4 + channel + row];
					coder.SetCoefficients(block.GetRows8()[channel * 2 + column + row * 2]);
					chroma = EncodeCoefficients(chromaContext, coder, encoder);
					frame.GetLevels()[4 + channel + row] = chroma;
					frame.GetFlags()[4 + channel + column] = chroma;
				}
			}
		}
		long end = encoder.GetBitCount();
		// Bits are measured as the encoder's bit count before and after each part. Luma bits are
		// added under the macroblock tag and chroma bits under slot 2 of the segment's counts.
		frame.SetAccumulator(lumaEnd - start);
		frame.SetLastRecord(end - lumaEnd);
		frame.GetBitCounts()[segment][type] += frame.GetAccumulator();
		frame.GetBitCounts()[segment][2] += frame.GetLastRecord();
		frame.PackBlockBits();
	}

	/// <summary>
	/// Adds up table costs coefficient by coefficient. For example, with {3,0,1,0,...} and first 0,
	/// level 3 (band 2) selects costTable[1][2] and level 0 selects costTable[2][0]. The loop then
	/// stops at index 2, the last level 1 is costed, and because 2 &lt; 15 the end-of-block cost
	/// from probabilities[bktq[3]][1][0] is added.
	/// </summary>
	public int GetCost(int context)
	{
		int index = firstCoefficient;
		int cost;
		int band;
		int[] table;
		int level;
		byte probability = probabilities[index][context][0];
		int[][][] costTable = costs;
		table = costTable[index][context];
		cost = ((context != 0) ? 0 : BinaryHelpers2.GetTableValue(true, probability));
		// With every coefficient zero, only the cost of a false first bit is returned.
		if (lastNonZero < 0)
		{
			return BinaryHelpers2.GetTableValue(false, probability);
		}
		while (index < lastNonZero)
		{
			level = System.Math.Abs(coefficients[index]);
			cost += BlockEncoder3.GetBitCost(table, level);
			band = ((level >= 2) ? 2 : level);
			table = costTable[index + 1][band];
			index++;
		}
		int lastLevel = System.Math.Abs(coefficients[index]);
		cost += BlockEncoder3.GetBitCost(table, lastLevel);
		if (index < 15)
		{
			int nextBand = ArithmeticTables.bktq[index + 1];
			band = ((lastLevel == 1) ? 1 : 2);
			byte nextProbability = probabilities[nextBand][band][0];
			cost += BinaryHelpers2.GetTableValue(false, nextProbability);
		}
		return cost;
	}

	/// <summary>
	/// Must run before any coding call, since GetCost, DecodeValue and EncodeCoefficients read
	/// these tables directly.
	/// </summary>
	public void Configure(int first, int type, BlockEncoder encoder)
	{
		probabilityType = type;
		probabilities = encoder.GetProbabilities().cqhr()[probabilityType];
		statistics = encoder.GetProbabilities().cqht()[probabilityType];
		costs = encoder.GetProbabilities().cqhx()[probabilityType];
		firstCoefficient = first;
	}

	/// <summary>
	/// Walks the same decision tree as EncodeCoefficients, but records each decision into
	/// statistics slots 0..10 instead of coding it. It returns 1 when any coefficient is nonzero,
	/// which becomes the neighbour context.
	/// </summary>
	public int DecodeValue(int context)
	{
		int index = firstCoefficient;
		long[] stats = statistics[index][context];
		if (lastNonZero < 0)
		{
			RecordStat(false, stats, 0L);
			return 0;
		}
		while (index <= lastNonZero)
		{
			RecordStat(true, stats, 0L);
			int value = coefficients[index++];
			// Ends because index never passes lastNonZero, whose entry is nonzero. Each zero
			// records a false in slot 1 and moves to the context for the next position.
			while (value == 0)
			{
				RecordStat(false, stats, 1L);
				stats = statistics[ArithmeticTables.bktq[index]][0];
				value = coefficients[index++];
			}
			RecordStat(true, stats, 1L);
			if (!RecordStat(System.Math.Abs(value) > 1, stats, 2L))
			{
				stats = statistics[ArithmeticTables.bktq[index]][1];
			}
			else
			{
				value = System.Math.Abs(value);
				if (!RecordStat(value > 4, stats, 3L))
				{
					if (RecordStat(value != 2, stats, 4L))
					{
						RecordStat(value == 4, stats, 5L);
					}
				}
				else if (!RecordStat(value > 10, stats, 6L))
				{
					RecordStat(value > 6, stats, 7L);
				}
				else if (!RecordStat(value >= 35, stats, 8L))
				{
					RecordStat(value >= 19, stats, 9L);
				}
				else
				{
					RecordStat(value >= 67, stats, 10L);
				}
				stats = statistics[ArithmeticTables.bktq[index]][2];
			}
		}
		// No end-of-block decision is recorded once all 16 positions are consumed.
		if (index < 16)
		{
			RecordStat(false, stats, 0L);
		}
		return 1;
	}

	/// <summary>
	/// Same walk as EncodeBlock but only tallies statistics. The DC block is handled only when the
	/// tag equals 1.
	/// </summary>
	public static void DecodeBlock(BlockState block, FrameCoder frame)
	{
		int row;
		int column;
		int channel;
		int dc;
		int value;
		int chroma;
		int context;
		int chromaContext;
		CoefficientCoder coder = default(CoefficientCoder);
		frame.UnpackBlockBits();
		if (frame.GetImage().GetMacroblocks()[frame.GetRowIndex()].GetTag() == 1)
		{
			coder.Configure(0, 1, frame.GetImage());
			coder.SetCoefficients(block.GetTempRow());
			dc = coder.DecodeValue(frame.GetFlags()[8] + frame.GetLevels()[8]);
			frame.GetFlags()[8] = dc;
			frame.GetLevels()[8] = dc;
			coder.Configure(1, 0, frame.GetImage());
		}
		else
		{
			coder.Configure(0, 3, frame.GetImage());
		}
		for (row = 0; row < 4; row++)
		{
			for (column = 0; column < 4; column++)
			{
				context = frame.GetFlags()[column] + frame.GetLevels()[row];
				coder.SetCoefficients(block.GetRows16()[column + row * 4]);
				value = coder.DecodeValue(context);
				frame.GetFlags()[column] = value;
				frame.GetLevels()[row] = value;
			}
		}
		coder.Configure(0, 2, frame.GetImage());
		for (channel = 0; channel <= 2; channel += 2)
		{
			for (row = 0; row < 2; row++)
			{
				for (column = 0; column < 2; column++)
				{
					chromaContext = frame.GetFlags()[4 + channel + column] + frame.GetLevels()[4 + channel + row];
					coder.SetCoefficients(block.GetRows8()[channel * 2 + column + row * 2]);
					chroma = coder.DecodeValue(chromaContext);
					frame.GetFlags()[4 + channel + column] = chroma;
					frame.GetLevels()[4 + channel + row] = chroma;
				}
			}
		}
		frame.PackBlockBits();
	}

	/// <summary>
	/// Values needs at least 16 entries. A copy is kept, and the existing buffer is reused when the
	/// lengths match.
	/// </summary>
	public void SetCoefficients(short[] values)
	{
		lastNonZero = -1;
		for (int num = 15; num >= 0; num--)
		{
			if (values[num] != 0)
			{
				lastNonZero = num;
				break;
			}
		}
		short[] array = coefficients;
		if (array != null && array.Length == values.Length)
		{
			values.CopyTo(array, 0);
		}
		else
		{
			coefficients = (short[])values.Clone();
		}
	}

	/// <summary>
	/// Returns 0 after a single false bit for an all-zero block, and otherwise 1.
	/// </summary>
	private static int EncodeCoefficients(int context, CoefficientCoder coder, ArithmeticEncoder encoder)
	{
		int magnitude;
		byte[] probas;
		int index = coder.firstCoefficient;
		probas = coder.probabilities[index][context];
		if (!encoder.EncodeBit(coder.lastNonZero >= 0, probas[0]))
		{
			return 0;
		}
		while (index < 16)
		{
			int bitMask;
			byte[] extraProbas;
			int value = coder.coefficients[index++];
			bool negative = value < 0;
			magnitude = (negative ? (-value) : value);
			// A zero sends no end-of-block bit, since a nonzero entry must still follow.
			if (!encoder.EncodeBit(magnitude != 0, probas[1]))
			{
				probas = coder.probabilities[ArithmeticTables.bktq[index]][0];
				continue;
			}
			if (!encoder.EncodeBit(magnitude > 1, probas[2]))
			{
				probas = coder.probabilities[ArithmeticTables.bktq[index]][1];
			}
			else
			{
				// Magnitudes 2, 3 and 4 are told apart with probas[4] and probas[5].
				if (!encoder.EncodeBit(magnitude > 4, probas[3]))
				{
					if (encoder.EncodeBit(magnitude != 2, probas[4]))
					{
						encoder.EncodeBit(magnitude == 4, probas[5]);
					}
				}
				else if (!encoder.EncodeBit(magnitude > 10, probas[6]))
				{
					// Magnitudes 5..10 use fixed probabilities. For example, 7 sends >=9 false and
					// even false, 8 sends false and true, 9 sends true and false, and 10 sends
					// true and true.
					if (!encoder.EncodeBit(magnitude > 6, probas[7]))
					{
						encoder.EncodeBit(magnitude == 6, 159);
					}
					else
					{
						encoder.EncodeBit(magnitude >= 9, 165);
						encoder.EncodeBit((magnitude & 1) == 0, 145);
					}
				}
				else
				{
					// Four ranges, 11..18, 19..34, 35..66 and 67 upward, are chosen by two bits.
					// The offset is then sent most significant bit first: 3, 4, 5 or 11 bits. For
					// example, 25 sends false and true, then offset 6 as 0110 with bkua[0..3].
					if (magnitude < 19)
					{
						encoder.EncodeBit(false, probas[8]);
						encoder.EncodeBit(false, probas[9]);
						magnitude -= 11;
						bitMask = 4;
						extraProbas = ArithmeticTables.bktz;
					}
					else if (magnitude < 35)
					{
						encoder.EncodeBit(false, probas[8]);
						encoder.EncodeBit(true, probas[9]);
						magnitude -= 19;
						bitMask = 8;
						extraProbas = ArithmeticTables.bkua;
					}
					else if (magnitude < 67)
					{
						encoder.EncodeBit(true, probas[8]);
						encoder.EncodeBit(false, probas[10]);
						magnitude -= 35;
						bitMask = 16;
						extraProbas = ArithmeticTables.bkub;
					}
					else
					{
						encoder.EncodeBit(true, probas[8]);
						encoder.EncodeBit(true, probas[10]);
						magnitude -= 67;
						bitMask = 1024;
						extraProbas = ArithmeticTables.bkuc;
					}
					int num = 0;
					while (bitMask != 0)
					{
						encoder.EncodeBit((magnitude & bitMask) != 0, extraProbas[num++]);
						bitMask >>= 1;
					}
				}
				probas = coder.probabilities[ArithmeticTables.bktq[index]][2];
			}
			// The sign follows each nonzero magnitude as a direct bit.
			encoder.EncodeDirectBit(negative);
			// The next bit is true while more nonzero entries follow. At position 16 the block
			// ends with no bit.
			if (index == 16 || !encoder.EncodeBit(index <= coder.lastNonZero, probas[0]))
			{
				return 1;
			}
		}
		return 1;
	}

	/// <summary>
	/// Each entry packs a total count in the upper 16 bits and a count of true bits below. At 65535
	/// totals both halves are halved. For example, 65535/100 becomes 0x7FFF8032, and the mask
	/// clears the bit shifted across to leave 32767/50.
	/// </summary>
	private bool RecordStat(bool bit, long[] stats, long index)
	{
		long num = stats[index];
		if (num >= 4294901760L)
		{
			num = (((num + 1) >> 1) & 2147450879L);
		}
		num += 65536 + System.Convert.ToInt32(bit);
		stats[index] = num;
		return bit;
	}
}
