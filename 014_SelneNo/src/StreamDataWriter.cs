/// <summary>
/// Writes primitive types in binary to a pre-allocated stream with the specified encoding.
/// </summary>
internal sealed class StreamDataWriter : System.IDisposable
{
	/// <summary>
	/// When false, Dispose does nothing: the stream stays open and the writer stays usable.
	/// </summary>
	private readonly bool ownsStream;
	private bool disposed;
	private EndianBitConverter2 encoder;
	private System.Text.Encoding encoding;
	private System.IO.Stream stream;

	/// <summary>Temporary buffer to hold numbers.</summary>
	private readonly byte[] buffer = new byte[16];
	/// <summary>
	/// One reused array, so Write(char) does not allocate a new array per character.
	/// </summary>
	private char[] charBuffer = new char[1];

	public StreamDataWriter(EndianBitConverter2 encoder, System.IO.Stream stream, System.Text.Encoding encoding, bool canDispose)
	{
		if (encoder == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995243));

		if (stream == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995262));

		if (encoding == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995253));

		if (!stream.CanWrite)
			throw new System.ArgumentException(StringDecoder.DecodeString(312995144), StringDecoder.DecodeString(312995180));

		this.stream = stream;
		this.encoder = encoder;
		this.encoding = encoding;
		this.ownsStream = canDispose;
	}

	/// <summary>
	/// Gets the encoder that converts numbers to bytes.
	/// </summary>
	public EndianBitConverter2 GetBackend()
	{
		return this.encoder;
	}

	/// <summary>
	/// Gets the encoding in which the strings should be encoded.
	/// </summary>
	public System.Text.Encoding GetEncoding()
	{
		return this.encoding;
	}

	/// <summary>
	/// Gets the underlying stream.
	/// </summary>
	public System.IO.Stream GetStream()
	{
		return this.stream;
	}

	/// <summary>
	/// Releases all resources used by this writer.
	/// </summary>
	public void Dispose()
	{
		// Flush runs before disposed is set because Flush itself refuses to run on a disposed
		// writer; later calls do nothing.
		if (!this.disposed && this.ownsStream)
		{ Flush(); this.disposed = true; this.stream.Dispose(); }
	}

	/// <summary>
	/// Releases all resources used by this writer.
	/// </summary>
	public void Close()
	{
		Dispose();
	}

	/// <summary>
	/// Flushes this stream by writing any buffered data to the underlying stream.
	/// </summary>
	public void Flush()
	{
		EnsureNotDisposed();
		this.stream.Flush();
	}

	/// <summary>
	/// Sets the position within the underlying storage.
	/// </summary>
	/// <param name="offset">A byte offset relative to <paramref name="origin"/>.</param>
	/// <param name="origin">A value of type <see cref="System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
	public void Seek(int offset, System.IO.SeekOrigin origin)
	{
		EnsureNotDisposed();
		this.stream.Seek(offset, origin);
	}

	/// <summary>
	/// Writes a one-byte Boolean value to the current stream, with 0 representing <c>false</c> and 1 representing <c>true</c>.
	/// </summary>
	/// <param name="value">The Boolean value to write (0 or 1).</param>
	public void Write(bool value)
	{
		// Every number shares the 16-byte buffer, sized for a decimal, and only its first bytes
		// are written, so one instance must not be used from several threads at once. The byte
		// order comes from the encoder.
		encoder.PutBoolean(value, buffer, 0);
		WriteBuffer(buffer, 1);
	}

	/// <summary>
	/// Writes an integer with 2 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(short value)
	{
		encoder.PutInt16(value, buffer, 0);
		WriteBuffer(buffer, 2);
	}

	/// <summary>
	/// Writes an integer with 4 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(int value)
	{
		encoder.PutInt32(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	/// <summary>
	/// Writes an integer with 8 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(long value)
	{
		encoder.PutInt64(value, buffer, 0);
		WriteBuffer(buffer, 8);
	}

	/// <summary>
	/// Writes an unsigned integer with 2 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(ushort value)
	{
		encoder.PutUInt16(value, buffer, 0);
		WriteBuffer(buffer, 2);
	}

	/// <summary>
	/// Writes an unsigned integer with 4 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(uint value)
	{
		encoder.PutUInt32(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	/// <summary>
	/// Writes an unsigned integer with 8 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(ulong value)
	{
		encoder.PutUInt64(value, buffer, 0);
		WriteBuffer(buffer, 8);
	}

	/// <summary>
	/// Writes a float-point number with 4 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(float value)
	{
		encoder.PutSingle(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	/// <summary>
	/// Writes a decimal number with 16 bytes.
	/// </summary>
	/// <param name="value">The number to write.</param>
	public void Write(decimal value)
	{
		encoder.PutDecimal(value, buffer, 0);
		WriteBuffer(buffer, 16);
	}

	/// <summary>
	/// Writes an unsigned byte.
	/// </summary>
	/// <param name="value">The unsigned byte to write.</param>
	public void Write(byte value)
	{
		buffer[0] = value;
		WriteBuffer(buffer, 1);
	}

	/// <summary>
	/// Writes a signed byte.
	/// </summary>
	/// <param name="value">The signed byte to write.</param>
	public void Write(sbyte value)
	{
		// The cast keeps the two's-complement bits, so -1 is written as 0xFF.
		buffer[0] = (byte) value;
		WriteBuffer(buffer, 1);
	}

	/// <summary>
	/// Writes a byte buffer to the current stream.
	/// </summary>
	/// <param name="value">A buffer containing data to write.</param>
	public void Write(byte[] value)
	{
		if (value == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995171));

		// An empty array writes nothing.
		WriteBuffer(value, value.Length);
	}

	/// <summary>
	/// Writes a byte buffer to the current stream starting at a specified index.
	/// </summary>
	/// <param name="value">A buffer containing data to write.</param>
	/// <param name="index">The index in the buffer where begin to write.</param>
	/// <param name="count">A number of bytes to write to the stream.</param>
	public void Write(byte[] value, int index, int count)
	{
		EnsureNotDisposed();
		this.stream.Write(value, index, count);
	}

	/// <summary>
	/// Writes a character using the <see cref="GetEncoding()"/>.
	/// </summary>
	/// <param name="value">The character to write to the stream.</param>
	public void Write(char value)
	{
		var charArray = this.charBuffer;
		charArray[0] = value;

		// The byte count depends on the encoding; for example in UTF-8 'é' takes 2 bytes.
		Write(charArray);
	}

	/// <summary>
	/// Writes a character array to the current stream and advances the stream position.
	/// </summary>
	/// <param name="value">A character array containing the data to write.</param>
	public void Write(char[] value)
	{
		if (value == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995190));

		EnsureNotDisposed();
		var bytes = GetEncoding().GetBytes(value, 0, value.Length);
		WriteBuffer(bytes, bytes.Length);
	}

	/// <summary>
	/// Writes a string to the current stream using the <see cref="GetEncoding()"/> and advances the stream position.
	/// </summary>
	/// <param name="value">The string to write to the stream.</param>
	public void Write(string value)
	{
		if (value == null)
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312995085));

		EnsureNotDisposed();
		// No length prefix is written, so whoever reads the text back must know where it ends.
		var bytes = GetEncoding().GetBytes(value);
		WriteBuffer(bytes, bytes.Length);
	}

	/// <summary>
	/// Writes a variable-length encoded integer to the current stream, advancing the stream position.
	/// </summary>
	/// <param name="value">The 32-bit integer to write to the stream.</param>
	/// <remarks>The allowed range of the input value is 0 to <see cref="System.Int32.MaxValue"/>.</remarks>
	public void WriteVarInt(int value)
	{
		EnsureNotDisposed();

		// Only 0 to Int32.MaxValue is accepted.
		if (value < 0)
			throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312995072), StringDecoder.DecodeString(312995095));

		int addedBytes = 0;
		const byte nextRangeIndicationBit = 0x80;
		// Seven bits per byte, lowest group first, with the high bit set on every byte but the
		// last: 300 is written as 0xAC 0x02. Int32.MaxValue takes 5 bytes, which fits the buffer.
		while (value >= 128)
		{
			// Stores at the old count, then counts the new byte.
			buffer[++addedBytes - 1] = (byte) ((value & 127) | nextRangeIndicationBit);
			value >>= 7;
		}
		buffer[++addedBytes - 1] = (byte) value;
		// The disposed check at the top of the method already covers this direct stream write.
		this.stream.Write(buffer, 0, addedBytes);
	}

	/// <summary>
	/// Ensures this writer is not disposed.
	/// </summary>
	private void EnsureNotDisposed()
	{
		if (this.disposed)
			throw new System.ObjectDisposedException(StringDecoder.DecodeString(312995015));
	}

	/// <summary>
	/// Writes numeric bytes.
	/// </summary>
	/// <param name="buffer">A buffer containing data to write.</param>
	/// <param name="length">A number of bytes to write to the stream.</param>
	private void WriteBuffer(byte[] buffer, int length)
	{
		EnsureNotDisposed();
		this.stream.Write(buffer, 0, length);
	}
}
