/*
 * Reads primitives and length-prefixed strings from a StreamBase, decoding characters with a
 * stateful decoder through reused buffers. Multi-byte numbers go through FillBuffer into a small
 * buffer and are reassembled in fixed, format-specific byte orders. Floats and doubles go through
 * a reordered scratch buffer and an internal BinaryReader, and decimals are rebuilt from a
 * reordered scratch buffer by ToDecimal. A ByteArrayStream source gets shortcuts for Int32 and
 * character reads. Close or Dispose closes the stream, after which EnsureOpen throws.
 */
using System;
using System.IO;
using System.Text;

internal sealed class EncodedBinaryReader : IDisposable
{
	/// <summary>
	/// Owned by the reader and closed when it is disposed.
	/// </summary>
	private StreamBase stream;

	private byte[] buffer;

	private Decoder decoder;

	/// <summary>
	/// A 128-byte chunk, allocated on first use and shared by the string and character reads.
	/// </summary>
	private byte[] charBytes;

	private char[] singleChar;

	private char[] charBuffer;

	private int maxCharsSize;

	private bool is2BytesPerChar;

	private bool isByteArrayStream;

	private byte[] scratchBuffer;

	private MemoryStream conversionStream;

	private BinaryReader conversionReader;

	public EncodedBinaryReader(StreamBase input) : this(input, new UTF8Encoding())
	{
	}

	private EncodedBinaryReader(StreamBase input, Encoding encoding)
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

		this.stream = input;
		this.decoder = encoding.GetDecoder();
		// The most characters 128 bytes can decode to, so charBuffer always holds one full
		// ReadString chunk.
		this.maxCharsSize = encoding.GetMaxCharCount(128);
		// The encoding's worst case for one character, raised to 16 so FillBuffer can hold the 16
		// bytes of a decimal.
		int minBufferSize = encoding.GetMaxByteCount(1);
		if (minBufferSize < 16)
		{
			minBufferSize = 16;
		}

		this.buffer = new byte[minBufferSize];
		this.charBuffer = null;
		this.charBytes = null;
		// Only a UnicodeEncoding reads two bytes per character; with the UTF-8 encoding the public
		// constructor passes, this stays false.
		this.is2BytesPerChar = encoding is UnicodeEncoding;
		this.isByteArrayStream = this.stream is ByteArrayStream;
	}

	public StreamBase GetBaseStream()
	{
		return this.stream;
	}

	public void Close()
	{
		this.Dispose(true);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The field is cleared before Close, so a second dispose finds null and does not close
			// the stream again.
			StreamBase copyOfStream = this.stream;
			this.stream = null;
			copyOfStream?.Close();
		}

		this.stream = null;
		this.buffer = null;
		this.decoder = null;
		this.charBytes = null;
		this.singleChar = null;
		this.charBuffer = null;
	}

	void IDisposable.Dispose()
	{
		this.Dispose(true);
	}

	public int PeekChar()
	{
		this.EnsureOpen();
		// Peeking has to rewind, so an unseekable stream reports -1, the same value as end of
		// stream.
		if (!this.stream.CanSeek())
		{
			return -1;
		}

		long originalPosition = this.stream.GetPosition();
		int ch = this.Read();
		this.stream.SetPosition(originalPosition);
		return ch;
	}

	public int Read()
	{
		this.EnsureOpen();
		return this.InternalReadOneChar();
	}

	public bool ReadBoolean()
	{
		this.FillBuffer(1);
		// Any nonzero byte counts as true.
		return this.buffer[0] != 0;
	}

	public byte ReadByte()
	{
		this.EnsureOpen();
		int value = this.stream.ReadByte();
		if (value == -1)
		{
			throw new Exception();
		}

		return (byte) value;
	}

	public sbyte ReadSByte()
	{
		this.FillBuffer(1);
		return (sbyte) this.buffer[0];
	}

	public char ReadChar()
	{
		int value = this.Read();
		if (value == -1)
		{
			throw new Exception();
		}

		return (char) value;
	}

	private static decimal ToDecimal(int lo, int mid, int hi, int flags)
	{
		// Bit 31 of flags is the sign and bits 16 to 23 are the scale; flags 0x80020000 with lo
		// 12345 gives -123.45.
		bool sign = (flags & -2147483648) != 0;
		byte scale = (byte) (flags >> 16);
		return new decimal(lo, mid, hi, sign, scale);
	}

	internal static decimal ToDecimal(byte[] bytes)
	{
		// Each group of four bytes is read little-endian, giving lo, mid, hi and flags in that
		// order.
		int lo = bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24;
		int mid = bytes[4] | bytes[5] << 8 | bytes[6] << 16 | bytes[7] << 24;
		int hi = bytes[8] | bytes[9] << 8 | bytes[10] << 16 | bytes[11] << 24;
		int flags = bytes[12] | bytes[13] << 8 | bytes[14] << 16 | bytes[15] << 24;
		return EncodedBinaryReader.ToDecimal(lo, mid, hi, flags);
	}

	public string ReadString()
	{
		int currentPosition = 0;
		this.EnsureOpen();
		// The prefix counts bytes, not characters.
		int stringLength = this.Read7BitEncodedInt();
		if (stringLength < 0)
		{
			throw new IOException();
		}

		if (stringLength == 0)
		{
			return string.Empty;
		}

		if (this.charBytes == null)
		{
			this.charBytes = new byte[128];
		}

		if (this.charBuffer == null)
		{
			this.charBuffer = new char[this.maxCharsSize];
		}

		StringBuilder stringBuilder = null;
		do
		{
			// Asks for at most 128 bytes per pass, so a 300-byte string takes 128, 128 and then
			// 44.
			int readLength = (stringLength - currentPosition <= 128) ? (stringLength - currentPosition) : 128;
			int bytesRead = this.stream.Read(this.charBytes, 0, readLength);
			if (bytesRead == 0)
			{
				throw new Exception();
			}

			// The decoder keeps a partial multi-byte sequence between passes, so a character split
			// across two chunks still decodes.
			int charsRead = this.decoder.GetChars(this.charBytes, 0, bytesRead, this.charBuffer, 0);
			// When the whole string arrives in the first read, no StringBuilder is needed.
			if (currentPosition == 0 && bytesRead == stringLength)
			{
				return new string(this.charBuffer, 0, charsRead);
			}

			if (stringBuilder == null)
			{
				stringBuilder = new StringBuilder(stringLength);
			}

			stringBuilder.Append(this.charBuffer, 0, charsRead);
			// Advances by the bytes actually read, because Read may return fewer than asked.
			currentPosition += bytesRead;
		} while (currentPosition < stringLength);

		return stringBuilder.ToString();
	}

	public int Read(char[] chars, int index, int count)
	{
		if (chars == null)
		{
			throw new ArgumentNullException(StringDecryptor.GetString(-2029198299), StringDecryptor.GetString(-2029198242));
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

		this.EnsureOpen();
		return this.InternalReadChars(chars, index, count);
	}

	private int InternalReadChars(char[] chars, int index, int count)
	{
		int charsRead = 0;
		int numBytes = 0;
		int charsRemaining = count;
		if (this.charBytes == null)
		{
			this.charBytes = new byte[128];
		}

		while (charsRemaining > 0)
		{
			// Bytes wanted for the remaining characters, doubled for two-byte encodings and capped
			// at one chunk; with UTF-8 a multi-byte character just takes more passes.
			numBytes = charsRemaining;
			if (this.is2BytesPerChar)
			{
				numBytes <<= 1;
			}

			if (numBytes > 128)
			{
				numBytes = 128;
			}

			if (this.isByteArrayStream)
			{
				// Decodes straight from the stream's own buffer, starting at the index taken
				// before advancing, so nothing is copied into charBytes.
				ByteArrayStream byteArrayStream = (ByteArrayStream) this.stream;
				int offset = byteArrayStream.GetPositionIndex();
				numBytes = byteArrayStream.AdvancePosition(numBytes);
				if (numBytes == 0)
				{
					// At end of data, returns how many characters were filled so far.
					return count - charsRemaining;
				}

				charsRead = this.decoder.GetChars(byteArrayStream.GetBuffer(), offset, numBytes, chars, index);
			}
			else
			{
				numBytes = this.stream.Read(this.charBytes, 0, numBytes);
				if (numBytes == 0)
				{
					return count - charsRemaining;
				}

				charsRead = this.decoder.GetChars(this.charBytes, 0, numBytes, chars, index);
			}

			charsRemaining -= charsRead;
			index += charsRead;
		}

		return count;
	}

	private int InternalReadOneChar()
	{
		int charsRead = 0;
		int numBytes = 0;
		long position = 0L;
		if (this.stream.CanSeek())
		{
			position = this.stream.GetPosition();
		}

		if (this.charBytes == null)
		{
			this.charBytes = new byte[128];
		}

		if (this.singleChar == null)
		{
			this.singleChar = new char[1];
		}

		// Feeds one byte at a time (two for UTF-16) until the decoder yields a character, so a
		// three-byte UTF-8 character takes three passes.
		while (charsRead == 0)
		{
			numBytes = (this.is2BytesPerChar ? 2 : 1);
			int value = this.stream.ReadByte();
			this.charBytes[0] = (byte) value;
			if (value == -1)
			{
				numBytes = 0;
			}

			if (numBytes == 2)
			{
				value = this.stream.ReadByte();
				this.charBytes[1] = (byte) value;
				if (value == -1)
				{
					// A lone trailing byte is still handed to the decoder.
					numBytes = 1;
				}
			}

			if (numBytes == 0)
			{
				return -1;
			}

			try
			{
				charsRead = this.decoder.GetChars(this.charBytes, 0, numBytes, this.singleChar, 0);
			}
			catch
			{
				if (this.stream.CanSeek())
				{
					// On a decoding error, seeks by the difference between the start and current
					// positions, returning to where the call began, then rethrows.
					this.stream.Seek(position - this.stream.GetPosition(), 1);
				}

				throw;
			}
		}

		return this.singleChar[0];
	}

	public char[] ReadChars(int count)
	{
		this.EnsureOpen();
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}

		char[] chars = new char[count];
		int charsRead = this.InternalReadChars(chars, 0, count);
		if (charsRead != count)
		{
			// Trims to the characters actually read; BlockCopy counts bytes, hence two per char.
			char[] copy = new char[charsRead];
			Buffer.BlockCopy(chars, 0, copy, 0, 2 * charsRead);
			chars = copy;
		}

		return chars;
	}

	public int Read(byte[] bytes, int index, int count)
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

		this.EnsureOpen();
		return this.stream.Read(bytes, index, count);
	}

	private void EnsureOpen()
	{
		if (this.stream == null)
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

		this.EnsureOpen();
		byte[] result = new byte[count];
		int totalRead = 0;
		do
		{
			// Loops because Read may return fewer bytes than asked. A zero return ends the loop
			// early, and the result is shortened to what arrived.
			int bytesRead = this.stream.Read(result, totalRead, count);
			if (bytesRead == 0)
			{
				break;
			}

			totalRead += bytesRead;
			count -= bytesRead;
		} while (count > 0);

		if (totalRead != result.Length)
		{
			byte[] copy = new byte[totalRead];
			Buffer.BlockCopy(result, 0, copy, 0, totalRead);
			result = copy;
		}

		return result;
	}

	private void FillBuffer(int numBytes)
	{
		this.EnsureOpen();
		int bytesRead = 0;
		int value = 0;
		// A single byte uses ReadByte; larger counts loop until all bytes arrive, and end of
		// stream throws rather than returning a short value.
		if (numBytes == 1)
		{
			value = this.stream.ReadByte();
			if (value == -1)
			{
				throw new Exception();
			}

			this.buffer[0] = (byte) value;
		}
		else
		{
			do
			{
				value = this.stream.Read(this.buffer, bytesRead, numBytes - bytesRead);
				if (value == 0)
				{
					throw new Exception();
				}

				bytesRead += value;
			} while (bytesRead < numBytes);
		}
	}

	internal int Read7BitEncodedInt()
	{
		int result = 0;
		int shift = 0;
		byte b;
		do
		{
			// Five bytes already carry 35 bits, more than an int holds, so a sixth continuation
			// byte is rejected.
			if (shift == 35)
			{
				throw new FormatException();
			}

			b = this.ReadByte();
			// The low seven bits of each byte are placed least significant first, and the high bit
			// says another byte follows; 0x96 0x01 gives 0x16 + (1 << 7) = 150.
			result |= (b & 127) << shift;
			shift += 7;
		} while ((b & 128) != 0);

		return result;
	}

	public int ReadInt32()
	{
		if (this.isByteArrayStream)
		{
			return ((ByteArrayStream) this.stream).ReadInt32();
		}

		this.FillBuffer(4);
		// Byte 2 gives bits 0-7, byte 1 bits 8-15, byte 0 bits 16-23 and byte 3 bits 24-31, so
		// bytes 01 02 03 04 read as 0x04010203.
		return this.buffer[2] | this.buffer[3] << 24 | this.buffer[0] << 16 | this.buffer[1] << 8;
	}

	public uint ReadUInt32()
	{
		this.FillBuffer(4);
		// The order differs from ReadInt32: byte 0 gives bits 8-15 and byte 1 bits 16-23, so bytes
		// 01 02 03 04 read as 0x04020103.
		return this.buffer[2] | (uint)this.buffer[0] << 8 | (uint)this.buffer[1] << 16 | (uint)this.buffer[3] << 24;
	}

	public long ReadInt64()
	{
		this.FillBuffer(8);
		byte[] bytes = this.buffer;
		// The low half is cast to uint so it is not sign-extended when combined. Least significant
		// first, the low half comes from bytes 7, 0, 4, 1 and the high half from bytes 3, 6, 5, 2.
		return (uint)(bytes[1] << 24 | bytes[7] | bytes[4] << 16 | bytes[0] << 8) |
				(long)(bytes[6] << 8 | bytes[3] | bytes[5] << 16 | bytes[2] << 24) << 32;
	}

	public ulong ReadUInt64()
	{
		this.FillBuffer(8);
		byte[] bytes = this.buffer;
		// Same scheme in another order: the low half comes from bytes 6, 0, 7, 5 and the high half
		// from bytes 3, 4, 1, 2, least significant first.
		return (uint)(bytes[7] << 16 | bytes[6] | bytes[0] << 8 | bytes[5] << 24) |
			   (ulong)(bytes[3] | bytes[4] << 8 | bytes[2] << 24 | bytes[1] << 16) << 32;
	}

	public short ReadInt16()
	{
		this.FillBuffer(2);
		byte[] bytes = this.buffer;
		return (short) (bytes[1] << 8 | bytes[0]);
	}

	public ushort ReadUInt16()
	{
		this.FillBuffer(2);
		byte[] bytes = this.buffer;
		return (ushort) (bytes[0] | bytes[1] << 8);
	}

	private byte[] GetScratchBuffer()
	{
		byte[] result = this.scratchBuffer;
		if (result == null)
		{
			// Allocated once at 16 bytes, enough for a decimal, and reused by every float, double
			// and decimal read.
			this.scratchBuffer = result = new byte[16];
		}

		return result;
	}

	public float ReadSingle()
	{
		this.FillBuffer(4);
		byte[] bytes = this.buffer;
		byte[] ordered = this.GetScratchBuffer();
		// Puts stream bytes 2, 3, 0, 1 into positions 0 to 3 for BinaryReader's little-endian
		// ReadSingle.
		ordered[0] = bytes[2];
		ordered[1] = bytes[3];
		ordered[3] = bytes[1];
		ordered[2] = bytes[0];
		return this.GetConversionReader(ordered).ReadSingle();
	}

	public double ReadDouble()
	{
		this.FillBuffer(8);
		byte[] bytes = this.buffer;
		byte[] ordered = this.GetScratchBuffer();
		// Stream bytes 3, 5, 4, 6, 0, 7, 1, 2 become the double's bytes 0 to 7.
		ordered[4] = bytes[0];
		ordered[0] = bytes[3];
		ordered[6] = bytes[1];
		ordered[7] = bytes[2];
		ordered[2] = bytes[4];
		ordered[3] = bytes[6];
		ordered[5] = bytes[7];
		ordered[1] = bytes[5];
		return this.GetConversionReader(ordered).ReadDouble();
	}

	public decimal ReadDecimal()
	{
		this.FillBuffer(16);
		byte[] bytes = this.buffer;
		byte[] ordered = this.GetScratchBuffer();
		// The sixteen stream bytes are permuted into lo, mid, hi and flags for ToDecimal; for
		// example, stream byte 15 stays byte 15 and stream byte 0 stays the low byte of lo.
		ordered[14] = bytes[2];
		ordered[10] = bytes[9];
		ordered[0] = bytes[0];
		ordered[4] = bytes[7];
		ordered[12] = bytes[14];
		ordered[15] = bytes[15];
		ordered[3] = bytes[4];
		ordered[7] = bytes[12];
		ordered[6] = bytes[11];
		ordered[2] = bytes[6];
		ordered[13] = bytes[3];
		ordered[5] = bytes[1];
		ordered[11] = bytes[8];
		ordered[1] = bytes[13];
		ordered[9] = bytes[10];
		ordered[8] = bytes[5];
		return EncodedBinaryReader.ToDecimal(ordered);
	}

	private BinaryReader GetConversionReader(byte[] bytes)
	{
		MemoryStream memoryStream = this.conversionStream;
		BinaryReader result = this.conversionReader;
		if (memoryStream == null)
		{
			// Created once and reused. Later calls rewind to the start, so each write overwrites
			// the previous bytes instead of appending.
			this.conversionStream = memoryStream = new MemoryStream(8);
			this.conversionReader = (result = new BinaryReader(memoryStream));
		}
		else
		{
			result.BaseStream.Position = 0L;
		}

		// All 16 scratch bytes are written, though ReadSingle and ReadDouble read only the first 4
		// or 8.
		memoryStream.Write(bytes, 0, bytes.Length);
		memoryStream.Position = 0L;
		return result;
	}
}
