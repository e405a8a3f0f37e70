using System;
using System.IO;

/// <summary>
/// Wraps a stream and counts the bytes read and written through it; seeking and setting the length
/// leave both counters as they are.
/// </summary>
internal sealed class CountingStream2 : Stream
{
	/// <summary>
	/// The underlying stream.
	/// </summary>
	private Stream _stream;

	/// <summary>
	/// Total bytes written to the underlying stream.
	/// </summary>
	private long _bytesWritten;

	/// <summary>
	/// Total bytes read from the underlying stream.
	/// </summary>
	private long _bytesRead;

	/// <summary>
	/// Initializes a new instance of the <see cref="CountingStream2"/> class.
	/// </summary>
	/// <param name="stream">The underlying stream being wrapped.</param>
	public CountingStream2(Stream stream)
	{
		_stream = stream;
	}

	/// <summary>
	/// Gets the total number of bytes read from the stream.
	/// </summary>
	public long GetBytesRead()
	{
		return _bytesRead;
	}

	/// <summary>
	/// Gets the total number of bytes written to this stream.
	/// </summary>
	public long GetBytesWritten()
	{
		return _bytesWritten;
	}

	#region Counting

	/// <summary>
	/// Keeps the bytes written counter in sync with reality.
	/// For this to work the stream's position has to be less-than or equal-to the total bytes written.
	/// </summary>
	/// <param name="bytes">Then number of bytes removed from the stream.</param>
	public void Rewind(long bytes)
	{
		// The counter is checked before it is lowered, so a rejected rewind leaves it unchanged.
		if (_bytesWritten - bytes < 0)
		{
			throw new InvalidOperationException();
		}
		_bytesWritten -= bytes;

		// Nested counting streams are rewound by the same amount so every layer keeps the same
		// written total.
		if (_stream is CountingStream2 cs)
		{
			cs.Rewind(bytes);
		}
	}
	#endregion

	#region Stream methods/properties

	/// <inheritdoc />
	public override int Read(byte[] buffer, int offset, int count)
	{
		var bytesRed = _stream.Read(buffer, offset, count);
		// Counts the bytes actually returned, which can be fewer than requested and is zero at end
		// of stream.
		_bytesRead += bytesRed;

		return bytesRed;
	}

	/// <inheritdoc />
	public override void Write(byte[] buffer, int offset, int count)
	{
		_stream.Write(buffer, offset, count);
		// Counted only after the inner write returns, so a write that throws is not counted.
		_bytesWritten += count;
	}

	/// <inheritdoc />
	public override void Flush()
	{
		_stream.Flush();
	}

	/// <inheritdoc />
	public override long Seek(long offset, SeekOrigin origin)
	{
		return _stream.Seek(offset, origin);
	}

	/// <inheritdoc />
	public override void SetLength(long value)
	{
		_stream.SetLength(value);
	}
	#endregion

	#region Stream properties (proxied)

	/// <summary>
	/// Gets the current position of the underlying stream.
	/// </summary>
	public override long Position
	{
		get => _stream.Position;
		// Setting the position goes through Seek from the start, so it works only on a seekable
		// inner stream.
		set => _stream.Seek(value, SeekOrigin.Begin);
	}

	/// <inheritdoc />
	public override bool CanRead => _stream.CanRead;

	/// <inheritdoc />
	public override bool CanSeek => _stream.CanSeek;

	/// <inheritdoc />
	public override bool CanWrite => _stream.CanWrite;

	/// <inheritdoc />
	public override long Length => _stream.Length;
	#endregion
}
