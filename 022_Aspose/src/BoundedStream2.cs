using System.IO;

/// <summary>
/// Length safety stream
/// </summary>
internal sealed class BoundedStream2 : Stream
{
    /// <summary>
    /// Keeps its own position and length beside the base stream. Reads, writes and seeks still go
    /// to the base stream unchanged, and Position and Length report the base stream's values.
    /// </summary>
    readonly Stream baseStream;
	long length;     
    long minPosition;
	long position;

	/// <summary>
	/// Initializes a new instance of the <see cref="BoundedStream2"/> class.
	/// </summary>
	/// <param name="baseStream">The base stream.</param>
	public BoundedStream2(Stream baseStream)
	{
        this.baseStream = baseStream;
        // minPosition is where the base stream stood at construction, and the tracked position
        // starts there.
        this.minPosition = this.position = baseStream.Position;
        this.length = baseStream.Length;
	}

    internal Stream GetBaseStream()
    {
        return baseStream;
    }

	/// <summary>
	/// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
	/// </summary>
	/// <value><b>true</b> if the stream supports reading; otherwise, <b>false</b>.</value>
	public override bool CanRead
	{
		get { return this.baseStream.CanRead; }
	}

	/// <summary>
	/// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
	/// </summary>
	/// <value><b>true</b> if the stream supports seeking; otherwise, <b>false</b>.</value>
	public override bool CanSeek
	{
		get { return this.baseStream.CanSeek; }
	}

	/// <summary>
	/// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
	/// </summary>
	/// <value><b>true</b> if the stream supports writing; otherwise, <b>false</b>.</value>
	public override bool CanWrite
	{
		get { return this.baseStream.CanWrite; }
	}

	/// <summary>
	/// When overridden in a derived class, gets the length in bytes of the stream.
	/// </summary>
	/// <value>The length.</value>
	public override long Length
	{
		get { return this.baseStream.Length; }
	}

	internal long RemainingLength()
	{
	    // Fixed at construction unless SetLength or a write grows it. A base of length 100 wrapped
	    // at 40 gives 60; reads do not reduce it.
	    return this.length - this.minPosition;
	}

	/// <summary>
	/// When overridden in a derived class, gets or sets the current position within the stream.
	/// </summary>
	/// <value>The position.</value>
	public override long Position
	{
		get { return this.baseStream.Position; }
		set { this.baseStream.Position = value; }
	}

	/// <summary>
	/// When overridden in a derived class, clears all buffers for this stream
	/// and causes any buffered data to be written to the underlying device.
	/// </summary>
	public override void Flush()
	{
		this.baseStream.Flush();
	}

	/// <summary>
	/// When overridden in a derived class, reads a sequence of bytes
	/// from the current stream and advances the position within the stream by
	/// the number of bytes read.
	/// </summary>
	/// <param name="buffer">An array of bytes.</param>
	/// <param name="offset">The zero-based byte offset in array at which to begin storing the data
	///  read from the current stream.</param>
	/// <param name="count">The maximum number of bytes to be read from the current stream.</param>
	/// <returns><c>Int32</c></returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		// The tracked position advances by the requested count, capped at the tracked remainder.
		// The base read still receives the full count.
		long tempLength = length - position;
		if (tempLength > count)
		{
			tempLength = count;
		}

		if (tempLength > 0)
		{
			position += tempLength;
		}

		return this.baseStream.Read(buffer, offset, count);
    }

    /// <summary>
    /// Reads the byte.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public override int ReadByte()
    {
        // The tracked position stops at the tracked length.
        if (this.position < this.length)
		{
            this.position++;
        }

        return this.baseStream.ReadByte();
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <param name="offset">offset</param>
    /// <param name="origin">origin</param>
    /// <returns>
    /// Int64
    /// </returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                // For the tracked position, Begin counts from minPosition. A negative offset
                // leaves it unchanged.
                long tempPos = this.minPosition + offset;
                if (offset >= 0 && tempPos >= this.minPosition)
                {
                    this.position = tempPos;
                }
                break;

            case SeekOrigin.Current:
                long tempPosCurrent = this.position + offset;
                // A move that would go before minPosition leaves the tracked position unchanged.
                if (tempPosCurrent >= this.minPosition)
                {
                    this.position = tempPosCurrent;
                }
                break;

            case SeekOrigin.End:
                long tempPosEnd = this.length + offset;
                if (tempPosEnd >= this.minPosition)
                {
                    this.position = tempPosEnd;
                }
                break;
        }

        // Whatever the tracked position did, the result returned is the base stream's.
        return this.baseStream.Seek(offset, origin);
    }

	/// <summary>
	/// When overridden in a derived class, sets the length of the current stream.
	/// </summary>
	/// <param name="value">value</param>
	public override void SetLength(long value)
	{
		// The tracked length counts from minPosition; the base stream receives the value as given.
		this.length = this.minPosition + value;
		this.baseStream.SetLength(value);
    }

	/// <summary>
	/// When overridden in a derived class, writes a sequence of bytes to the current stream
	/// and advances the current position within this stream by the number of bytes written.
	/// </summary>
	/// <param name="buffer">An array of bytes.</param>
	/// <param name="offset">The zero-based byte offset at which to begin copying bytes
	///  to the current stream.</param>
	/// <param name="count">The number of bytes to be written to the current stream.</param>
	public override void Write(byte[] buffer, int offset, int count)
    {
        long newPosition = this.position + count;
        if (newPosition >= 0)
        {
            // Writing past the tracked end extends the tracked length to the new position.
            if (newPosition > this.length)
            {
                this.length = newPosition;
            }

            this.position = newPosition;
        }

        this.baseStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Writes the byte.
    /// </summary>
    /// <param name="value">The value.</param>
	public override void WriteByte(byte value)
	{
		// Writing at or past the end grows the tracked length by one byte.
		if (this.position >= this.length)
		{
			this.length = this.position + 1;
		}

		this.position++;
		this.baseStream.WriteByte(value);
	}
}
