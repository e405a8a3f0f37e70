using System;
using System.IO;

/// <summary>
/// Provides buffered reading and writing to the underlying stream.
/// </summary>
internal abstract class BufferedBinaryStream : IBinaryStream, INumericReader, INumericWriter, IRasterSource
{
	/// <summary>
	/// Gets the file name that is used to construct this stream.
	/// When constructed from a stream, this is empty.
	/// </summary>
	private string fileName;

	/// <summary>
	/// Not opened here when a stream is passed in; the caller keeps ownership.
	/// </summary>
	private Stream stream;

	/// <summary>
	/// True when the stream was opened by this instance from a file.
	/// </summary>
	private bool ownsStream;

	protected internal byte[] buffer;
	protected internal bool dirty;
	protected internal int bufferStart;
	protected internal int bufferPosition;
	protected internal int bufferLength;
	/// <summary>
	/// True once a load returned fewer bytes than the buffer holds, meaning no more data lies
	/// beyond bufferLength.
	/// </summary>
	protected internal bool atEnd;
	protected internal int lastValue;

	/// <inheritdoc />
	public abstract int ReadUInt16();

	/// <inheritdoc />
	public abstract void WriteInt64(long value);

	/// <inheritdoc />
	public abstract void WriteUInt32(int value);

	/// <inheritdoc />
	public abstract float ReadSingle();

	/// <inheritdoc />
	public abstract short ReadInt16();

	/// <inheritdoc />
	public abstract double ReadDouble();

	/// <inheritdoc />
	public abstract int ReadUInt32();

	/// <inheritdoc />
	public abstract long ReadUInt64();

	/// <inheritdoc />
	public abstract long ReadInt64();

	/// <inheritdoc />
	public abstract void WriteDouble(double value);

	/// <inheritdoc />
	public abstract void WriteSingle(float value);

	/// <inheritdoc />
	public abstract void WriteMarker(int value);

	/// <summary>
	/// When true, the stream is read-only and reading past the end throws.
	/// </summary>
	private bool readOnly = true;

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	protected internal BufferedBinaryStream(Stream originalStream, bool readOnly, int bufferSize)
	{
		fileName = string.Empty;
		this.stream = originalStream;
		this.readOnly = readOnly;
		this.buffer = new byte[bufferSize];
		// Loading at 0 throws EndOfStreamException for an empty read-only stream, so an empty file
		// can only be opened writable.
		this.LoadBuffer(0);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	protected internal BufferedBinaryStream(Stream originalStream, bool readOnly) : this(originalStream, readOnly, 512)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	/// <param name="file">The file.</param>
	/// <param name="mode">The mode.</param>
	/// <param name="bufferSize">Size of the buffer.</param>
	protected internal BufferedBinaryStream(IFontNames file, string mode, int bufferSize)
	{
		fileName = file.GetFileName();
		if (mode.Equals(StringTable2.Lookup(-2076502406)) || mode.Equals(StringTable2.Lookup(-2076513374)))
		{
			readOnly = false;
			// Only the first mode truncates: an existing file must be deleted first, and failure
			// to delete aborts the open.
			if (mode.Equals(StringTable2.Lookup(-2076502406)) && file.FileExists() && !file.TryDelete())
				throw new IOException(StringTable2.Lookup(-2076513320));

			// Both writable modes open the file with the same mode string after the delete check.
			mode = StringTable2.Lookup(-2076502406);
		}

		this.stream = ErrorReporter2.StreamFactory.Open(file, mode);
		this.ownsStream = true;
		this.buffer = new byte[bufferSize];
		try
		{
			this.LoadBuffer(0);
		}
		catch
		{
			this.stream.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	protected internal BufferedBinaryStream(IFontNames file, string mode) : this(file, mode, 512)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	protected internal BufferedBinaryStream(string filePath, string mode, int bufferSize) : this(ProviderRegistry.Resolve(filePath), mode, bufferSize)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedBinaryStream" /> class.
	/// </summary>
	protected internal BufferedBinaryStream(string filePath, string mode) : this(filePath, mode, 512)
	{
	}

	/// <summary>
	/// Gets the current position in the stream.
	/// </summary>
	public virtual int GetPosition()
	{
		// Absolute file offset, e.g. bufferStart 1024 plus bufferPosition 10 gives 1034.
		return bufferStart + bufferPosition;
	}

	/// <inheritdoc />
	public virtual int ReadInt32()
	{
		return lastValue;
	}

	/// <summary>
	/// Reads the file into buffer.
	/// </summary>
	protected internal void LoadBuffer(int start)
	{
		// Unsaved writes must go out before the buffer is refilled, or they are lost.
		if (dirty)
			Rewind();

		// A writable stream may start a buffer past the end so that writes extend the file.
		if (readOnly && start >= stream.Length)
			throw new EndOfStreamException();

		this.bufferStart = start;
		stream.Seek(this.bufferStart, SeekOrigin.Begin);
		this.bufferLength = stream.Read(buffer, 0, buffer.Length);
		this.bufferPosition = 0;

		if (bufferLength < buffer.Length)
		{
			atEnd = true;
			// Stream.Read returns 0, not -1, at the end, so this guard never fires for a Stream.
			if (bufferLength == -1)
				++bufferLength;
		}
		else
			this.atEnd = false;
	}

	/// <inheritdoc />
	public virtual void Flush()
	{
		Rewind();
		// The buffer is released, so any later read or write on this instance fails.
		this.buffer = null;
		if (ownsStream)
			stream.Dispose();
	}

	/// <inheritdoc />
	public virtual int GetLength()
	{
		int length = (int)stream.Length;
		// Counts bytes written into the buffer but not yet flushed past the stream's end.
		return this.bufferStart + this.bufferLength > length ? this.bufferStart + this.bufferLength : length;
	}

	/// <inheritdoc />
	public virtual void SetPosition(int value)
	{
		//Determine if the specified stream position has already buffered
		if (value >= bufferStart && value < bufferStart + buffer.Length)
		{
			// Within the buffer window but past the last real byte of a short final block is past
			// the end of the file.
			if (readOnly && atEnd && value > bufferStart + bufferLength)
				throw new EndOfStreamException();

			bufferPosition = value - bufferStart;
		}
		else
			LoadBuffer(value);
	}

	/// <summary>
	/// Reads a 1-byte unsigned integer from the buffer.
	/// </summary>
	/// <returns>Reads byte value</returns>
	public byte ReadUInt8()
	{
		return ReadByte2();
	}

	/// <summary>
	/// Reads a 1-byte unsigned integer from the buffer.
	/// </summary>
	/// <returns>Reads byte value</returns>
	public byte ReadByte()
	{
		return ReadByte2();
	}

	/// <summary>
	/// Reads a byte from the stream and advances the position of the stream by one byte.
	/// </summary>
	/// <returns>The byte read.</returns>
	/// <exception cref="EndOfStreamException">It is attempted to read past the end of the stream.</exception>
	public byte ReadByte2()
	{
        if (this.bufferPosition < this.bufferLength)
        {
          return this.buffer[this.bufferPosition++];
        }

        if (atEnd)
	    {
	        // Leaving position beyond length makes every later read at this spot also fail.
	        bufferPosition = bufferLength + 1; // invalid buffer pointer
	        throw new EndOfStreamException();
	    }

	    // Refills from the current absolute offset, then retries; a full buffer always serves the
	    // retry.
	    LoadBuffer(bufferStart + bufferPosition);
        return ReadByte2();
	}

	public void WriteChunk(byte[] fragmentState, int offset, int count)
	{
		while (count > 0)
		{
			// Copies from the buffer into fragmentState, so this method reads data despite its
			// name.
			if (bufferPosition < bufferLength)
			{
				int bytesToCopy = bufferLength - bufferPosition;
				if (bytesToCopy > count)
					bytesToCopy = count;

				Array.Copy(buffer, bufferPosition, fragmentState, offset, bytesToCopy);
				bufferPosition += bytesToCopy;
				offset += bytesToCopy;
				count -= bytesToCopy;
			}
			else if (atEnd)
			{
                bufferPosition = bufferLength + 1; // invalid buffer pointer
			    throw new EndOfStreamException();
			}
			else
				LoadBuffer(bufferStart + bufferPosition);
		}
	}

	/// <param name="value">value</param>
	public void WriteLowByte(int value)
	{
		if (bufferPosition < buffer.Length)
		{
			if (readOnly)
				throw new IOException(StringTable2.Lookup(-2076513293));

			buffer[bufferPosition] = (byte)value;
			// Writing past the loaded data grows the valid length; bytes between old length and
			// position stay as they were in the buffer.
			if (bufferPosition >= bufferLength)
				bufferLength = bufferPosition + 1;

			++bufferPosition;
			dirty = true;
		}
		else
		{
			// A full buffer is flushed by LoadBuffer and the next window loaded before the byte is
			// written.
			LoadBuffer(bufferStart + bufferPosition);
			WriteLowByte(value);
		}
	}

	public void WriteByte(byte value)
	{
        if (bufferPosition < buffer.Length)
        {
          if (readOnly)
            throw new IOException(StringTable2.Lookup(-2076513293));
          buffer[bufferPosition] = value;
          if (bufferPosition >= bufferLength)
            bufferLength = bufferPosition + 1;
          ++bufferPosition;
          dirty = true;
        }
        else
        {
          LoadBuffer(bufferStart + bufferPosition);
          WriteByte(value);
        }
	}

	/// <param name="buffer">buffer</param>
	/// <param name="offset">offset</param>
	/// <param name="count">count</param>
	public void WriteRange(byte[] buffer, int offset, int count)
	{
		int num = offset + count;
		// Checks only the upper bound; a negative offset fails later on indexing.
		if (num > buffer.Length)
			throw new IndexOutOfRangeException(StringTable2.Lookup(-2076513765) + buffer.Length);

		for (int index = offset; index < num; ++index)
			WriteByte(buffer[index]);
	}

	/// <inheritdoc />
	public void WriteInt32(int value)
	{
		WriteLowByte(value);
	}

	/// <inheritdoc />
	public void Rewind()
	{
		if (dirty)
		{
			stream.Seek(this.bufferStart, SeekOrigin.Begin);
			// Writes only the valid part of the buffer back at its original offset.
			stream.Write(buffer, 0, bufferLength);
			this.dirty = false;
		}
	}

	/// <inheritdoc />
	public virtual int ReadIntWithDefault(int value)
	{
		if (value < 0)
			throw new ArgumentException(StringTable2.Lookup(-2076513779));

		if (value <= bufferLength - bufferPosition)
		{
			bufferPosition += value;
			return value;
		}

		// A skip beyond loaded data repositions by absolute offset and reports the full requested
		// count even if it passes the end.
		SetPosition(bufferStart + bufferPosition + value);
		return value;
	}

	/// <inheritdoc />
	public override string ToString()
	{
        return StringTable2.Lookup(-2076513703) + fileName + StringTable2.Lookup(-2076773361) + (readOnly ? StringTable2.Lookup(-2076513681) : StringTable2.Lookup(-2076513672)) + StringTable2.Lookup(-2076844136);
    }
}
