using System;
using System.IO;

/// <summary>
///     Stream wrapper that keeps a checksum of the data passing through it.
/// </summary>
internal sealed class BufferingStream : Stream
{
	/// <summary>
	/// -99 is the sentinel meaning no length override was given; any other value, including zero or
	/// a negative one, is used as the reported length.
	/// </summary>
	private static readonly long UnsetLength = -99;

	private readonly Crc32Calculator3 crcCalculator;
	private readonly Stream baseStream;

	private bool leaveOpen;

	/// <summary>
	/// The constructor always assigns this field, so the initializer only matters if another
	/// constructor is added.
	/// </summary>
	private readonly long lengthOverride = UnsetLength;

	/// <summary>
	///     Initializes a new instance of the <see cref="BufferingStream" /> class.
	/// </summary>
	/// <param name="leaveOpen">If set to <c>true</c> leave underlying stream opened.</param>
	/// <param name="baseStreamLength">Sets the new stream length - overrides the original one</param>
	/// <param name="baseStream">Base stream to use for data retrieval.</param>
	private BufferingStream(bool leaveOpen, long baseStreamLength, Stream baseStream)
	{
		this.baseStream = baseStream;
		this.crcCalculator = new Crc32Calculator3();
		this.lengthOverride = baseStreamLength;
		this.leaveOpen = leaveOpen;
	}

	/// <summary>
	///     If true, we can read from the stream
	/// </summary>
	public override bool CanRead
	{
		get
		{
			return this.baseStream.CanRead;
		}
	}

	/// <summary>
	///     If true, we can seek within the stream
	/// </summary>
	public override bool CanSeek
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	///     If true, we can write to the stream.
	///     If false this stream is readonly
	/// </summary>
	public override bool CanWrite
	{
		get
		{
			return this.baseStream.CanWrite;
		}
	}

	/// <summary>
	///     Returns the checksum of the data passed through the stream.
	/// </summary>
	/// <returns>The checksum value.</returns>
	public int BufferedCount()
	{
		return this.crcCalculator.GetCrcValue();
	}

	/// <summary>
	///     Returns if stream should mentain underlying stream on close.
	/// </summary>
	public bool IsLeaveOpen()
	{
		return this.leaveOpen;
	}

	/// <summary>
	///     Sets whether stream should mentain underlying stream on close.
	/// </summary>
	public void SetLeaveOpen(bool value)
	{
		this.leaveOpen = value;
	}

	/// <summary>
	///     The length of this stream.
	///     If we're not able to determine the length, an exception will be thrown.
	///     If the stream length has overriden via constructor - overrided value
	///     is returned.
	/// </summary>
	public override long Length
	{
		get
		{
			if (this.lengthOverride == UnsetLength)
			{
				return this.baseStream.Length;
			}
			else
			{
				return this.lengthOverride;
			}
		}
	}

	/// <summary>
	///     Current position in the stream
	/// </summary>
	public override long Position
	{
		get
		{
			// The position is the number of bytes counted by the checksum, so it advances on both
			// reads and writes and starts at zero whatever the base stream's own position is.
			return this.crcCalculator.GetLength();
		}
		set
		{
			// Setting the position is refused because the checksum could not follow a jump in the
			// data.
			throw new NotSupportedException();
		}
	}

	/// <summary>
	///     The current read position in this stream
	/// </summary>
	public long GetBufferPosition()
	{
		return this.crcCalculator.GetLength();
	}

	/// <summary>
	///     Closes the stream.
	/// </summary>
	public override void Close()
	{
		// The base stream is closed only when leaveOpen is false, so callers that share it must
		// set leaveOpen before closing.
		base.Close();
		if (!this.leaveOpen)
			this.baseStream.Close();
	}

	/// <summary>
	///     Flushes the stream
	/// </summary>
	public override void Flush()
	{
		this.baseStream.Flush();
	}

	/// <summary>
	///     Reads the specified buffer.
	/// </summary>
	/// <param name="buffer">
	///     The buffer.
	/// </param>
	/// <param name="offset">
	///     The offset.
	/// </param>
	/// <param name="count">
	///     The count.
	/// </param>
	/// <returns>
	///     A <see cref="int" />.
	/// </returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		int actualCount = count;

		// Patching of base stream to return data up to the base stream length -
		// prevents incorrectly values output
		if (this.lengthOverride != UnsetLength)
		{
			// Once the override length has been consumed, the wrapper reports end of stream even
			// if the base stream holds more bytes.
			if (this.crcCalculator.GetLength() >= this.lengthOverride)
				return 0;

			// Example: an override of 100 with 90 bytes already passed and a request for 32 reads
			// only 10.
			long bytesToEnd = this.lengthOverride - this.crcCalculator.GetLength();
			if (bytesToEnd < count)
				actualCount = (int)bytesToEnd;
		}

		int bytesRead = this.baseStream.Read(buffer, offset, actualCount);

		// Only bytes actually returned feed the checksum, so a short or empty read leaves it in
		// step with the data the caller saw.
		if (bytesRead > 0)
		{
			this.crcCalculator.Update(buffer, offset, bytesRead);
		}

		return bytesRead;
	}

	/// <summary>
	///     Seeking is not supported.
	/// </summary>
	/// <param name="offset">
	///     The offset.
	/// </param>
	/// <param name="origin">
	///     The origin.
	/// </param>
	/// <returns>
	///     A <see cref="long" />.
	/// </returns>
	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	///     Should NOT use - is not impemented
	/// </summary>
	/// <param name="value">The value.</param>
	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	///     Writes the data to the underlying stream and updates the checksum.
	/// </summary>
	public override void Write(byte[] buffer, int offset, int count)
	{
		// The checksum is updated before the base write, so a failing write still leaves these
		// bytes counted in the checksum and in Position.
		if (count > 0)
		{
			this.crcCalculator.Update(buffer, offset, count);
		}

		this.baseStream.Write(buffer, offset, count);
	}
}
