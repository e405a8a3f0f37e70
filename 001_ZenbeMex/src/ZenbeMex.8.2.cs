/// <summary>
/// Reads typed values from a ByteSource5 through a reused buffer and a stateful text decoder, and
/// sits next to unrelated helpers: a flagged link record, Winternitz hash chains, code-point
/// arithmetic, libdrm bindings, an A1-style cell formatter and small list and rule classes. In
/// ByteStreamReader2 most multi-byte numbers pass through FillBuffer and then a fixed byte
/// permutation, while text reads decode in chunks of at most 128 bytes. HashEngine turns a message
/// into base-w digits plus a checksum and runs one hash chain per digit. LinkAttribute writes its
/// strings first and then back-patches the flag word that announces them.
/// </summary>
internal sealed class ByteStreamReader2 : System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ByteSource5 source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] buffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Text.Decoder decoder;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] charBytes;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private char[] singleChar;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private char[] charBuffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int maxCharsSize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool twoBytesPerChar;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isBufferStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] scratchBytes;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.MemoryStream scratchStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.BinaryReader scratchReader;

	/// <summary>
	/// Decodes all text as UTF-8. The private constructor does the argument checks.
	/// </summary>
	public ByteStreamReader2(ByteSource5 input)
		: this(input, (System.Text.Encoding)new System.Text.UTF8Encoding())
	{
	}

	private ByteStreamReader2(ByteSource5 input, System.Text.Encoding encoding)
	{
		if (input == null)
		{
			throw new System.ArgumentNullException();
		}
		if (encoding == null)
		{
			throw new System.ArgumentNullException();
		}
		// A source that cannot read is rejected here instead of failing on the first read.
		if (!input.CanRead())
		{
			throw new System.ArgumentException();
		}
		source = input;
		decoder = encoding.GetDecoder();
		// Counts the chars that 128 bytes can produce at most, which matches the 128-byte chunks
		// ReadString decodes.
		maxCharsSize = encoding.GetMaxCharCount(128);
		int bufferSize = encoding.GetMaxByteCount(1);
		// The floor of 16 guarantees room for ReadDecimal's 16-byte FillBuffer, whatever the
		// encoding reports for one char.
		if (bufferSize < 16)
		{
			bufferSize = 16;
		}
		buffer = new byte[bufferSize];
		charBuffer = null;
		charBytes = null;
		twoBytesPerChar = encoding is System.Text.UnicodeEncoding;
		isBufferStream = source is BufferStream;
	}

	public ByteSource5 GetSource()
	{
		return source;
	}

	public void Close()
	{
		this.Dispose(disposing: true);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The field is cleared before the source is disposed, so a second Close or Dispose
			// finds null and does not dispose it again.
			ByteSource5 input = source;
			source = null;
			if (input != null)
			{
				input.Dispose();
			}
		}
		// These lines also run when disposing is false, so the reader cannot be used afterwards
		// either way.
		source = null;
		buffer = null;
		decoder = null;
		charBytes = null;
		singleChar = null;
		charBuffer = null;
	}

	void System.IDisposable.Dispose()
	{
		this.Dispose(disposing: true);
	}

	/// <summary>
	/// On a seekable source it saves the position, decodes one char and seeks back. On a source
	/// that cannot seek it returns -1 without reading.
	/// </summary>
	public int PeekInt32()
	{
		EnsureOpen();
		if (!source.CanSeek())
		{
			return -1;
		}
		long position = source.GetPosition();
		int result = ReadCharCode();
		source.SetPosition(position);
		return result;
	}

	/// <summary>
	/// Returns -1 at end of stream instead of throwing. ReadChar turns that -1 into an exception.
	/// </summary>
	public int ReadCharCode()
	{
		EnsureOpen();
		return ReadOneChar();
	}

	public bool ReadBoolean()
	{
		FillBuffer(1);
		// Any nonzero byte reads as true.
		return buffer[0] != 0;
	}

	/// <summary>
	/// Reads directly from the source without using buffer, and throws at end of stream.
	/// Read7BitEncodedInt gets its bytes through this method.
	/// </summary>
	public byte ReadByte()
	{
		EnsureOpen();
		int value = source.ReadByte();
		if (value == -1)
		{
			throw new System.Exception();
		}
		return (byte)value;
	}

	public sbyte ReadSByte()
	{
		FillBuffer(1);
		return (sbyte)buffer[0];
	}

	public char ReadChar()
	{
		int value = ReadCharCode();
		if (value == -1)
		{
			throw new System.Exception();
		}
		return (char)value;
	}

	/// <summary>
	/// The sign comes from bit 31 of flags and the scale from bits 16 to 23. With flags 0x80020000
	/// and lo 12345 the result is -123.45. A scale above 28 makes the decimal constructor throw.
	/// </summary>
	private static decimal CreateDecimal(int lo, int mid, int hi, int flags)
	{
		bool negative = (flags & int.MinValue) != 0;
		byte scale = (byte)(flags >> 16);
		return new decimal(lo, mid, hi, negative, scale);
	}

	/// <summary>
	/// Builds four little-endian 32-bit words, lo, mid, hi and flags, from bytes 0 to 15. The array
	/// needs at least 16 entries.
	/// </summary>
	internal static decimal BytesToDecimal(byte[] bytes)
	{
		int lo = bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
		int mid = bytes[4] | (bytes[5] << 8) | (bytes[6] << 16) | (bytes[7] << 24);
		int hi = bytes[8] | (bytes[9] << 8) | (bytes[10] << 16) | (bytes[11] << 24);
		int flags = bytes[12] | (bytes[13] << 8) | (bytes[14] << 16) | (bytes[15] << 24);
		return CreateDecimal(lo, mid, hi, flags);
	}

	/// <summary>
	/// Reads a 7-bit encoded byte length, then reads that many bytes in chunks of at most 128 and
	/// decodes each chunk with the shared decoder, so a multi-byte character cut between chunks is
	/// completed by the next chunk. With full reads, a 300-byte string arrives as 128, 128 and 44
	/// bytes.
	/// </summary>
	public string ReadString()
	{
		int length;
		int position = 0;
		EnsureOpen();
		length = Read7BitEncodedInt();
		// A fifth length byte can set bit 31, and then the length is negative.
		if (length < 0)
		{
			throw new System.IO.IOException();
		}
		if (length == 0)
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
		System.Text.StringBuilder stringBuilder = null;
		do
		{
			// Requests only the bytes this string still owes, so the next value in the stream is
			// not consumed.
			int toRead = ((length - position > 128) ? 128 : (length - position));
			int bytesRead = source.Read(charBytes, 0, toRead);
			// The source ended before the announced length was reached.
			if (bytesRead == 0)
			{
				throw new System.Exception();
			}
			int count = decoder.GetChars(charBytes, 0, bytesRead, charBuffer, 0);
			// Fast path for strings of at most 128 bytes that arrive in one read: no StringBuilder
			// is allocated.
			if (position == 0 && bytesRead == length)
			{
				return new string(charBuffer, 0, count);
			}
			if (stringBuilder == null)
			{
				stringBuilder = new System.Text.StringBuilder(length);
			}
			stringBuilder.Append(charBuffer, 0, count);
			// position counts bytes, not chars, because length is a byte count.
			position += bytesRead;
		}
		while (position < length);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Checks that chars has room for count chars from index before reading. The result is smaller
	/// than count if the stream ends early.
	/// </summary>
	public int ReadChars(char[] chars, int index, int count)
	{
		if (chars == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2076847183), StringTable2.Lookup(-2076847186));
		}
		if (index < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		if (chars.Length - index < count)
		{
			throw new System.ArgumentException();
		}
		EnsureOpen();
		return ReadCharsInternal(chars, index, count);
	}

	/// <summary>
	/// Requests as many bytes as chars still wanted, doubled for two-byte encodings and capped at
	/// 128, and repeats until count chars are decoded. A zero-byte read returns the chars decoded
	/// so far. For UTF-8 "héllo", which is 6 bytes, and count 5, the first pass reads 5 bytes and
	/// decodes 4 chars, and the second pass reads 1 byte for the 'o'.
	/// </summary>
	private int ReadCharsInternal(char[] chars, int index, int count)
	{
		int charsRead = 0;
		int byteCount = 0;
		int remaining = count;
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		while (remaining > 0)
		{
			byteCount = remaining;
			if (twoBytesPerChar)
			{
				byteCount <<= 1;
			}
			if (byteCount > 128)
			{
				byteCount = 128;
			}
			// A BufferStream is decoded in place. The raw position is taken before Skip, Skip's
			// return value becomes the byte count, and the decoder reads those bytes from
			// GetBuffer starting at that position.
			if (isBufferStream)
			{
				BufferStream bufferStream = (BufferStream)(object)source;
				int start = bufferStream.GetRawPosition();
				byteCount = bufferStream.Skip(byteCount);
				if (byteCount == 0)
				{
					return count - remaining;
				}
				charsRead = decoder.GetChars(bufferStream.GetBuffer(), start, byteCount, chars, index);
			}
			else
			{
				byteCount = source.Read(charBytes, 0, byteCount);
				if (byteCount == 0)
				{
					return count - remaining;
				}
				charsRead = decoder.GetChars(charBytes, 0, byteCount, chars, index);
			}
			// charsRead can be 0 when the bytes end partway through a character. The loop then
			// reads more bytes and the decoder completes the character.
			remaining -= charsRead;
			index += charsRead;
		}
		return count;
	}

	/// <summary>
	/// Feeds the decoder one byte per pass, or two for two-byte encodings, until it emits a char,
	/// so a three-byte UTF-8 character takes three passes. Returns -1 if the source ends first. The
	/// start position is recorded so that a decoder exception can move the source before it is
	/// rethrown.
	/// </summary>
	private int ReadOneChar()
	{
		int charsRead = 0;
		int byteCount = 0;
		long position = 0L;
		if (source.CanSeek())
		{
			position = source.GetPosition();
		}
		if (charBytes == null)
		{
			charBytes = new byte[128];
		}
		if (singleChar == null)
		{
			singleChar = new char[1];
		}
		do
		{
			byteCount = (twoBytesPerChar ? 2 : 1);
			int value = source.ReadByte();
			charBytes[0] = (byte)value;
			if (value == -1)
			{
				byteCount = 0;
			}
			if (byteCount == 2)
			{
				value = source.ReadByte();
				charBytes[1] = (byte)value;
				if (value == -1)
				{
					// Only one of the two bytes arrived, and that lone byte is still passed to the
					// decoder.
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
			}
			catch
			{
				if (source.CanSeek())
				{
					// Seeks by the start position minus the current position, with origin argument
					// 1, and then rethrows.
					source.Seek(position - source.GetPosition(), 1);
				}
				throw;
			}
		}
		while (charsRead == 0);
		if (charsRead == 0)
		{
			return -1;
		}
		return singleChar[0];
	}

	/// <summary>
	/// The returned array is trimmed to the chars actually read, so its length can be below count
	/// at end of stream.
	/// </summary>
	public char[] ReadCharArray(int count)
	{
		EnsureOpen();
		if (count < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		char[] chars = new char[count];
		int charsRead = ReadCharsInternal(chars, 0, count);
		if (charsRead != count)
		{
			char[] copy = new char[charsRead];
			// BlockCopy counts bytes, so each char takes 2.
			System.Buffer.BlockCopy(chars, 0, copy, 0, 2 * charsRead);
			chars = copy;
		}
		return chars;
	}

	/// <summary>
	/// Makes one Read call and returns its count without looping, unlike ReadBytes.
	/// </summary>
	public int ReadBytesInto(byte[] bytes, int index, int count)
	{
		if (bytes == null)
		{
			throw new System.ArgumentNullException();
		}
		if (index < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		if (bytes.Length - index < count)
		{
			throw new System.ArgumentException();
		}
		EnsureOpen();
		return source.Read(bytes, index, count);
	}

	private void EnsureOpen()
	{
		if (source == null)
		{
			throw new System.Exception();
		}
	}

	/// <summary>
	/// Reads until count bytes arrive or a read returns 0. A short stream gives a trimmed array:
	/// asking for 10 bytes with 6 left returns 6 bytes.
	/// </summary>
	public byte[] ReadBytes(int count)
	{
		if (count < 0)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		EnsureOpen();
		byte[] bytes = new byte[count];
		int total = 0;
		do
		{
			// total is the write offset and count is the number of bytes still missing. Both are
			// updated after each read.
			int bytesRead = source.Read(bytes, total, count);
			if (bytesRead == 0)
			{
				break;
			}
			total += bytesRead;
			count -= bytesRead;
		}
		while (count > 0);
		if (total != bytes.Length)
		{
			byte[] copy = new byte[total];
			System.Buffer.BlockCopy(bytes, 0, copy, 0, total);
			bytes = copy;
		}
		return bytes;
	}

	/// <summary>
	/// Fills buffer from 0 to count or throws, so count must not exceed the buffer length. A single
	/// byte goes through ReadByte to skip the loop.
	/// </summary>
	private void FillBuffer(int count)
	{
		EnsureOpen();
		int offset = 0;
		int bytesRead = 0;
		if (count == 1)
		{
			bytesRead = source.ReadByte();
			if (bytesRead == -1)
			{
				throw new System.Exception();
			}
			buffer[0] = (byte)bytesRead;
			return;
		}
		do
		{
			bytesRead = source.Read(buffer, offset, count - offset);
			if (bytesRead == 0)
			{
				throw new System.Exception();
			}
			offset += bytesRead;
		}
		while (offset < count);
	}

	/// <summary>
	/// Takes 7 bits per byte, lowest group first, while the high bit is set. Bytes 0xAC 0x02 give
	/// 0x2C + (2 &lt;&lt; 7) = 300. After five bytes shift reaches 35, so a sixth byte raises
	/// FormatException.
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
				throw new System.FormatException();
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
		// A BufferStream supplies the value through its own ReadInt32, so the byte order below
		// does not apply to it.
		if (isBufferStream)
		{
			return ((BufferStream)(object)source).ReadInt32();
		}
		FillBuffer(4);
		// From low to high the bytes are 0, 2, 1, 3, so bytes 01 02 03 04 give 0x04020301.
		return buffer[0] | (buffer[3] << 24) | (buffer[1] << 16) | (buffer[2] << 8);
	}

	public uint ReadUInt32()
	{
		FillBuffer(4);
		// From low to high the bytes are 1, 0, 3, 2, so bytes 01 02 03 04 give 0x03040102.
		return (uint)((buffer[3] << 16) | (int)buffer[1] | (int)buffer[0] << 8 | (buffer[2] << 24));
	}

	public long ReadInt64()
	{
		FillBuffer(8);
		byte[] bytes = buffer;
		// The low word takes bytes 0, 7, 1, 2 from low to high and is cast to uint so it does not
		// sign-extend. The high word takes bytes 4, 3, 6, 5.
		return (uint)((bytes[7] << 8) | (bytes[2] << 24) | bytes[0] | (bytes[1] << 16)) | ((long)((bytes[5] << 24) | (bytes[6] << 16) | bytes[4] | (bytes[3] << 8)) << 32);
	}

	public ulong ReadUInt64()
	{
		FillBuffer(8);
		byte[] bytes = buffer;
		// The low word uses bytes 6, 4, 2, 5 and the high word uses bytes 0, 3, 1, 7, each listed
		// from low to high.
		return (uint)((bytes[2] << 16) | (bytes[5] << 24) | (bytes[4] << 8) | bytes[6]) | ((ulong)((bytes[1] << 16) | bytes[0] | (bytes[7] << 24) | (bytes[3] << 8)) << 32);
	}

	public short ReadInt16()
	{
		FillBuffer(2);
		byte[] bytes = buffer;
		// Big-endian: bytes 01 02 give 0x0102. ReadUInt16 uses the same order.
		return (short)((bytes[0] << 8) | bytes[1]);
	}

	public ushort ReadUInt16()
	{
		FillBuffer(2);
		byte[] bytes = buffer;
		return (ushort)(bytes[1] | (bytes[0] << 8));
	}

	private byte[] GetScratchBuffer()
	{
		byte[] bytes = scratchBytes;
		if (bytes == null)
		{
			bytes = (scratchBytes = new byte[16]);
		}
		return bytes;
	}

	public float ReadSingle2()
	{
		FillBuffer(4);
		byte[] bytes = buffer;
		byte[] scratch = GetScratchBuffer();
		// Scratch positions 0 to 3 receive bytes 3, 1, 2, 0 before BinaryReader's little-endian
		// ReadSingle reads them.
		scratch[1] = bytes[1];
		scratch[3] = bytes[0];
		scratch[2] = bytes[2];
		scratch[0] = bytes[3];
		return GetScratchReader(scratch).ReadSingle();
	}

	public double ReadDouble2()
	{
		FillBuffer(8);
		byte[] bytes = buffer;
		byte[] scratch = GetScratchBuffer();
		// Scratch positions 0 to 7 receive bytes 2, 5, 4, 3, 6, 1, 7, 0 before the little-endian
		// ReadDouble.
		scratch[5] = bytes[1];
		scratch[2] = bytes[4];
		scratch[0] = bytes[2];
		scratch[3] = bytes[3];
		scratch[7] = bytes[0];
		scratch[4] = bytes[6];
		scratch[1] = bytes[5];
		scratch[6] = bytes[7];
		return GetScratchReader(scratch).ReadDouble();
	}

	public decimal ReadDecimal()
	{
		FillBuffer(16);
		byte[] bytes = buffer;
		byte[] scratch = GetScratchBuffer();
		// Scratch positions 0 to 15 receive bytes 14, 2, 6, 13, 15, 12, 1, 9, 3, 4, 8, 10, 0, 5,
		// 11, 7. BytesToDecimal then reads them directly, with no BinaryReader.
		scratch[14] = bytes[11];
		scratch[5] = bytes[12];
		scratch[7] = bytes[9];
		scratch[6] = bytes[1];
		scratch[10] = bytes[8];
		scratch[11] = bytes[10];
		scratch[8] = bytes[3];
		scratch[0] = bytes[14];
		scratch[4] = bytes[15];
		scratch[3] = bytes[13];
		scratch[1] = bytes[2];
		scratch[2] = bytes[6];
		scratch[15] = bytes[7];
		scratch[9] = bytes[4];
		scratch[12] = bytes[0];
		scratch[13] = bytes[5];
		return BytesToDecimal(scratch);
	}

	/// <summary>
	/// Rewinds the shared MemoryStream, writes all of bytes over its contents and rewinds again, so
	/// the returned reader starts at the new data. The scratch array is always 16 bytes, so the
	/// stream holds 16 bytes after each call.
	/// </summary>
	private System.IO.BinaryReader GetScratchReader(byte[] bytes)
	{
		System.IO.MemoryStream memoryStream = scratchStream;
		System.IO.BinaryReader binaryReader = scratchReader;
		if (memoryStream == null)
		{
			scratchStream = memoryStream = new System.IO.MemoryStream(8);
			scratchReader = binaryReader = new System.IO.BinaryReader(memoryStream);
		}
		else
		{
			// BaseStream is the same MemoryStream, so this resets the write position.
			binaryReader.BaseStream.Position = 0L;
		}
		memoryStream.Write(bytes, 0, bytes.Length);
		memoryStream.Position = 0L;
		return binaryReader;
	}
}
/// <summary>
/// Keeps one KeyProvider and passes a pattern through it before EntryResolver.eyvh decides the
/// result.
/// </summary>
internal sealed class PatternMatcher2
{
	private readonly KeyProvider keyProvider;

	internal PatternMatcher2(KeyProvider provider)
	{
		keyProvider = provider;
	}

	internal bool Matches(TemplateOptions options, char[] pattern, PairRecord record)
	{
		// The result of this eybi call is discarded. It runs before the pattern's eybi call, so
		// whatever it sets on keyProvider applies to that call.
		keyProvider.eybi(EncryptionParameters.FromObject(options.baeb().cyyg()));
		return EntryResolver.eyvh(keyProvider.eybi(pattern), record, options.baec());
	}
}
/// <summary>
/// Code-point arithmetic on uint values. Inputs outside the expected ranges wrap instead of
/// throwing.
/// </summary>
internal static class Utf16Helpers
{
	public static int GetHighWord(uint value)
	{
		return (int)(value >> 16);
	}

	/// <summary>
	/// Joins a high and a low surrogate into one code point. High 55357 and low 56832 give 56685568
	/// + 56832 - 56613888 = 128512, which is 0x1F600.
	/// </summary>
	public static uint CombineSurrogates(uint high, uint low)
	{
		return (high << 10) + low - 56613888;
	}

	/// <summary>
	/// Returns 1 for code points up to 0xFFFF and 2 for 0x10000 through 0x10FFFF, because below
	/// 0x10000 the subtraction wraps and adding 2^25 wraps it back below 2^25. For 0x41 the value
	/// becomes 33488961, and shifting by 24 gives 1. For 0x1F600 it becomes 33617408, which gives
	/// 2.
	/// </summary>
	public static int GetPlane(uint codePoint)
	{
		codePoint -= 65536u;
		codePoint += 33554432u;
		codePoint >>= 24;
		return (int)codePoint;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void SplitSurrogates(uint codePoint, out char high, out char low)
	{
		high = (char)((codePoint + 56557568) >> 10);
		low = (char)((codePoint & 0x3FF) + 56320);
	}

	/// <summary>
	/// Returns the UTF-8 byte length without branches: 1 up to 0x7F, 2 up to 0x7FF, 3 up to 0xFFFF
	/// and 4 above. adjustment is -1 below 0x800 and 0 otherwise. For 0x41 the shifted value is 3
	/// and 3 - 2 = 1. For 0x800 it is 3 with no adjustment.
	/// </summary>
	public static int GetUtf16Length(uint codePoint)
	{
		int adjustment = (int)(codePoint - 2048) >> 31;
		codePoint ^= 0xF800u;
		codePoint -= 63616u;
		codePoint += 67108864u;
		codePoint >>= 24;
		return (int)codePoint + adjustment * 2;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsAscii(uint codePoint)
	{
		return codePoint <= 127u;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsBmp(uint codePoint)
	{
		return codePoint <= 65535u;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsHighSurrogate(uint codePoint)
	{
		return IsInRange(codePoint, 55296u, 56319u);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsInRange(uint value, uint min, uint max)
	{
		// Unsigned wraparound tests min <= value <= max in one comparison. With min 55296 and
		// value 100, value - min wraps to a huge number and the test fails. max must not be below
		// min.
		return value - min <= max - min;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsLowSurrogate(uint codePoint)
	{
		return IsInRange(codePoint, 56320u, 57343u);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsSurrogate(uint codePoint)
	{
		return IsInRange(codePoint, 55296u, 57343u);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsValidCodePoint(uint codePoint)
	{
		return codePoint <= 1114111;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool IsInvalidScalar(uint codePoint)
	{
		// Returns true exactly for values below 0x110000 that lie outside 0xD800 to 0xDFFF, and
		// false for surrogates and for values above 0x10FFFF. For 0xD800 the left side is
		// 0xFFEF0000, which is below the bound. For 0xE000 it is 0xFFEF3800, which passes.
		return ((codePoint - 1114112) ^ 0xD800) >= 4293855232u;
	}
}
internal sealed class ValueBindingRule : FieldProcessor2
{
	private readonly RevisionKind revisionKind;

	private readonly ITypedValue typedValue;

	internal ValueBindingRule(TypedPair key, RevisionKind kind, ITypedValue value)
		: base(key)
	{
		revisionKind = kind;
		typedValue = value;
	}

	/// <summary>
	/// Looks up the key through saver.ajmo and skips epzg when nothing is found. beee is returned
	/// in both cases, and a null typedValue passes null as the value.
	/// </summary>
	protected override FieldProcessor2.ResultCode ApplyPropertyValue(IDocumentSaver saver, TypedPair pair, System.Collections.IDictionary values, ProcessingContext context)
	{
		object target = saver.ajmo(pair.GetKey());
		if (target != null)
		{
			object value = ((typedValue == null) ? null : typedValue.GetValue());
			context.GetSourceWrapper().epzg(target, revisionKind, dsfq(), value);
		}
		return FieldProcessor2.ResultCode.beee;
	}
}
/// <summary>
/// Holds three strings that ReadCore fills from flagged fields and WriteTo writes back. The length
/// kept through erkl limits how far each read advances.
/// </summary>
internal sealed class LinkAttribute : TableBase
{
	private string name;

	private string description;

	private string label;

	/// <summary>
	/// Written at the start of each record by WriteTo. ReadCore skips these 16 bytes without
	/// comparing them.
	/// </summary>
	private static readonly byte[] HyperlinkClassId = new byte[16]
	{
		208, 201, 234, 121, 249, 186, 206, 17, 140, 130,
		0, 170, 0, 75, 169, 11
	};

	private static readonly byte[] UrlMonikerClassId = new byte[16]
	{
		224, 201, 234, 121, 249, 186, 206, 17, 140, 130,
		0, 170, 0, 75, 169, 11
	};

	/// <summary>
	/// The second moniker class id that ReadCore accepts, handled by ReadFileMoniker. WriteTo does
	/// not write it.
	/// </summary>
	private static readonly byte[] FileMonikerClassId = new byte[16]
	{
		3, 3, 0, 0, 0, 0, 0, 0, 192, 0,
		0, 0, 0, 0, 0, 70
	};

	internal LinkAttribute(int id, int length)
		: base(id, length)
	{
	}

	/// <summary>
	/// Stores the serialized size through erkl, so the declared length matches what WriteTo emits.
	/// </summary>
	internal LinkAttribute(int id, string name, string description, string label)
		: base(id, 0)
	{
		this.name = name;
		this.description = description;
		this.label = label;
		erkl(CalculateSize());
	}

	/// <summary>
	/// Runs WriteTo against a scratch stream and returns the number of bytes written.
	/// </summary>
	private int CalculateSize()
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);
		WriteTo(writer);
		return (int)memoryStream.Position;
	}

	/// <summary>
	/// The finally block moves the reader to start plus the declared length even if ReadCore
	/// throws, stops early or reads too far, so the next record is read from its own start.
	/// </summary>
	internal override void ReadFrom(System.IO.BinaryReader reader)
	{
		int start = (int)reader.BaseStream.Position;
		try
		{
			ReadCore(reader);
		}
		finally
		{
			int end = start + erkl();
			reader.BaseStream.Position = end;
		}
	}

	private void ReadCore(System.IO.BinaryReader reader)
	{
		// A zero length means there is no payload: nothing is read and the strings stay as they
		// were.
		if (erkl() != 0)
		{
			reader.ReadBytes(16);
			// Only version 2 is parsed. Any other value leaves the fields untouched, and ReadFrom
			// still skips the whole record.
			if (reader.ReadInt32() == 2)
			{
				PropertyFlags flags = (PropertyFlags)reader.ReadInt32();
				if ((flags & PropertyFlags.HasDisplayName) != 0)
				{
					// The display-name string is read only to move past it.
					BinaryStringReader.ReadWideLengthPrefixedString(reader);
				}
				if ((flags & PropertyFlags.HasFrameName) != 0)
				{
					label = BinaryStringReader.ReadWideLengthPrefixedString(reader);
				}
				if ((flags & PropertyFlags.HasMoniker) != 0)
				{
					if ((flags & PropertyFlags.MonikerSavedAsString) != 0)
					{
						name = BinaryStringReader.ReadWideLengthPrefixedString(reader);
					}
					else
					{
						// A moniker class other than the two known ones aborts with an exception
						// that shows the class id as a Guid. ReadFrom still repositions the
						// reader.
						byte[] classId = reader.ReadBytes(16);
						if (ArrayUtil2.ArraysEqual(classId, UrlMonikerClassId))
						{
							name = ReadUrlMoniker(reader);
						}
						else if (ArrayUtil2.ArraysEqual(classId, FileMonikerClassId))
						{
							name = ReadFileMoniker(reader);
						}
						else
						{
							throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076329270), new System.Guid(classId).ToString()));
						}
					}
				}
				if ((flags & PropertyFlags.HasLocation) != 0)
				{
					description = BinaryStringReader.ReadWideLengthPrefixedString(reader);
				}
				if ((flags & PropertyFlags.HasGuid) != 0)
				{
					// The GUID and creation-time fields are skipped by size, 16 and 8 bytes.
					reader.ReadBytes(16);
				}
				if ((flags & PropertyFlags.HasCreationTime) != 0)
				{
					reader.ReadBytes(8);
				}
			}
		}
	}

	/// <summary>
	/// Cuts the text at the first NUL, so "abc\0\0" becomes "abc". Text with no NUL is returned as
	/// read.
	/// </summary>
	private static string ReadUrlMoniker(System.IO.BinaryReader reader)
	{
		string text = BinaryStringReader.ReadLengthPrefixedUnicode(reader);
		int terminator = text.IndexOf('\0');
		if (terminator >= 0)
		{
			return text.Substring(0, terminator);
		}
		return text;
	}

	/// <summary>
	/// Reads an ANSI path between fixed fields. If the int after the five skipped ints is positive,
	/// a byte count, a 16-bit field and that many bytes follow, and those bytes, decoded as UTF-16,
	/// are returned instead of the path.
	/// </summary>
	private static string ReadFileMoniker(System.IO.BinaryReader reader)
	{
		reader.ReadUInt16();
		string text = BinaryStringReader.ReadLengthPrefixedAnsi(reader);
		reader.ReadUInt16();
		reader.ReadUInt16();
		for (int i = 0; i < 5; i++)
		{
			reader.ReadInt32();
		}
		if (reader.ReadInt32() > 0)
		{
			int count = reader.ReadInt32();
			reader.ReadInt16();
			byte[] bytes = reader.ReadBytes(count);
			return System.Text.Encoding.Unicode.GetString(bytes);
		}
		return text;
	}

	/// <summary>
	/// Writes the class id, version 2 and a zero flag word, then the label, name and description
	/// that are set, in the same order ReadCore reads the frame name, moniker and location. With
	/// all three set the patched flags are 0x80 | 1 | 2 | 8 = 0x8B.
	/// </summary>
	internal override void WriteTo(System.IO.BinaryWriter writer)
	{
		writer.Write(HyperlinkClassId);
		writer.Write(2);
		int position = (int)writer.BaseStream.Position;
		int cid = 0;
		writer.Write(cid);
		if (StringHelper.IsValid(label))
		{
			BinaryStringWriter.WriteLengthPrefixedString(label, writer);
			cid |= 0x80;
		}
		if (StringHelper.IsValid(name))
		{
			// The name is always preceded by UrlMonikerClassId.
			writer.Write(UrlMonikerClassId);
			BinaryStringWriter.WriteLengthPrefixedUnicode(name, writer);
			cid |= 1;
			cid |= 2;
		}
		if (StringHelper.IsValid(description))
		{
			BinaryStringWriter.WriteLengthPrefixedString(description, writer);
			cid |= 8;
		}
		// Goes back to the placeholder, writes the final flags and returns to the end, so the
		// stream ends past the last string. CalculateSize depends on this.
		int position2 = (int)writer.BaseStream.Position;
		writer.BaseStream.Position = position;
		writer.Write(cid);
		writer.BaseStream.Position = position2;
	}

	internal string GetName()
	{
		return name;
	}

	internal string GetDescription()
	{
		return description;
	}

	internal string GetLabel()
	{
		return label;
	}
}
/// <summary>
/// Cdecl bindings to libdrm mode-setting calls. A pointer from drmModeGetCrtc, drmModeGetConnector
/// or drmModeGetEncoder is released with the matching drmModeFree call.
/// </summary>
internal sealed class NativeMethods3
{
	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmHandleEvent")]
	public static extern int drmHandleEvent(int fd, ref BufferHeader context);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeAddFB")]
	public static extern int drmModeAddFB(int fd, int width, int height, byte depth, byte bitsPerPixel, int pitch, int handle, out int bufferId);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeRmFB")]
	public static extern int drmModeRmFB(int fd, int bufferId);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeFreeCrtc")]
	public static extern void drmModeFreeCrtc(System.IntPtr crtc);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeGetCrtc")]
	public static extern System.IntPtr drmModeGetCrtc(int fd, int crtcId);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeFreeConnector")]
	public static extern void drmModeFreeConnector(System.IntPtr connector);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeFreeEncoder")]
	public static extern void drmModeFreeEncoder(System.IntPtr encoder);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeGetConnector")]
	public static extern System.IntPtr drmModeGetConnector(int fd, int connectorId);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeGetEncoder")]
	public static extern System.IntPtr drmModeGetEncoder(int fd, int encoderId);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeGetResources")]
	public static extern System.IntPtr drmModeGetResources(int fd);

	/// <summary>
	/// userData is handed back with the page-flip event that drmHandleEvent dispatches.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModePageFlip")]
	public static extern int drmModePageFlip(int fd, int crtcId, int bufferId, PageFlipFlags flags, System.IntPtr userData);

	/// <summary>
	/// connectors points to count connector ids and mode to one mode record. Both must stay fixed
	/// in memory during the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeSetCrtc")]
	public unsafe static extern int drmModeSetCrtc(int fd, int crtcId, int bufferId, int x, int y, int* connectors, int count, NativeHeaderRecord* mode);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeSetCursor2")]
	public static extern int drmModeSetCursor2(int fd, int crtcId, int handle, int width, int height, int hotX, int hotY);

	[System.Runtime.InteropServices.DllImport("libdrm", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "drmModeMoveCursor")]
	public static extern int drmModeMoveCursor(int fd, int crtcId, int x, int y);
}
/// <summary>
/// Process-wide flags. MarkInitialized only sets isInitialized to true, and nothing here resets it.
/// </summary>
internal static class InitializationState
{
	internal static bool? cachedFlag;

	internal static bool isInitialized;

	public static void MarkInitialized()
	{
		isInitialized = true;
	}
}
/// <summary>
/// Winternitz hash chains. Each message digit sets how far a secret is hashed, a checksum of the
/// distances left is signed as extra digits, and the chain ends are compressed into the public key.
/// </summary>
internal sealed class HashEngine
{
	private TreeParameters parameters;

	/// <summary>
	/// The base w of the digits. A chain runs for at most w - 1 steps.
	/// </summary>
	private uint winternitz;

	internal HashEngine(TreeParameters treeParameters)
	{
		parameters = treeParameters;
		winternitz = parameters.cbyb;
	}

	/// <summary>
	/// For each of the cbyd chains, derives a cbya-byte secret from the seeds with dzti set to 5,
	/// then hashes it w - 1 steps with dzti set to 0. The concatenated chain ends are hashed under
	/// dzti 1 into output. Only copies of address are changed.
	/// </summary>
	internal void GeneratePublicKey(byte[] secretSeed, byte[] publicSeed, AddressBuilder address, byte[] output)
	{
		AddressBuilder publicKeyAddress = new AddressBuilder(address);
		byte[][] chains = new byte[parameters.cbyd][];
		byte[] id = new byte[parameters.cbya];
		for (uint index = 0u; index < parameters.cbyd; index++)
		{
			AddressBuilder chainAddress = new AddressBuilder(address);
			chainAddress.dzti(5u);
			chainAddress.dztm(address.dztk());
			chainAddress.dzto(index);
			chainAddress.dztn(0u);
			parameters.cbyn(publicSeed, secretSeed, chainAddress, id, 0);
			chainAddress.dzti(0u);
			chainAddress.dztm(address.dztk());
			chainAddress.dzto(index);
			chainAddress.dztn(0u);
			chains[index] = ComputeChain(id, 0u, winternitz - 1, publicSeed, chainAddress);
		}
		publicKeyAddress.dzti(1u);
		publicKeyAddress.dztm(address.dztk());
		parameters.cbyn(publicSeed, publicKeyAddress, ByteArrayHelper.achx(chains), output);
	}

	private byte[] ComputeChain(byte[] input, uint start, uint steps, byte[] publicSeed, AddressBuilder address)
	{
		// Zero steps returns achy(input) without hashing.
		if (steps == 0)
		{
			return ByteArrayHelper.achy(input);
		}
		// A range that goes past w - 1 gives null. The callers' start and steps add up to at most
		// w - 1.
		if (start + steps > winternitz - 1)
		{
			return null;
		}
		byte[] result = input;
		for (uint step = 0u; step < steps; step++)
		{
			// Each step index is written into the address before hashing. Continuing a chain from
			// step k, as VerifySignature does, therefore repeats the hashes a run from 0 would
			// compute.
			address.dztn(start + step);
			result = parameters.cbyn(publicSeed, address, result);
		}
		return result;
	}

	/// <summary>
	/// Splits message into cbye digits plus cbyf checksum digits. For each chain j it hashes the
	/// j-th derived secret lengths[j] steps, and the signature is the concatenation of the cbyd
	/// results.
	/// </summary>
	internal byte[] CreateSignature(byte[] message, byte[] secretSeed, byte[] publicSeed, AddressBuilder address)
	{
		AddressBuilder chainAddress = new AddressBuilder(address);
		uint[] lengths = new uint[parameters.cbyd];
		UnpackBits(message, 0, winternitz, lengths, 0, (int)parameters.cbye);
		uint checksum = 0u;
		for (int i = 0; i < parameters.cbye; i++)
		{
			// Adds the distance left to each chain end. With w = 16 and 64 digits the checksum is
			// at most 64 * 15 = 960.
			checksum += winternitz - 1 - lengths[i];
		}
		// Left-aligns the checksum bits within the bytes UnpackBits reads. With 4-bit digits and 3
		// checksum digits, 12 bits are used, so the shift is 8 - 12 % 8 = 4. 960 becomes 0x3C00,
		// stored big-endian as 00 00 3C 00, and reading from offset 4 - 2 = 2 yields 3, 12 and 0.
		if (parameters.cbyc % 8 != 0)
		{
			checksum <<= 8 - parameters.cbyf * parameters.cbyc % 8;
		}
		int checksumLength = (parameters.cbyf * parameters.cbyc + 7) / 8;
		byte[] checksumBytes = EndianBitConverter.GetUInt32BigEndianBytes(checksum);
		UnpackBits(checksumBytes, 4 - checksumLength, winternitz, lengths, parameters.cbye, parameters.cbyf);
		byte[][] signature = new byte[parameters.cbyd][];
		byte[] secret = new byte[parameters.cbya];
		for (int j = 0; j < parameters.cbyd; j++)
		{
			chainAddress.dzti(5u);
			chainAddress.dztm(address.dztk());
			chainAddress.dzto((uint)j);
			chainAddress.dztn(0u);
			parameters.cbyn(publicSeed, secretSeed, chainAddress, secret, 0);
			chainAddress.dzti(0u);
			chainAddress.dztm(address.dztk());
			chainAddress.dzto((uint)j);
			chainAddress.dztn(0u);
			signature[j] = ComputeChain(secret, 0u, lengths[j], publicSeed, chainAddress);
		}
		return ByteArrayHelper.achx(signature);
	}

	/// <summary>
	/// Reads count digits of cbyc bits each, most significant first, and loads a new byte once the
	/// previous one is used up. Byte 0xA7 with 4-bit digits gives 10 and 7. The bit pool refills
	/// only when it reaches exactly 0, so cbyc must divide 8.
	/// </summary>
	internal void UnpackBits(byte[] input, int offset, uint w, uint[] output, int outputOffset, int count)
	{
		int total = 0;
		int bits = 0;
		for (int i = 0; i < count; i++)
		{
			if (bits == 0)
			{
				total = input[offset++];
				bits += 8;
			}
			bits -= parameters.cbyc;
			output[outputOffset++] = (uint)(total >> bits & w - 1);
		}
	}

	/// <summary>
	/// Recomputes the digits and checksum, then continues each signature part from step lengths[j]
	/// to w - 1 and compresses the resulting chain ends into output. For a matching signature these
	/// are the ends GeneratePublicKey reaches. This method sets dzto on the caller's own address.
	/// </summary>
	internal void VerifySignature(byte[] signature, byte[] message, byte[] publicSeed, AddressBuilder address, byte[] output)
	{
		AddressBuilder publicKeyAddress = new AddressBuilder(address);
		uint[] lengths = new uint[parameters.cbyd];
		UnpackBits(message, 0, winternitz, lengths, 0, (int)parameters.cbye);
		uint checksum = 0u;
		for (int i = 0; i < parameters.cbye; i++)
		{
			checksum += winternitz - 1 - lengths[i];
		}
		checksum <<= 8 - parameters.cbyf * parameters.cbyc % 8;
		int checksumLength = (parameters.cbyf * parameters.cbyc + 7) / 8;
		byte[] checksumBytes = EndianBitConverter.GetUInt32BigEndianBytes(checksum);
		UnpackBits(checksumBytes, 4 - checksumLength, winternitz, lengths, parameters.cbye, parameters.cbyf);
		byte[] part = new byte[parameters.cbya];
		byte[][] chains = new byte[parameters.cbyd][];
		for (int j = 0; j < parameters.cbyd; j++)
		{
			address.dzto((uint)j);
			// Signature parts are cbya bytes each, laid out in chain order.
			int sourceOffset = (int)parameters.cbya * j;
			System.Array.Copy(signature, sourceOffset, part, 0, parameters.cbya);
			chains[j] = ComputeChain(part, lengths[j], winternitz - 1 - lengths[j], publicSeed, address);
		}
		publicKeyAddress.dzti(1u);
		publicKeyAddress.dztm(address.dztk());
		parameters.cbyn(publicSeed, publicKeyAddress, ByteArrayHelper.achx(chains), output);
	}
}
/// <summary>
/// Wraps a ZenbeMex.Document for RegionMerger. IsFinished returns true unconditionally.
/// </summary>
internal sealed class WordsDocumentWrapper : RegionMerger
{
	internal WordsDocumentWrapper(ZenbeMex.Document document)
		: base(document)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsFinished()
	{
		return true;
	}
}
internal static class CellReferenceFormatter
{
	/// <summary>
	/// Converts a zero-based row and column to an A1-style reference. Column 27 and row 0 produce B
	/// and then A, which are reversed to "AB1". A negative column gives only the row number.
	/// </summary>
	internal static string FormatCellReference(int row, int column)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		while (column >= 0)
		{
			stringBuilder.Append((char)(65 + column % 26));
			// Subtracting 1 keeps the letters bijective: column 25 gives Z alone, and column 26
			// gives A then A, which is "AA".
			column = column / 26 - 1;
		}
		System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder(stringBuilder.Length);
		for (int i = stringBuilder.Length - 1; i >= 0; i--)
		{
			stringBuilder2.Append(stringBuilder[i]);
		}
		return stringBuilder2.ToString() + (row + 1).ToString();
	}
}
/// <summary>
/// Ordered ListLevelState entries with queries over their list ids and indent levels. AddRange
/// shares the other list's item references.
/// </summary>
internal sealed class ItemList6
{
	private readonly System.Collections.Generic.List<ListLevelState> items;

	internal ItemList6()
	{
		items = new System.Collections.Generic.List<ListLevelState>();
	}

	internal void Add(ListLevelState item)
	{
		items.Add(item);
	}

	internal void AddRange(ItemList6 other)
	{
		items.AddRange(other.items);
	}

	/// <summary>
	/// Collects list ids in first-seen order. dkxd appends an id only when dkxh returns false for
	/// it. GetDistinctIds does the same with indent levels.
	/// </summary>
	internal IntList GetDistinctKeys()
	{
		IntList result = new IntList();
		foreach (ListLevelState item in items)
		{
			if (!result.dkxh(item.GetListId()))
			{
				result.dkxd(item.GetListId());
			}
		}
		return result;
	}

	internal IntList GetDistinctIds()
	{
		IntList result = new IntList();
		foreach (ListLevelState item in items)
		{
			if (!result.dkxh(item.GetIndentLevel()))
			{
				result.dkxd(item.GetIndentLevel());
			}
		}
		return result;
	}

	/// <summary>
	/// Entries are changed in place, so another ItemList6 that received them through AddRange sees
	/// the new level too.
	/// </summary>
	internal void UpdateById(int oldLevel, int newLevel)
	{
		foreach (ListLevelState item in items)
		{
			if (item.GetIndentLevel() == oldLevel)
			{
				item.SetIndentLevel(newLevel);
			}
		}
	}

	/// <summary>
	/// Calls ApplyFormat on each entry in insertion order.
	/// </summary>
	internal void ResetAll()
	{
		foreach (ListLevelState item in items)
		{
			item.ApplyFormat();
		}
	}

	/// <summary>
	/// Returns null for an empty list instead of throwing.
	/// </summary>
	internal ListLevelState GetLast()
	{
		if (items.Count <= 0)
		{
			return null;
		}
		return items[items.Count - 1];
	}
}
