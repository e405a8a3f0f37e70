/*
 * Reads primitive values, strings and characters from a ByteStreamBase, decoding text with a
 * Decoder taken from the encoding given at construction. Integers go through FillBuffer into the
 * shared numberBuffer and are assembled with fixed byte permutations. Float, double and decimal
 * bytes are first rearranged into a 16-byte scratch buffer, then read back through a reused
 * MemoryStream and BinaryReader or through DecimalFromBytes. When the stream is a
 * ByteBufferStream, ReadInt32 and ReadCharsCore work through it directly. Close or Dispose drops
 * the stream, after which every call that runs EnsureOpen throws.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;

internal sealed class BinaryStreamReader : IDisposable
{
	/// <summary>
	/// Set to null by Dispose; EnsureOpen treats a null stream as closed.
	/// </summary>
	private ByteStreamBase stream;

	/// <summary>
	/// Holds the raw bytes of the value currently being read; sized to at least 16 so a whole
	/// decimal fits.
	/// </summary>
	private byte[] numberBuffer;

	/// <summary>
	/// Keeps partial multibyte sequences between calls, so a character split across two reads is
	/// still decoded once its remaining bytes arrive.
	/// </summary>
	private Decoder decoder;

	/// <summary>
	/// 128-byte staging area, created on first use, for text read from streams that are not
	/// ByteBufferStream.
	/// </summary>
	private byte[] charBytes;

	private char[] singleChar;

	/// <summary>
	/// Sized to maxCharsSize so one 128-byte chunk always decodes without running out of room.
	/// </summary>
	private char[] charBuffer;

	/// <summary>
	/// Largest number of characters the encoding can produce from 128 bytes, matching the chunk
	/// size used for text reads.
	/// </summary>
	private int maxCharsSize;

	/// <summary>
	/// True for UTF-16 (UnicodeEncoding), where each char takes two bytes; this sizes byte requests
	/// and single-char reads.
	/// </summary>
	private bool twoBytesPerChar;

	private bool isBufferStream;

	/// <summary>
	/// 16-byte buffer shared by ReadSingle2, ReadDouble2 and ReadDecimal for their reordered bytes;
	/// created on first use.
	/// </summary>
	private byte[] scratchBuffer;

	private MemoryStream scratchStream;

	private BinaryReader scratchReader;

	private BinaryStreamReader(ByteStreamBase input, System.Text.Encoding encoding)
	{
		if (input == null)
		{
			throw new ArgumentNullException("input");
		}
		if (encoding == null)
		{
			throw new ArgumentNullException("encoding");
		}
		if (!input.CanRead())
		{
			throw new ArgumentException("Argument_StreamNotReadable");
		}
		stream = input;
		// The decoder is created once and reused, so its carried state spans all text reads on
		// this instance.
		decoder = encoding.GetDecoder();
		maxCharsSize = encoding.GetMaxCharCount(128);
		// GetMaxByteCount(1) is the longest byte run for one char; the floor of 16 keeps room for
		// ReadDecimal.
		int size = encoding.GetMaxByteCount(1);
		if (size < 16)
		{
			size = 16;
		}
		numberBuffer = new byte[size];
		charBuffer = null;
		charBytes = null;
		twoBytesPerChar = encoding is System.Text.UnicodeEncoding;
		// Checked once here; the casts to ByteBufferStream in ReadInt32 and ReadCharsCore depend
		// on this flag.
		isBufferStream = stream is ByteBufferStream == true;
	}

	public ByteStreamBase GetStream()
	{
		 return stream;
	}

	public void Close()
	{
           this.Dispose(true);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The field is cleared before Close is called, so the reader counts as closed even if
			// Close throws.
			ByteStreamBase disposable = stream;
			stream = null;
			if (disposable != null)
			{
				disposable.Close();
			}
		}
		stream = null;
		numberBuffer = null;
		decoder = null;
		charBytes = null;
		singleChar = null;
		charBuffer = null;
	}

	void System.IDisposable.Dispose()
	{
	    this.Dispose(true);
	}

	/// <summary>
	/// Reads one character and then restores the position, so nothing is consumed; returns -1 when
	/// the stream cannot seek or is at its end.
	/// </summary>
	public int PeekChar()
	{
		EnsureOpen();
		if (!stream.CanSeek())
		{
			return -1;
		}
		long position = stream.GetPosition();
		int result = ReadCodePoint();
		stream.SetPosition(position);
		return result;
	}

	public int ReadCodePoint()
	{
		EnsureOpen();
		return ReadOneChar();
	}

	public bool ReadBoolean()
	{
		// Any nonzero byte reads as true.
		FillBuffer(1);
		return numberBuffer[0] != 0;
	}

	public byte ReadByte()
	{
		EnsureOpen();
		int value = stream.ReadByte();
		if (value == -1)
		{
			// Unlike FillBuffer, which throws EndOfStreamException, running out here raises
			// InvalidDataException, and Read7BitEncodedInt inherits that.
			throw new InvalidDataException();
		}
		return (byte)value;
	}

	public sbyte ReadSByte()
	{
		FillBuffer(1);
		return (sbyte)numberBuffer[0];
	}

	public char ReadChar()
	{
		int value = ReadCodePoint();
		// ReadCodePoint returns -1 at end of stream, and that is turned into an exception rather
		// than a char.
		if (value == -1)
		{
			throw new Exception();
		}
		return (char)value;
	}

	private static decimal CreateDecimal(int low, int middle, int high, int flags)
	{
		// Bit 31 of flags is the sign and bits 16 to 23 are the scale; e.g. low 12345, middle and
		// high 0, flags 0x80020000 gives -123.45.
		bool negative = (flags & int.MinValue) != 0;
		byte scale = (byte)(flags >> 16);
		return new decimal(low, middle, high, negative, scale);
	}

	/// <summary>
	/// Reads four little-endian 32-bit ints from bytes 0 to 15 as the low, middle and high mantissa
	/// words and the flags word.
	/// </summary>
	internal static decimal DecimalFromBytes(byte[] buf)
	{
		int low = buf[0] | (buf[1] << 8) | (buf[2] << 16) | (buf[3] << 24);
		int middle = buf[4] | (buf[5] << 8) | (buf[6] << 16) | (buf[7] << 24);
		int high = buf[8] | (buf[9] << 8) | (buf[10] << 16) | (buf[11] << 24);
		int flags = buf[12] | (buf[13] << 8) | (buf[14] << 16) | (buf[15] << 24);
		return CreateDecimal(low, middle, high, flags);
	}

	public string ReadString()
	{
		int currentPosition = 0;
		EnsureOpen();
		// The 7-bit encoded prefix is the string's length in bytes, not in characters.
		int stringLength = Read7BitEncodedInt();
		if (stringLength < 0)
		{
			throw new IOException("IO.IO_InvalidStringLen_Len");
		}
		if (stringLength == 0)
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
		// Reads at most 128 bytes per pass; e.g. a 300-byte string takes passes of 128, 128 and 44
		// bytes, and the decoder carries any split character across passes.
		do
		{
			int readLength = ((stringLength - currentPosition > 128) ? 128 : (stringLength - currentPosition));
			int bytesRead = stream.Read(charBytes, 0, readLength);
			if (bytesRead == 0)
			{
				throw new EndOfStreamException("IO_EOF_ReadBeyondEOF");
			}
			int charsRead = decoder.GetChars(charBytes, 0, bytesRead, charBuffer, 0);
			// A string whose bytes all arrive in the first read is built directly, without a
			// StringBuilder.
			if (currentPosition == 0 && bytesRead == stringLength)
			{
				return new string(charBuffer, 0, charsRead);
			}
			if (stringBuilder == null)
			{
				stringBuilder = new StringBuilder(stringLength);
			}
			stringBuilder.Append(charBuffer, 0, charsRead);
			// Progress counts bytes, because stringLength is a byte count.
			currentPosition += bytesRead;
		}
		while (currentPosition < stringLength);
		return stringBuilder.ToString();
	}

	public int ReadChars(char[] buffer, int index, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException("buffer", "ArgumentNull_Buffer");
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_NeedNonNegNum");
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		}
		if (buffer.Length - index < count)
		{
			throw new ArgumentException("Argument_InvalidOffLen");
		}
		EnsureOpen();
		return ReadCharsCore(buffer, index, count);
	}

	private int ReadCharsCore(char[] buffer, int index, int count)
	{
		int charsRead = 0;
		int bytesToRead = 0;
		// remaining counts the characters still wanted. Each pass asks for that many bytes,
		// doubled for UTF-16 and capped at 128; e.g. 100 UTF-16 chars give 200, which is capped to
		// 128.
		int remaining = count;
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		while (remaining > 0)
		{
			bytesToRead = remaining;
			if (twoBytesPerChar)
			{
				bytesToRead <<= 1;
			}
			if (bytesToRead > 128)
			{
				bytesToRead = 128;
			}
			if (isBufferStream)
			{
				// Decodes straight from the buffer stream's own array at its current offset;
				// Advance reports how many bytes it actually moved past, and 0 means the end.
				ByteBufferStream bufferStream = (ByteBufferStream)stream;
				int offset = bufferStream.GetOffset();
				bytesToRead = bufferStream.Advance(bytesToRead);
				if (bytesToRead == 0)
				{
					// On a short stream, returns how many characters were stored before the data
					// ran out.
					return count - remaining;
				}
				charsRead = decoder.GetChars(bufferStream.GetBuffer(), offset, bytesToRead, buffer, index);
			}
			else
			{
				bytesToRead = stream.Read(charBytes, 0, bytesToRead);
				if (bytesToRead == 0)
				{
					return count - remaining;
				}
				charsRead = decoder.GetChars(charBytes, 0, bytesToRead, buffer, index);
			}
			// A multibyte encoding can yield fewer chars than bytes, so the loop repeats until
			// enough chars are decoded.
			remaining -= charsRead;
			index += charsRead;
		}
		return count;
	}

	/// <summary>
	/// Feeds one byte (two for UTF-16) at a time to the decoder until it emits a character, so a
	/// three-byte UTF-8 char takes three passes. Returns -1 if the stream ends before the first
	/// byte of a pass.
	/// </summary>
	private int ReadOneChar()
	{
		int charsRead = 0;
		int byteCount = 0;
		long position = 0L;
		// The start position is saved for the catch block, which passes the distance back to it
		// together with SeekOrigin.Current.
		if (stream.CanSeek())
		{
			position = stream.GetPosition();
		}
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		if (singleChar == null)
		{
			singleChar = new char[1];
		}
		while (charsRead == 0)
		{
			byteCount = (twoBytesPerChar ? 2 : 1);
			int value = stream.ReadByte();
			charBytes[0] = (byte)value;
			if (value == -1)
			{
				byteCount = 0;
			}
			if (byteCount == 2)
			{
				value = stream.ReadByte();
				charBytes[1] = (byte)value;
				// If the second UTF-16 byte is missing, the lone first byte is still handed to the
				// decoder.
				if (value == -1)
				{
					byteCount = 1;
				}
			}
			if (byteCount == 0)
			{
				return -1;
			}
			try
			{
				charsRead = decoder.GetChars(charBytes, 0, byteCount, singleChar, 0);
				continue;
			}
			catch
			{
				if (stream.CanSeek())
				{
					stream.ReadValue(position - stream.GetPosition(), (int)SeekOrigin.Current);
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
			throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		}
		char[] array = new char[count];
		int charsRead = ReadCharsCore(array, 0, count);
		// On a short read the array is trimmed; Buffer.BlockCopy counts bytes, so the char count
		// is doubled.
		if (charsRead != count)
		{
			char[] copy = new char[charsRead];
			Buffer.BlockCopy(array, 0, copy, 0, 2 * charsRead);
			array = copy;
		}
		return array;
	}

	public int ReadBytesInto(byte[] buffer, int index, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException("buffer", "ArgumentNull_Buffer");
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_NeedNonNegNum");
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		}
		if (buffer.Length - index < count)
		{
			throw new ArgumentException("Argument_InvalidOffLen");
		}
		EnsureOpen();
		// Returns whatever one Read call gives, which may be fewer than count; unlike ReadBytes,
		// there is no loop.
		return stream.Read(buffer, index, count);
	}

	private void EnsureOpen()
	{
		if (stream == null)
		{
			throw new Exception();
		}
	}

	/// <summary>
	/// Loops until count bytes arrive or a read returns 0, then trims the array to the bytes
	/// actually read, so a short stream yields a shorter array rather than an exception.
	/// </summary>
	public byte[] ReadBytes(int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
		}
		EnsureOpen();
		byte[] array = new byte[count];
		int total = 0;
		do
		{
			int bytesRead = stream.Read(array, total, count);
			if (bytesRead == 0)
			{
				break;
			}
			total += bytesRead;
			count -= bytesRead;
		}
		while (count > 0);
		if (total != array.Length)
		{
			byte[] copy = new byte[total];
			Buffer.BlockCopy(array, 0, copy, 0, total);
			array = copy;
		}
		return array;
	}

	private void FillBuffer(int numBytes)
	{
		EnsureOpen();
		int offset = 0;
		int bytesRead = 0;
		// One-byte reads use ReadByte directly, where -1 marks end of stream.
		if (numBytes == 1)
		{
			bytesRead = stream.ReadByte();
			if (bytesRead == -1)
			{
				throw new EndOfStreamException("IO_EOF_ReadBeyondEOF");
			}
			numberBuffer[0] = (byte)bytesRead;
			return;
		}
		while (true)
		{
			bytesRead = stream.Read(numberBuffer, offset, numBytes - offset);
			if (bytesRead == 0)
			{
				break;
			}
			offset += bytesRead;
			if (offset >= numBytes)
			{
				break;
			}
		}
		// A loop that stopped on a zero-byte read leaves offset short, which is reported as end of
		// stream.
		if (offset != numBytes)
		{
			throw new EndOfStreamException("IO_EOF_ReadBeyondEOF");
		}
	}

	/// <summary>
	/// Each byte gives 7 value bits, low group first, and its high bit means another byte follows;
	/// e.g. 0xAC 0x02 gives 0x2C plus 2 shifted left by 7, which is 300. At most five bytes are
	/// accepted; a sixth is rejected when shift reaches 35.
	/// </summary>
	internal int Read7BitEncodedInt()
	{
		int result = 0;
		int shift = 0;
		byte b;
		do
		{
			if (shift == 35)
			{
				throw new FormatException();
			}
			b = ReadByte();
			result |= (b & 0x7F) << shift;
			shift += 7;
		}
		while ((b & 0x80) != 0);
		return result;
	}

	public int ReadInt32()
	{
		// A ByteBufferStream decodes the int itself; the byte order below applies only to other
		// streams.
		if (isBufferStream)
		{
			return ((ByteBufferStream)stream).ReadInt32();
		}
		FillBuffer(4);
		// Byte 0 supplies bits 0-7, byte 2 bits 8-15, byte 1 bits 16-23 and byte 3 bits 24-31.
		return numberBuffer[0] | (numberBuffer[3] << 24) | (numberBuffer[1] << 16) | (numberBuffer[2] << 8);
	}

	public uint ReadUInt32()
	{
		FillBuffer(4);
		// Byte 1 supplies bits 0-7, byte 0 bits 8-15, byte 3 bits 16-23 and byte 2 bits 24-31.
		return (uint)((numberBuffer[3] << 16) | numberBuffer[1] | (numberBuffer[0] << 8) | (numberBuffer[2] << 24));
	}

	public long ReadInt64()
	{
		FillBuffer(8);
		byte[] array = numberBuffer;
		// The low word comes from bytes 0, 7, 1 and 2 and the high word from bytes 4, 3, 6 and 5,
		// in rising bit order; the uint cast keeps the low word from sign-extending into the high
		// half.
		return (uint)((array[7] << 8) | (array[2] << 24) | array[0] | (array[1] << 16)) | ((long)((uint)((array[5] << 24) | (array[6] << 16) | array[4] | (array[3] << 8))) << 32);
	}

	public ulong ReadUInt64()
	{
		FillBuffer(8);
		byte[] array = numberBuffer;
		// The low word comes from bytes 6, 4, 2 and 5 and the high word from bytes 0, 3, 1 and 7,
		// in rising bit order.
		return (ulong)(((uint)((array[2] << 16) | (array[5] << 24) | (array[4] << 8) | array[6])) | ((long)((uint)((array[1] << 16) | array[0] | (array[7] << 24) | (array[3] << 8))) << 32));
	}

	public short ReadInt16()
	{
		FillBuffer(2);
		byte[] array = numberBuffer;
		// Byte 0 is the high byte; e.g. 0x01 0x02 reads as 258.
		return (short)((array[0] << 8) | array[1]);
	}

	public ushort ReadUInt16()
	{
		FillBuffer(2);
		byte[] array = numberBuffer;
		return (ushort)(array[1] | (array[0] << 8));
	}

	private byte[] GetScratchBuffer()
	{
		return scratchBuffer ?? (scratchBuffer = new byte[16]);
	}

	public float ReadSingle2()
	{
		FillBuffer(4);
		byte[] array = numberBuffer;
		byte[] array2 = GetScratchBuffer();
		// Reorders the four bytes into the scratch buffer for BinaryReader.ReadSingle, which reads
		// them little-endian; only the first 4 scratch bytes are used.
		array2[1] = array[1];
		array2[3] = array[0];
		array2[2] = array[2];
		array2[0] = array[3];
		BinaryReader bytes = GetScratchReader(array2);
		return bytes.ReadSingle();
	}

	public double ReadDouble2()
	{
		FillBuffer(8);
		byte[] array = numberBuffer;
		byte[] array2 = GetScratchBuffer();
		// Same approach for the first 8 scratch bytes, which BinaryReader.ReadDouble then reads.
		array2[5] = array[1];
		array2[2] = array[4];
		array2[0] = array[2];
		array2[3] = array[3];
		array2[7] = array[0];
		array2[4] = array[6];
		array2[1] = array[5];
		array2[6] = array[7];
		BinaryReader bytes = GetScratchReader(array2);
		return bytes.ReadDouble();
	}

	public decimal ReadDecimal()
	{
		FillBuffer(16);
		byte[] array = numberBuffer;
		byte[] array2 = GetScratchBuffer();
		// All 16 bytes are rearranged into the layout DecimalFromBytes expects: low, middle and
		// high words, then flags.
		array2[14] = array[11];
		array2[5] = array[12];
		array2[7] = array[9];
		array2[6] = array[1];
		array2[10] = array[8];
		array2[11] = array[10];
		array2[8] = array[3];
		array2[0] = array[14];
		array2[4] = array[15];
		array2[3] = array[13];
		array2[1] = array[2];
		array2[2] = array[6];
		array2[15] = array[7];
		array2[9] = array[4];
		array2[12] = array[0];
		array2[13] = array[5];
		return DecimalFromBytes(array2);
	}

	/// <summary>
	/// Reuses one MemoryStream and BinaryReader across calls. The position is rewound, the whole
	/// 16-byte scratch buffer overwrites the old content, and the position is rewound again so the
	/// read starts at byte 0.
	/// </summary>
	private BinaryReader GetScratchReader(byte[] bytes)
	{
		MemoryStream memoryStream = scratchStream;
		BinaryReader binaryReader = scratchReader;
		if (memoryStream == null)
		{
			scratchStream = memoryStream = new MemoryStream(8);
			scratchReader = binaryReader = new BinaryReader(memoryStream);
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
