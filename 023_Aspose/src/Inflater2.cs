/// <summary>
/// Decodes DEFLATE blocks into a circular window and drains finished bytes from it into
/// InputStream's output array. Inflate is a resumable state machine driven by Mode. It reads a
/// block header, then copies a stored block, sets fixed tables or reads dynamic table lengths, and
/// passes compressed data to CodeTree. The bit buffer, input cursor and write position live in
/// locals and are saved back before each return, so the next call resumes where input or output ran
/// out.
/// </summary>
internal sealed class Inflater2
{
	/// <summary>
	/// Entry n keeps the low n bits, so bits &amp; BitMasks[n] takes the next n unread bits, for n
	/// from 0 to 16.
	/// </summary>
	private static readonly int[] BitMasks = { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

	/// <summary>
	/// Order in which a dynamic header lists the 19 code-length code lengths; case 4 stores each
	/// value at the index taken from here.
	/// </summary>
	internal static readonly int[] CodeLengthOrder = new int[19]
	{
		16, 17, 18, 0, 8, 7, 9, 6, 10, 5,
		11, 4, 12, 3, 13, 2, 14, 1, 15
	};

	/// <summary>
	/// States are 0 block header, 1 stored lengths, 2 stored copy, 3 table counts, 4 code-length
	/// code, 5 code lengths, 6 compressed data, 7 final flush, 8 done and 9 error.
	/// </summary>
	internal int Mode;

	internal int CopyLength;

	internal int TableCounts;

	internal int CodeIndex;

	internal int[] CodeLengths;

	internal int LastBlock;

	internal rUx InputStream;

	internal int BitCount;

	internal int BitBuffer;

	/// <summary>
	/// Decoding tables are stored as int triples: entry*3+1 gives the bits to consume and entry*3+2
	/// the decoded symbol.
	/// </summary>
	internal int[] HuffmanTable;

	internal byte[] Window;

	internal int WindowSize;

	internal int ReadPosition;

	internal int WritePosition;

	internal object Check;

	internal long Checksum;

	internal int[] LengthBits = new int[1];

	internal int[] DistanceBits = new int[1];

	internal dUx CodeTree = new dUx();

	internal GUb TreeDecoder = new GUb();

	internal Inflater2(rUx input, object check, int windowSize)
	{
		InputStream = input;
		HuffmanTable = new int[4320];
		Window = new byte[windowSize];
		WindowSize = windowSize;
		Check = check;
		this.Mode = 0;
		this.Reset(null);
	}

	/// <summary>
	/// Resets the state machine and both window positions, so any output not yet drained is lost.
	/// If checksum is given, checksum[0] receives the checksum from before the reset. With Check
	/// set, Checksum restarts and is copied to InputStream.e.
	/// </summary>
	internal void Reset(long[] checksum)
	{
		if (checksum != null)
		{
			checksum[0] = Checksum;
		}
		Mode = 0;
		BitCount = (BitBuffer = 0);
		ReadPosition = (WritePosition = 0);
		if (Check != null)
		{
			Checksum = (InputStream.e = rUb.d(0L, (BlockStream2)null, 0, 0));
		}
	}

	internal int Inflate(int status)
	{
		int value;
		int nextIn = InputStream.mzm();
		int availIn = InputStream.v();
		int bits = BitBuffer;
		int bitCount = BitCount;
		int writePos = WritePosition;
		// Free window room. When the writer is behind the reader, one slot stays unused so a full
		// window differs from an empty one; ReadPosition 100 and writePos 50 give 49. Otherwise
		// the room runs to the window end.
		int space = ((writePos < ReadPosition) ? (ReadPosition - writePos - 1) : (WindowSize - writePos));

		void Save()
		{
			BitBuffer = bits;
			BitCount = bitCount;
			InputStream.v(availIn);
			InputStream.d(InputStream.mzr() + (nextIn - InputStream.mzm()));
			InputStream.d(nextIn);
			WritePosition = writePos;
		}

		int Exit(int code)
		{
			Save();
			return Flush(code);
		}

		// Adds one input byte above the bits already held; at bitCount 5 it fills bits 5–12.
		// Reading any byte resets status to 0.
		bool PullByte()
		{
			if (availIn == 0)
			{
				return false;
			}
			status = 0;
			availIn--;
			bits |= (InputStream.mzl()[nextIn++] & 0xFF) << bitCount;
			bitCount += 8;
			return true;
		}

		while (true)
		{
			switch (Mode)
			{
			case 0:
			{
				while (bitCount < 3)
				{
					if (!PullByte())
					{
						return Exit(status);
					}
				}
				value = bits & 7;
				LastBlock = value & 1;
				// The block type is the two bits after the last-block flag: 0 stored, 1 fixed, 2
				// dynamic, 3 invalid.
				switch (gUx.d(value, 1))
				{
				case 0:
					bits = gUx.d(bits, 3);
					bitCount -= 3;
					// Stored data starts on a byte boundary, so the leftover bitCount & 7 bits are
					// dropped.
					value = bitCount & 7;
					bits = gUx.d(bits, value);
					bitCount -= value;
					Mode = 1;
					break;
				case 1:
				{
					int[] fixedLiteralBits = new int[1];
					int[] fixedDistanceBits = new int[1];
					int[][] fixedLiteralTable = new int[1][];
					int[][] fixedDistanceTable = new int[1][];
					GUb.d(fixedLiteralBits, fixedDistanceBits, fixedLiteralTable, fixedDistanceTable, InputStream);
					CodeTree.d(fixedLiteralBits[0], fixedDistanceBits[0], fixedLiteralTable[0], 0, fixedDistanceTable[0], 0);
					bits = gUx.d(bits, 3);
					bitCount -= 3;
					Mode = 6;
					break;
				}
				case 2:
					bits = gUx.d(bits, 3);
					bitCount -= 3;
					Mode = 3;
					break;
				case 3:
					bits = gUx.d(bits, 3);
					bitCount -= 3;
					Mode = 9;
					InputStream.d(ResourceStrings.GetString(-1405809044));
					status = -3;
					return Exit(status);
				}
				break;
			}
			case 1:
			{
				while (bitCount < 32)
				{
					if (!PullByte())
					{
						return Exit(status);
					}
				}
				// The length must match the one's complement held in the next 16 bits; a length of
				// 5 needs 0xFFFA there.
				if ((gUx.d(~bits, 16) & 0xFFFF) != (bits & 0xFFFF))
				{
					Mode = 9;
					InputStream.d(ResourceStrings.GetString(-1405808763));
					status = -3;
					return Exit(status);
				}
				CopyLength = bits & 0xFFFF;
				bits = (bitCount = 0);
				Mode = ((CopyLength != 0) ? 2 : ((LastBlock != 0) ? 7 : 0));
				break;
			}
			case 2:
			{
				if (availIn == 0)
				{
					return Exit(status);
				}
				if (space == 0)
				{
					if (writePos == WindowSize && ReadPosition != 0)
					{
						writePos = 0;
						space = ((writePos < ReadPosition) ? (ReadPosition - writePos - 1) : (WindowSize - writePos));
					}
					// If the window is still full, flush to free room and recheck once. If nothing
					// frees up, return until the caller drains output.
					if (space == 0)
					{
						WritePosition = writePos;
						status = Flush(status);
						writePos = WritePosition;
						space = ((writePos < ReadPosition) ? (ReadPosition - writePos - 1) : (WindowSize - writePos));
						if (writePos == WindowSize && ReadPosition != 0)
						{
							writePos = 0;
							space = ((writePos < ReadPosition) ? (ReadPosition - writePos - 1) : (WindowSize - writePos));
						}
						if (space == 0)
						{
							return Exit(status);
						}
					}
				}
				status = 0;
				value = CopyLength;
				// Copies the least of remaining length, available input and free room; with 300
				// left, 200 input and 1000 free, it copies 200.
				if (value > availIn)
				{
					value = availIn;
				}
				if (value > space)
				{
					value = space;
				}
				byte[] chunk = new byte[value];
				InputStream.mzl().Position = nextIn;
				InputStream.mzl().Read(chunk, 0, value);
				System.Array.Copy(chunk, 0, Window, writePos, value);
				nextIn += value;
				availIn -= value;
				writePos += value;
				space -= value;
				CopyLength -= value;
				if (CopyLength == 0)
				{
					Mode = ((LastBlock != 0) ? 7 : 0);
				}
				break;
			}
			case 3:
			{
				while (bitCount < 14)
				{
					if (!PullByte())
					{
						return Exit(status);
					}
				}
				TableCounts = (value = bits & 0x3FFF);
				// A value above 29 in either 5-bit field would mean more than 286 literal/length
				// codes or more than 30 distance codes.
				if ((value & 0x1F) > 29 || ((value >> 5) & 0x1F) > 29)
				{
					Mode = 9;
					InputStream.d(ResourceStrings.GetString(-1405808736));
					status = -3;
					return Exit(status);
				}
				// Total lengths are (257 + literal extra) + (1 + distance extra); 29 and 29 give
				// 316.
				value = 258 + (value & 0x1F) + ((value >> 5) & 0x1F);
				if (CodeLengths == null || CodeLengths.Length < value)
				{
					CodeLengths = new int[value];
				}
				else
				{
					for (int i = 0; i < value; i++)
					{
						CodeLengths[i] = 0;
					}
				}
				bits = gUx.d(bits, 14);
				bitCount -= 14;
				CodeIndex = 0;
				Mode = 4;
				break;
			}
			case 4:
			{
				// Reads 4 plus a 4-bit count of 3-bit code-length code lengths; the rest of the 19
				// become zero.
				while (CodeIndex < 4 + gUx.d(TableCounts, 10))
				{
					while (bitCount < 3)
					{
						if (!PullByte())
						{
							return Exit(status);
						}
					}
					CodeLengths[CodeLengthOrder[CodeIndex++]] = bits & 7;
					bits = gUx.d(bits, 3);
					bitCount -= 3;
				}
				while (CodeIndex < 19)
				{
					CodeLengths[CodeLengthOrder[CodeIndex++]] = 0;
				}
				LengthBits[0] = 7;
				value = TreeDecoder.d(CodeLengths, LengthBits, DistanceBits, HuffmanTable, InputStream);
				if (value != 0)
				{
					status = value;
					if (status == -3)
					{
						CodeLengths = null;
						Mode = 9;
					}
					return Exit(status);
				}
				CodeIndex = 0;
				Mode = 5;
				break;
			}
			case 5:
			{
				while (true)
				{
					value = TableCounts;
					if (CodeIndex >= 258 + (value & 0x1F) + ((value >> 5) & 0x1F))
					{
						break;
					}
					value = LengthBits[0];
					while (bitCount < value)
					{
						if (!PullByte())
						{
							return Exit(status);
						}
					}
					value = HuffmanTable[(DistanceBits[0] + (bits & BitMasks[value])) * 3 + 1];
					int code = HuffmanTable[(DistanceBits[0] + (bits & BitMasks[value])) * 3 + 2];
					if (code < 16)
					{
						bits = gUx.d(bits, value);
						bitCount -= value;
						CodeLengths[CodeIndex++] = code;
						continue;
					}
					// Repeat codes: 16 copies the previous length 3–6 times using 2 extra bits, 17
					// writes 3–10 zeros using 3, and 18 writes 11–138 zeros using 7. Code 17 with
					// an extra value of 5 writes 8 zeros.
					int extraBits = ((code == 18) ? 7 : (code - 14));
					int repeat = ((code == 18) ? 11 : 3);
					while (bitCount < value + extraBits)
					{
						if (!PullByte())
						{
							return Exit(status);
						}
					}
					bits = gUx.d(bits, value);
					bitCount -= value;
					repeat += bits & BitMasks[extraBits];
					bits = gUx.d(bits, extraBits);
					bitCount -= extraBits;
					int index = CodeIndex;
					value = TableCounts;
					// Rejects a run that goes past the declared total, or a 16 with no earlier
					// length to copy.
					if (index + repeat > 258 + (value & 0x1F) + ((value >> 5) & 0x1F) || (code == 16 && index < 1))
					{
						CodeLengths = null;
						Mode = 9;
						InputStream.d(ResourceStrings.GetString(-1405808682));
						status = -3;
						return Exit(status);
					}
					code = ((code == 16) ? CodeLengths[index - 1] : 0);
					do
					{
						CodeLengths[index++] = code;
					}
					while (--repeat != 0);
					CodeIndex = index;
				}
				DistanceBits[0] = -1;
				int[] literalBits = new int[1] { 9 };
				int[] distanceBits = new int[1] { 6 };
				int[] literalTable = new int[1];
				int[] distanceTable = new int[1];
				value = TableCounts;
				value = TreeDecoder.d(257 + (value & 0x1F), 1 + ((value >> 5) & 0x1F), CodeLengths, literalBits, distanceBits, literalTable, distanceTable, HuffmanTable, InputStream);
				if (value != 0)
				{
					if (value == -3)
					{
						CodeLengths = null;
						Mode = 9;
					}
					status = value;
					return Exit(status);
				}
				CodeTree.d(literalBits[0], distanceBits[0], HuffmanTable, literalTable[0], HuffmanTable, distanceTable[0]);
				Mode = 6;
				break;
			}
			case 6:
			{
				// CodeTree reads and updates the fields, so the locals are saved first and
				// reloaded afterward. Only a result of 1 moves on to the next block.
				Save();
				if ((status = CodeTree.d(this, status)) != 1)
				{
					return Flush(status);
				}
				status = 0;
				nextIn = InputStream.mzm();
				availIn = InputStream.v();
				bits = BitBuffer;
				bitCount = BitCount;
				writePos = WritePosition;
				space = ((writePos < ReadPosition) ? (ReadPosition - writePos - 1) : (WindowSize - writePos));
				Mode = ((LastBlock != 0) ? 7 : 0);
				break;
			}
			case 7:
			{
				WritePosition = writePos;
				status = Flush(status);
				writePos = WritePosition;
				// Output remains in the window, so return now and redo this flush on the next
				// call.
				if (ReadPosition != WritePosition)
				{
					return Exit(status);
				}
				Mode = 8;
				break;
			}
			case 8:
				status = 1;
				return Exit(status);
			case 9:
				status = -3;
				return Exit(status);
			default:
				status = -2;
				return Exit(status);
			}
		}
	}

	internal void Release()
	{
		Reset(null);
		Window = null;
		HuffmanTable = null;
	}

	/// <summary>
	/// Preloads count bytes as window history. Equal read and write positions mean none of it is
	/// flushed as output. A count above WindowSize makes the copy throw.
	/// </summary>
	internal void SetInput(byte[] source, int offset, int count)
	{
		System.Array.Copy(source, offset, Window, 0, count);
		WritePosition = (ReadPosition = count);
	}

	/// <summary>
	/// Returns 1 only in Mode 1, while a stored block's length fields are awaited.
	/// </summary>
	internal int InStoredBlock()
	{
		if (Mode != 1)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Moves pending window bytes to the output array at index c(), capped by the room t() reports.
	/// It works in two passes so a span that wraps past the window end is taken whole. With
	/// WindowSize 32768, ReadPosition 32000 and WritePosition 500, it moves 768 bytes, wraps, then
	/// moves 500 more if room allows.
	/// </summary>
	internal int Flush(int status)
	{
		int outIndex = InputStream.c();
		int readPos = ReadPosition;
		int count = ((readPos <= WritePosition) ? WritePosition : WindowSize) - readPos;
		if (count > InputStream.t())
		{
			count = InputStream.t();
		}
		if (count != 0 && status == -5)
		{
			status = 0;
		}
		InputStream.t(InputStream.t() - count);
		InputStream.v(InputStream.mzu() + count);
		if (Check != null)
		{
			Checksum = (InputStream.e = rUb.d(Checksum, Window, readPos, count));
		}
		System.Array.Copy(Window, readPos, InputStream.mzn(), outIndex, count);
		outIndex += count;
		readPos += count;
		if (readPos == WindowSize)
		{
			readPos = 0;
			if (WritePosition == WindowSize)
			{
				WritePosition = 0;
			}
			count = WritePosition - readPos;
			if (count > InputStream.t())
			{
				count = InputStream.t();
			}
			if (count != 0 && status == -5)
			{
				status = 0;
			}
			InputStream.t(InputStream.t() - count);
			InputStream.v(InputStream.mzu() + count);
			if (Check != null)
			{
				Checksum = (InputStream.e = rUb.d(Checksum, Window, readPos, count));
			}
			System.Array.Copy(Window, readPos, InputStream.mzn(), outIndex, count);
			outIndex += count;
			readPos += count;
		}
		InputStream.c(outIndex);
		ReadPosition = readPos;
		return status;
	}
}
