/*
 * Reads primitives, strings and characters from a DataStream in the manner of BinaryReader.
 * Fixed-size values go through FillBuffer into one shared buffer, and many of them put bytes
 * together in fixed, permuted orders rather than plain little-endian order. Floats and decimals
 * are reordered into a 16-byte scratch array, then decoded by a reused MemoryStream-backed
 * BinaryReader or by DecimalFromBytes. All text reads share one Decoder. Close and Dispose set the
 * stream to null, after which reads that call EnsureOpen throw.
 */
using System;
using System.Text;
using System.IO;

internal sealed class StreamBinaryReader : IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private DataStream stream;

	/// <summary>
	/// Holds at least 16 bytes so the 16-byte ReadDecimal fill fits; each fixed-size read
	/// overwrites it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] buffer;

	/// <summary>
	/// One decoder is kept for the reader's lifetime, so a character whose bytes span two reads
	/// still decodes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Decoder decoder;

	/// <summary>
	/// A 128-byte staging area for the string and character reads, allocated on first use.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] charBytes;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private char[] singleChar;

	/// <summary>
	/// Sized by GetMaxCharCount(128), enough for the characters decoded from one full 128-byte
	/// chunk.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private char[] charBuffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int maxCharsSize;

	/// <summary>
	/// True only for UnicodeEncoding; character counts are then doubled to get byte counts.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool is2BytesPerChar;

	/// <summary>
	/// When true, character reads decode straight from the BufferStream's buffer and ReadInt32
	/// delegates to it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isBufferStream;

	/// <summary>
	/// A 16-byte array shared by ReadSingle2, ReadDouble2 and ReadDecimal for their reordered
	/// bytes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] scratchBytes;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private MemoryStream scratchStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BinaryReader scratchReader;

	private StreamBinaryReader(DataStream input, Encoding encoding)
	{
		if (input == null)
		{
			throw new ArgumentNullException();
		}
		if (encoding == null)
		{
			throw new ArgumentNullException();
		}
		if (!input.CanRead())
		{
			throw new ArgumentException();
		}
		stream = input;
		decoder = encoding.GetDecoder();
		maxCharsSize = encoding.GetMaxCharCount(128);
		int num = encoding.GetMaxByteCount(1);
		// GetMaxByteCount(1) can be below 16; raising it keeps buffer large enough for
		// FillBuffer(16).
		if (num < 16)
		{
			num = 16;
		}
		buffer = new byte[num];
		charBuffer = null;
		charBytes = null;
		is2BytesPerChar = encoding is UnicodeEncoding;
		isBufferStream = stream is BufferStream;
	}

	public DataStream GetBaseStream()
	{
		return stream;
	}

	public void Close()
	{
		this.Dispose(disposing: true);
	}

	/// <summary>
	/// The stream is closed only when disposing is true, and the references are cleared either way.
	/// Taking a local copy and nulling the field first means a second call finds null and does not
	/// close again.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			DataStream dataStream = stream;
			stream = null;
			if (dataStream != null)
			{
				dataStream.Close();
			}
		}
		stream = null;
		buffer = null;
		decoder = null;
		charBytes = null;
		singleChar = null;
		charBuffer = null;
	}

	void IDisposable.Dispose()
	{
		this.Dispose(disposing: true);
	}

	public int PeekChar()
	{
		EnsureOpen();
		// A stream that cannot seek cannot be rewound, so -1 is returned just as at end of data.
		if (!stream.CanSeek())
		{
			return -1;
		}
		long position = stream.Position();
		int result = ReadNextChar();
		// The position is restored but the decoder is not reset, so decoder state from the peeked
		// read remains.
		stream.SetPosition(position);
		return result;
	}

	public int ReadNextChar()
	{
		EnsureOpen();
		return InternalReadOneChar();
	}

	public bool ReadBoolean()
	{
		FillBuffer(1);
		// Any nonzero byte reads as true.
		return buffer[0] != 0;
	}

	public byte ReadByte()
	{
		EnsureOpen();
		int num = stream.ReadByte();
		// Unlike the stream's ReadByte, end of stream throws here instead of returning -1.
		if (num == -1)
		{
			throw new Exception();
		}
		return (byte)num;
	}

	public sbyte ReadSByte()
	{
		FillBuffer(1);
		return (sbyte)buffer[0];
	}

	public char ReadChar()
	{
		int num2 = ReadNextChar();
		if (num2 == -1)
		{
			throw new Exception();
		}
		return (char)num2;
	}

	private static decimal ToDecimal(int lo, int mid, int hi, int flags)
	{
		// Bit 31 of flags is the sign; the byte cast keeps bits 16 to 23 as the scale. Example:
		// flags 0x80020000 gives a negative value with scale 2.
		bool sign = (flags & int.MinValue) != 0;
		byte scale = (byte)(flags >> 16);
		return new decimal(lo, mid, hi, sign, scale);
	}

	internal static decimal DecimalFromBytes(byte[] bytes)
	{
		// Each int is read little-endian from four consecutive bytes: lo from bytes 0 to 3, mid 4
		// to 7, hi 8 to 11, flags 12 to 15.
		int lo = bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
		int mid = bytes[4] | (bytes[5] << 8) | (bytes[6] << 16) | (bytes[7] << 24);
		int hi = bytes[8] | (bytes[9] << 8) | (bytes[10] << 16) | (bytes[11] << 24);
		int flags = bytes[12] | (bytes[13] << 8) | (bytes[14] << 16) | (bytes[15] << 24);
		return ToDecimal(lo, mid, hi, flags);
	}

	public string ReadString()
	{
		int num = 0;
		EnsureOpen();
		// The 7-bit prefix counts bytes, not characters.
		int num2 = Read7BitEncodedInt();
		if (num2 < 0)
		{
			throw new IOException();
		}
		if (num2 == 0)
		{
			return string.Empty;
		}
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		if (charBuffer == null)
		{
			charBuffer = new char[maxCharsSize];
		}
		StringBuilder stringBuilder = null;
		do
		{
			int num3 = num2 - num;
			// Reads at most 128 bytes per pass to fit charBytes; e.g. a 300-byte string takes 128,
			// 128 and 44 when each Read returns all it is asked for.
			int num4 = ((num3 <= 128) ? num3 : 128);
			int num5 = stream.Read(charBytes, 0, num4);
			if (num5 == 0)
			{
				// A zero read means the stream ended before the prefixed byte count was reached.
				throw new Exception();
			}
			int num6 = decoder.GetChars(charBytes, 0, num5, charBuffer, 0);
			// Fast path: the first read returned the whole string, so no StringBuilder is needed.
			if (num == 0 && num5 == num2)
			{
				return new string(charBuffer, 0, num6);
			}
			if (stringBuilder == null)
			{
				stringBuilder = new StringBuilder(num2);
			}
			stringBuilder.Append(charBuffer, 0, num6);
			num += num5;
		}
		while (num < num2);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Checks that index and count fit inside chars before reading; the result falls below count
	/// only when the stream runs out.
	/// </summary>
	public int ReadChars(char[] chars, int index, int count)
	{
		if (chars == null)
		{
			throw new ArgumentNullException("Q", "ArgumentNull_Buffer");
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (chars.Length - index < count)
		{
			throw new ArgumentException();
		}
		EnsureOpen();
		return InternalReadChars(chars, index, count);
	}

	private int InternalReadChars(char[] chars, int index, int count)
	{
		int charsRead = 0;
		int bytesToRead = 0;
		int remaining = count;
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		while (remaining > 0)
		{
			// Asks for as many bytes as characters are still wanted, doubled for UTF-16 and capped
			// at 128. Example: 100 UTF-16 characters ask for 200 bytes, capped to 128, giving up
			// to 64 characters in this pass.
			bytesToRead = remaining;
			if (is2BytesPerChar)
			{
				bytesToRead <<= 1;
			}
			if (bytesToRead > 128)
			{
				bytesToRead = 128;
			}
			if (isBufferStream)
			{
				// Skip advances the BufferStream and returns how many bytes it moved; those bytes
				// are then decoded from its buffer at the old position, with no copy into
				// charBytes.
				BufferStream bufferStream = (BufferStream)stream;
				int position = bufferStream.GetPosition();
				bytesToRead = bufferStream.Skip(bytesToRead);
				if (bytesToRead == 0)
				{
					// End of data: report the characters delivered so far.
					return count - remaining;
				}
				charsRead = decoder.GetChars(bufferStream.GetBuffer(), position, bytesToRead, chars, index);
			}
			else
			{
				bytesToRead = stream.Read(charBytes, 0, bytesToRead);
				if (bytesToRead == 0)
				{
					return count - remaining;
				}
				charsRead = decoder.GetChars(charBytes, 0, bytesToRead, chars, index);
			}
			// A pass can yield fewer characters than bytes, or none while the decoder holds a
			// partial character, so the loop runs until remaining reaches zero or data ends.
			remaining -= charsRead;
			index += charsRead;
		}
		return count;
	}

	private int InternalReadOneChar()
	{
		int num = 0;
		int num2 = 0;
		long position = 0L;
		// The start position is recorded so a decoding failure can move the stream back.
		if (stream.CanSeek())
		{
			position = stream.Position();
		}
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		if (singleChar == null)
		{
			singleChar = new char[1];
		}
		// Loops because the decoder can return zero characters while it buffers a partial
		// multi-byte sequence; each pass feeds one more byte, or two for UTF-16.
		while (num == 0)
		{
			num2 = ((!is2BytesPerChar) ? 1 : 2);
			int num6 = stream.ReadByte();
			charBytes[0] = (byte)num6;
			if (num6 == -1)
			{
				num2 = 0;
			}
			if (num2 == 2)
			{
				num6 = stream.ReadByte();
				charBytes[1] = (byte)num6;
				// If the second byte of a UTF-16 pair is missing, only the first byte is passed to
				// the decoder.
				if (num6 == -1)
				{
					num2 = 1;
				}
			}
			// No byte was read at all, so end of stream returns -1.
			if (num2 == 0)
			{
				return -1;
			}
			try
			{
				num = decoder.GetChars(charBytes, 0, num2, singleChar, 0);
			}
			catch
			{
				if (stream.CanSeek())
				{
					// On a decoder exception, passes the distance back to the recorded start with
					// origin 1 before rethrowing, so the bytes can be read again.
					stream.Seek(position - stream.Position(), 1);
				}
				throw;
			}
		}
		return singleChar[0];
	}

	public char[] ReadCharArray(int count)
	{
		EnsureOpen();
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		char[] array = new char[count];
		int num = InternalReadChars(array, 0, count);
		// A short read at end of stream is trimmed; BlockCopy counts bytes, so 2 * num copies num
		// characters.
		if (num != count)
		{
			char[] array2 = new char[num];
			Buffer.BlockCopy(array, 0, array2, 0, 2 * num);
			array = array2;
		}
		return array;
	}

	public int ReadBytesInto(byte[] bytes, int index, int count)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException();
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (bytes.Length - index < count)
		{
			throw new ArgumentException();
		}
		EnsureOpen();
		// Returns what one Read call gives, without looping to fill count and without an
		// end-of-stream exception.
		return stream.Read(bytes, index, count);
	}

	private void EnsureOpen()
	{
		if (stream == null)
		{
			throw new Exception();
		}
	}

	public byte[] ReadBytes(int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		EnsureOpen();
		byte[] array = new byte[count];
		int num = 0;
		do
		{
			// Reads into the unfilled tail; count shrinks by each read, so offset plus count never
			// passes the array's end.
			int num2 = stream.Read(array, num, count);
			if (num2 == 0)
			{
				break;
			}
			num += num2;
			count -= num2;
		}
		while (count > 0);
		// Ending early yields a shorter array instead of an exception.
		if (num != array.Length)
		{
			byte[] array2 = new byte[num];
			Buffer.BlockCopy(array, 0, array2, 0, num);
			array = array2;
		}
		return array;
	}

	private void FillBuffer(int count)
	{
		EnsureOpen();
		int num = 0;
		int num2 = 0;
		// One-byte reads use ReadByte directly instead of the loop.
		if (count == 1)
		{
			num2 = stream.ReadByte();
			if (num2 == -1)
			{
				throw new Exception();
			}
			buffer[0] = (byte)num2;
			return;
		}
		do
		{
			num2 = stream.Read(buffer, num, count - num);
			if (num2 == 0)
			{
				// Unlike ReadBytes, running out before count bytes throws.
				throw new Exception();
			}
			num += num2;
		}
		while (num < count);
	}

	internal int Read7BitEncodedInt()
	{
		int result = 0;
		int num = 0;
		byte b;
		do
		{
			// Shifts run 0, 7, 14, 21, 28, so a sixth byte would need shift 35 and is a format
			// error. Example: bytes 0x96 0x01 give 0x16 | (1 << 7) = 150.
			if (num == 35)
			{
				throw new FormatException();
			}
			b = ReadByte();
			result |= (b & 0x7F) << num;
			num += 7;
		}
		while ((b & 0x80u) != 0);
		return result;
	}

	public int ReadInt32()
	{
		if (isBufferStream)
		{
			// Delegates directly to BufferStream.ReadInt32 and skips FillBuffer.
			return ((BufferStream)stream).ReadInt32();
		}
		FillBuffer(4);
		// Byte 0 is bits 0 to 7, byte 2 bits 8 to 15, byte 1 bits 16 to 23 and byte 3 bits 24 to
		// 31. Example: bytes 01 02 03 04 give 0x04020301.
		return buffer[0] | (buffer[3] << 24) | (buffer[1] << 16) | (buffer[2] << 8);
	}

	public uint ReadUInt32()
	{
		FillBuffer(4);
		// Byte 1 is lowest, then byte 0, byte 3 and byte 2 highest. Example: bytes 01 02 03 04
		// give 0x03040102.
		return (uint)((buffer[3] << 16) | buffer[1] | (buffer[0] << 8) | (buffer[2] << 24));
	}

	public long ReadInt64()
	{
		FillBuffer(8);
		byte[] obj = buffer;
		// The low half is bytes 0, 7, 1, 2 and the high half bytes 4, 3, 6, 5, each listed from
		// least to most significant; the uint cast stops the low half from sign-extending into the
		// high half.
		return (uint)((obj[7] << 8) | (obj[2] << 24) | obj[0] | (obj[1] << 16)) | (long)((obj[5] << 24) | (obj[6] << 16) | obj[4] | (obj[3] << 8)) << 32;
	}

	public ulong ReadUInt64()
	{
		FillBuffer(8);
		byte[] obj = buffer;
		// The low half is bytes 6, 4, 2, 5 and the high half bytes 0, 3, 1, 7, each listed from
		// least to most significant.
		return (uint)((obj[2] << 16) | (obj[5] << 24) | (obj[4] << 8) | obj[6]) | ((ulong)((obj[1] << 16) | obj[0] | (obj[7] << 24) | (obj[3] << 8)) << 32);
	}

	public short ReadInt16()
	{
		FillBuffer(2);
		byte[] obj = buffer;
		// Big-endian: byte 0 is the high byte, so 0x12 0x34 gives 0x1234.
		return (short)((obj[0] << 8) | obj[1]);
	}

	public ushort ReadUInt16()
	{
		FillBuffer(2);
		byte[] obj = buffer;
		return (ushort)(obj[1] | (obj[0] << 8));
	}

	private byte[] GetScratchBuffer()
	{
		byte[] array = scratchBytes;
		if (array == null)
		{
			byte[] array2 = new byte[16];
			array = array2;
			scratchBytes = array2;
		}
		return array;
	}

	public float ReadSingle2()
	{
		FillBuffer(4);
		byte[] obj = buffer;
		// Scratch bytes 0 to 3 take input bytes 3, 1, 2, 0; BinaryReader.ReadSingle then decodes
		// them little-endian.
		byte[] array = GetScratchBuffer();
		array[1] = obj[1];
		array[3] = obj[0];
		array[2] = obj[2];
		array[0] = obj[3];
		return GetScratchReader(array).ReadSingle();
	}

	public double ReadDouble2()
	{
		FillBuffer(8);
		byte[] obj = buffer;
		byte[] array = GetScratchBuffer();
		// Scratch bytes 0 to 7 take input bytes 2, 5, 4, 3, 6, 1, 7, 0 before ReadDouble decodes
		// them little-endian.
		array[5] = obj[1];
		array[2] = obj[4];
		array[0] = obj[2];
		array[3] = obj[3];
		array[7] = obj[0];
		array[4] = obj[6];
		array[1] = obj[5];
		array[6] = obj[7];
		return GetScratchReader(array).ReadDouble();
	}

	public decimal ReadDecimal()
	{
		FillBuffer(16);
		byte[] obj = buffer;
		byte[] array = GetScratchBuffer();
		// Scatters the 16 input bytes into scratch for DecimalFromBytes; for example, the flags
		// int comes from input bytes 0, 5, 11 and 7.
		array[14] = obj[11];
		array[5] = obj[12];
		array[7] = obj[9];
		array[6] = obj[1];
		array[10] = obj[8];
		array[11] = obj[10];
		array[8] = obj[3];
		array[0] = obj[14];
		array[4] = obj[15];
		array[3] = obj[13];
		array[1] = obj[2];
		array[2] = obj[6];
		array[15] = obj[7];
		array[9] = obj[4];
		array[12] = obj[0];
		array[13] = obj[5];
		return DecimalFromBytes(array);
	}

	/// <summary>
	/// Writes all 16 scratch bytes at position 0 and rewinds, so the cached BinaryReader sees the
	/// new bytes; single and double reads use only the first 4 or 8.
	/// </summary>
	private BinaryReader GetScratchReader(byte[] bytes)
	{
		MemoryStream memoryStream = scratchStream;
		BinaryReader binaryReader = scratchReader;
		if (memoryStream == null)
		{
			MemoryStream memoryStream2 = new MemoryStream(8);
			memoryStream = memoryStream2;
			scratchStream = memoryStream2;
			scratchReader = (binaryReader = new BinaryReader(memoryStream));
		}
		else
		{
			binaryReader.BaseStream.Position = 0L;
		}
		memoryStream.Write(bytes, 0, bytes.Length);
		memoryStream.Position = 0L;
		return binaryReader;
	}
}
