/*
 * Decodes Huffman-coded symbols from a BitReader5 in one of two modes. State 1 returns one of up
 * to two stored symbols directly, and state 0 looks symbols up in a flat ChannelValues table.
 * ReadHeader sets up direct mode from a short header. ReadDynamicCodes reads code-length codes
 * into a helper decoder, uses it to read run-length coded lengths, and passes them to BuildTable
 * to get canonical codes. BuildCodeTable and FillTable lay those codes into an 8-bit first-level
 * table with chained subtables for longer codes, which DecodeSymbol walks.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class HuffmanDecoder
{
	private readonly BitReader5 huffmanBitStream;

	private ChannelValues[] huffTableStorage;

	private int _state;

	/// <summary>
	/// In direct mode this is how many symbols the two-slot array holds; BuildTable also uses it as
	/// a running count of assigned codes.
	/// </summary>
	private int _bits;

	private short[] _bits_to_huffcode;

	public HuffmanDecoder(BitReader5 huffmanBitStream)
	{
		this.huffmanBitStream = huffmanBitStream;
		SetCodeLengths(new short[2]);
	}

	public ChannelValues[] GetTable()
	{
		return this.huffTableStorage;
	}

	public void SetTable(ChannelValues[] value)
	{
		this.huffTableStorage = value;
	}

	public int GetState()
	{
		return this._state;
	}

	public void SetState(int value)
	{
		this._state = value;
	}

	public int GetMaxCodeLength()
	{
		return this._bits;
	}

	public void SetMaxCodeLength(int value)
	{
		this._bits = value;
	}

	public short[] GetCodeLengths()
	{
		return this._bits_to_huffcode;
	}

	public void SetCodeLengths(short[] value)
	{
		this._bits_to_huffcode = value;
	}

	public void BuildCodeTable(short[] huffcode, int[] clen)
	{
		int max_bits = 8;
		SizedValues[] pool = new SizedValues[huffcode.Length];
		for (int i = 0; i < huffcode.Length; ++i)
		{
			pool[i] = new SizedValues();
		}

		int pool_state = 0;
		// Codes longer than 8 bits are collected first and sorted, so codes that share their top 8
		// bits end up adjacent. FillTable needs that adjacency to group them under one subtable.
		for (short i = 0; i < huffcode.Length; ++i)
		{
			pool[pool_state].SetByteValue((byte)clen[i]);
			if (pool[pool_state].GetByteValue() > max_bits)
			{
				pool[pool_state].SetUintValue((uint)huffcode[i]);
				// Left-aligns the code in 32 bits: code 101 of length 3 becomes 101 followed by 29
				// zeros, so the top bits always hold the prefix.
				pool[pool_state].SetUintValue(pool[pool_state].GetUintValue() << (32 - pool[pool_state].GetByteValue()));
				pool[pool_state].SetShortValue(i);
				pool_state++;
			}
		}

		CodeOrderComparer codeOrderComparer = new CodeOrderComparer();
		Array.Sort(pool, 0, pool_state, codeOrderComparer);

		// Codes of 1 to 8 bits are appended after the sorted long codes; symbols with length 0 get
		// no code.
		for (short i = 0; i < huffcode.Length; ++i)
		{
			if (pool_state >= pool.Length)
			{
				break;
			}

			pool[pool_state].SetByteValue((byte)clen[i]);
			if (pool[pool_state].GetByteValue() != 0 && pool[pool_state].GetByteValue() <= max_bits)
			{
				pool[pool_state].SetUintValue((uint)huffcode[i]);
				pool[pool_state].SetUintValue(pool[pool_state].GetUintValue() << (32 - pool[pool_state].GetByteValue()));
				pool[pool_state].SetShortValue(i);
				pool_state++;
			}
		}

		FillTable(pool, pool_state, 0, max_bits, 0);
	}

	public int ReadDynamicCodes(int tablesize)
	{
		HuffmanDecoder codeDecoder = new HuffmanDecoder(this.huffmanBitStream);
		int[] huffbits = new int[19];
		// Between 4 and 19 lengths follow, 3 bits each, stored at positions taken from
		// DeflateTables.bira; positions not reached keep length 0.
		int codeCount = 4 + huffmanBitStream.ReadBitCount(4);
		if (codeCount > 19)
		{
			throw new CompressorException(StringDecoder.DecodeString(312918303));
		}

		for (int i = 0; i < codeCount; i++)
		{
			huffbits[(int)DeflateTables.bira[i]] = huffmanBitStream.ReadBitCount(3);
		}

		if (codeDecoder.BuildTable(huffbits, 19) < 0)
		{
			return 0;
		}

		huffbits = new int[tablesize];
		int num_codes;
		// An optional count lets the stream supply fewer than tablesize lengths. Its bit width is
		// 2 to 16 and its value is offset by 2; tail entries that are not read stay 0.
		if (huffmanBitStream.ReadBit())
		{
			int skip = 2 + 2 * huffmanBitStream.ReadBitCount(3);
			num_codes = 2 + huffmanBitStream.ReadBitCount(skip);
			if (num_codes > tablesize)
			{
				throw new CompressorException(StringDecoder.DecodeString(312918323));
			}
		}
		else
		{
			num_codes = tablesize;
		}

		int fill_level = 8;
		int running = 0;

		while (running < tablesize)
		{
			if (num_codes-- == 0)
			{
				break;
			}

			int rle = codeDecoder.ReadSymbol();
			if (rle < 16)
			{
				huffbits[running++] = rle;
				if (rle > 0)
				{
					fill_level = rle;
				}
			}
			else
			{
				int len = 0;
				int fill = 0;
				// Symbol 16 repeats fill_level 3 to 6 times; fill_level is the last nonzero length
				// read, or 8 if none has appeared yet. Symbol 17 writes 3 to 10 zeros and 18
				// writes 11 to 138 zeros.
				switch (rle)
				{
					case 16:
						len = 3 + huffmanBitStream.ReadBitCount(2);
						fill = fill_level;
						break;
					case 17:
						len = 3 + huffmanBitStream.ReadBitCount(3);
						break;
					case 18:
						len = 11 + huffmanBitStream.ReadBitCount(7);
						break;
				}

				if (running + len > tablesize)
				{
					throw new CompressorException(StringDecoder.DecodeString(312918241));
				}

				while (len-- > 0)
				{
					huffbits[running++] = fill;
				}
			}
		}

		return this.BuildTable(huffbits, tablesize);
	}

	public void ReadHeader()
	{
		// The symbol count is 1 or 2 from one bit. The first symbol is 8 bits when a flag bit is
		// set and 1 bit otherwise, and a second 8-bit symbol follows when the count is 2.
		SetMaxCodeLength(huffmanBitStream.ReadBitCount(1) + 1);
		if (huffmanBitStream.ReadBit())
		{
			GetCodeLengths()[0] = (short)huffmanBitStream.ReadBitCount(8);
		}
		else
		{
			GetCodeLengths()[0] = (short)huffmanBitStream.ReadBitCount(1);
		}

		if (GetMaxCodeLength() == 2)
		{
			GetCodeLengths()[1] = (short)huffmanBitStream.ReadBitCount(8);
		}

		SetState(1);
	}

	public int ReadSymbol()
	{
		if (GetState() == 0)
		{
			return DecodeSymbol();
		}

		if (GetMaxCodeLength() == 1)
		{
			return GetCodeLengths()[0];
		}

		return GetCodeLengths()[huffmanBitStream.ReadBitCount(1)];
	}

	private int BuildTable(int[] huffbits, int htsize)
	{
		int used = 0;
		int max_length = 0;
		int code = 0;
		int i = 0;
		// Counting stops at the second used symbol. Exactly one nonzero length switches to direct
		// mode, where ReadSymbol returns that symbol without consuming bits.
		for (; i < htsize; i++)
		{
			if (huffbits[i] > 0)
			{
				used++;
				code = i;
				if (used > 1)
				{
					break;
				}
			}
		}

		if (used == 1)
		{
			SetMaxCodeLength(1);
			GetCodeLengths()[0] = Convert.ToInt16(code);
			SetState(1);
			return 0;
		}

		for (i = 0; i < htsize; i++)
		{
			max_length = MathUtil.Max(max_length, huffbits[i]);
		}

		if (max_length == 0 || max_length > 15)
		{
			throw new CompressorException(StringDecoder.DecodeString(312918186));
		}

		short[] huffcode = new short[htsize];
		code = 0;
		SetMaxCodeLength(0);
		// Codes are assigned canonically, by increasing length and then by symbol order. Lengths
		// {2,1,3,3} give symbol 1 code 0, symbol 0 code 10, symbol 2 code 110 and symbol 3 code
		// 111.
		for (int length = 1; length <= max_length; length++)
		{
			for (i = 0; i < htsize; i++)
			{
				if (huffbits[i] == length)
				{
					huffcode[i] = (short)code++;
					SetMaxCodeLength(GetMaxCodeLength() + 1);
				}
			}

			code <<= 1;
		}

		if (GetMaxCodeLength() == 0)
		{
			throw new CompressorException(StringDecoder.DecodeString(312918098));
		}

		BuildCodeTable(huffcode, huffbits);
		SetState(0);
		return 0;
	}

	private int DecodeSymbol()
	{
		// These 8 bits are fetched with the second argument true and consumed separately by
		// ReadBits, so only the length the entry names is advanced. Every index goes through
		// DeflateTables.biqz before lookup.
		long index = 0xFFFFFFFFL & huffmanBitStream.ReadBitCount(8, true);
		index = DeflateTables.biqz[index];
		int value = GetTable()[index].GetRed();
		int bits = GetTable()[index].GetGreen();
		// A negative length marks a subtable, with its bit count as size and the value as its
		// base. In that case 8 bits are consumed and the next extraBits pick the slot inside it.
		if (bits < 0)
		{
			huffmanBitStream.ReadBits(8);
			int extraBits = -bits;
			index = 0xFFFFFFFFL & huffmanBitStream.ReadBitCount(extraBits, true);
			index = 0xFFFFFFFFL & ((DeflateTables.biqz[index] >> (8 - extraBits)) + value);
			value = GetTable()[index].GetRed();
			bits = GetTable()[index].GetGreen();
		}

		huffmanBitStream.ReadBits(bits);
		return value;
	}

	private int FillTable(SizedValues[] entries, int count, int tableOffset, int maxBits, int start)
	{
		// New slots are appended after any existing table, so each subtable sits at its returned
		// base tp. An empty slot has length 0 and symbol -1.
		int tp = GetTable() != null ? GetTable().Length : 0;
		int table_entries = (1 << maxBits) + tp;

		if (GetTable() == null)
		{
			SetTable(new ChannelValues[table_entries]);
		}
		else if (GetTable().Length < table_entries)
		{
			Array.Resize(ref this.huffTableStorage, table_entries);
		}

		for (int i = tp; i < table_entries; i++)
		{
			ChannelValues entry = new ChannelValues();
			entry.SetGreen(0);
			entry.SetRed(-1);
			GetTable()[i] = entry;
		}

		for (int i = 0; i < count; ++i)
		{
			byte length = entries[start + i].GetByteValue();
			uint value = entries[start + i].GetUintValue();
			int symbol = entries[start + i].GetShortValue();

			if (length <= maxBits)
			{
				uint address = value >> (32 - maxBits);
				// A short code fills every slot whose top bits match it: with maxBits 8, code 10
				// fills 64 slots, from 128 to 191.
				int multiples = 1 << (maxBits - length);
				for (int j = 0; j < multiples; ++j)
				{
					// A slot that is already filled means two codes overlap, so the lengths do not
					// form a prefix code.
					if (GetTable()[tp + address].GetGreen() != 0)
					{
						throw new CompressorException(StringDecoder.DecodeString(312918045));
					}

					GetTable()[tp + address].SetGreen(length);
					GetTable()[tp + address].SetRed(Convert.ToInt16(symbol));
					address++;
				}
			}
			else
			{
				length -= Convert.ToByte(maxBits);
				uint address = value >> (32 - maxBits);
				byte maxLenBits = length;

				entries[start + i].SetByteValue(length);
				entries[start + i].SetUintValue(value << maxBits);

				// Gathers the following entries that share this 8-bit prefix and strips the prefix
				// from each. The subtable is sized to the longest remainder, capped at maxBits.
				int j = i + 1;
				for (; j < count; ++j)
				{
					length = (byte)(entries[start + j].GetByteValue() - maxBits);
					if (length <= 0)
					{
						break;
					}

					value = entries[start + j].GetUintValue();

					if ((value >> (32 - maxBits)) != address)
					{
						break;
					}

					entries[start + j].SetByteValue(length);
					entries[start + j].SetUintValue(value << maxBits);

					maxLenBits = (byte)MathUtil.Max(maxLenBits, length);
				}

				maxLenBits = (byte)MathUtil.Min(maxLenBits, maxBits);

				uint address1 = address;
				GetTable()[tp + address1].SetGreen(Convert.ToInt16(-maxLenBits));
				int nextTablePrt = FillTable(entries, j - i, table_entries + i, maxLenBits, start + i);
				if (nextTablePrt < 0)
				{
					return nextTablePrt;
				}

				GetTable()[tp + address1].SetRed(Convert.ToInt16(nextTablePrt));
				i = j - 1;
			}
		}

		return tp;
	}

	public sealed class CodeOrderComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			SizedValues a = (SizedValues)x;
			return (int)((((SizedValues)y).GetUintValue() >> 1) - (a.GetUintValue() >> 1));
		}
	}
}
