/*
 * Decodes Huffman symbols from JPEG entropy-coded bytes through a shared bit buffer that derived
 * decoders drive via DecodeBlock and StartPass. FillBitBuffer pulls bytes from the
 * JpegStreamReader, undoing 0xFF 0x00 stuffing and stopping at markers. TryDecodeSymbol tries an
 * 8-bit lookahead table first and falls back to a bit-by-bit canonical code search in DecodeSlow.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;

internal abstract class HuffmanDecoderBase
{
	/// <summary>
	/// The low BitsLeft bits of Data are unread and are taken from the most significant end first.
	/// </summary>
	internal struct BitBuffer
	{
		public int Data;

		public int BitsLeft;
	}

	private static readonly int[] ExtendOffsets;

	private static readonly int[] ExtendThresholds;

	protected readonly JpegStreamReader dataReader;

	protected readonly int[] workspace;

	protected JpegDecodeState source;

	protected int bitCount;

	protected HuffmanTable[] dcTables;

	protected HuffmanTable[] acTables;

	private BitBuffer bitState;

	public abstract int DecodeBlock(short[][] mcus);

	public abstract void StartPass();

	protected HuffmanDecoderBase(JpegDecodeState cinfo)
	{
		source = cinfo;
		dataReader = cinfo.RawDataReader;
		workspace = new int[10];
	}

	public JpegDecodeState GetSource()
	{
		return source;
	}

	public bool TryDecodeSymbol(HuffmanTable tbl, out int symbol)
	{
		int lookBits = 0;
		bool flag = false;
		if (bitState.BitsLeft < 8 && !FillBitBuffer(0))
		{
			symbol = -1;
			return false;
		}
		// Too few bits means a marker cut the data short, so the search starts from code length 1
		// instead of using the 8-bit table.
		if (bitState.BitsLeft < 8)
		{
			lookBits = 1;
			flag = true;
		}
		if (!flag)
		{
			int id = PeekBits(8, bitState);
			lookBits = tbl.LookNbits[id];
			// A zero table entry means the code is longer than 8 bits, so the slow search starts
			// at length 9.
			if (lookBits != 0)
			{
				ReadBits(lookBits);
				symbol = tbl.LookSym[id];
				return true;
			}
			lookBits = 9;
		}
		symbol = DecodeSlow(tbl, lookBits);
		if (symbol < 0)
		{
			return false;
		}
		return true;
	}

	protected static int ExtendValue(int bits, int cl)
	{
		if (cl == 16)
		{
			return ExtendOffsets[15] - 1;
		}
		if (bits >= ExtendThresholds[cl])
		{
			return bits;
		}
		return bits + ExtendOffsets[cl];
	}

	/// <summary>
	/// BitBuffer is a struct passed by value, so this decrement changes only the copy, and ReadBits
	/// must subtract from bitState itself. Example: Data 0b10110110 with BitsLeft 8 and numbits 3
	/// gives 0b101.
	/// </summary>
	protected static int ExtractBits(int numbits, BitBuffer bitSt)
	{
		bitSt.BitsLeft -= numbits;
		return bitSt.Data >> bitSt.BitsLeft & ((1 << numbits) - 1);
	}

	protected static int PeekBits(int nbits, BitBuffer bitSt)
	{
		int index = bitSt.BitsLeft - nbits;
		return bitSt.Data >> index & ((1 << nbits) - 1);
	}

	protected static bool IsValidMarker(int data)
	{
		return JpegStreamReader.IsRstMarker(data);
	}

	protected bool EnsureBits(int nbits)
	{
		if (bitState.BitsLeft >= nbits)
		{
			return true;
		}
		return FillBitBuffer(nbits);
	}

	protected virtual int ReadHeaderByte()
	{
		JpegMarker marker = dataReader.ReadMarker(false);
		if (!IsValidMarker((byte)marker))
		{
			throw new InvalidDataException(string.Empty, new JpegException(StringDecoder.DecodeString(312992009)));
		}
		return (byte)marker;
	}

	protected int ReadBits(int nbits)
	{
		int result = ExtractBits(nbits, bitState);
		bitState.BitsLeft -= nbits;
		return result;
	}

	protected void ClearBitBuffer()
	{
		bitState = default(BitBuffer);
	}

	private int DecodeSlow(HuffmanTable tbl, int i)
	{
		if (!EnsureBits(i))
		{
			return -1;
		}
		int v = ReadBits(i);
		// Extends the code one bit at a time while it exceeds the largest code of the current
		// length. Beyond 16 bits the search gives 0.
		for (; v > tbl.MaxCode[i]; v |= ReadBits(1), i++)
		{
			v <<= 1;
			if (!EnsureBits(1))
			{
				return -1;
			}
		}
		if (i > 16)
		{
			return 0;
		}
		return tbl.HuffVal[v + tbl.ValPtr[i]];
	}

	private bool FillBitBuffer(int nbits)
	{
		JpegStreamReader jrds = dataReader;
		BitBuffer jpgBitStream = bitState;
		if (jrds.FoundMarker == 0)
		{
			while (jpgBitStream.BitsLeft <= 24)
			{
				jrds.TryReadByte(out var value);
				// 0xFF followed by 0x00 is a stuffed data byte, and repeated 0xFF bytes are
				// skipped. Any other follower is a marker, which ends filling.
				if (value == 255)
				{
					do
					{
						jrds.TryReadByte(out value);
					}
					while (value == 255);
					if (value == 0)
					{
						value = 255;
					}
					else
					{
						jrds.FoundMarker = value;
						break;
					}
				}
				jpgBitStream.Data = (jpgBitStream.Data << 8) | value;
				jpgBitStream.BitsLeft += 8;
			}
		}
		// Past a marker, missing bits are padded with zeros up to 25; for example, BitsLeft 3
		// shifts Data left by 22.
		if (jrds.FoundMarker != 0 && nbits > jpgBitStream.BitsLeft)
		{
			jpgBitStream.Data <<= 25 - jpgBitStream.BitsLeft;
			jpgBitStream.BitsLeft = 25;
		}
		bitState = jpgBitStream;
		return true;
	}
}
