/*
 * Exposes a window of another stream that starts at offset and is either of fixed length or, with
 * length -1, runs to the end of the base stream. It keeps its own position and seeks the base
 * stream to position plus offset before every read or write, so several windows can share one base
 * stream. Reads and writes are cut down to the bytes left in a bounded window, and the base stream
 * is disposed only when owned.
 */
using System;
using System.IO;

internal class SubStream : Stream
{
	private readonly Stream baseStream;

	private readonly long offset;

	private readonly bool canRead;

	private readonly bool canWrite;

	private readonly bool canSeek;

	private long position;

	private bool ownsStream;

	/// <summary>
	/// -1 marks an unbounded window.
	/// </summary>
	private readonly long length = -1L;

	public SubStream(Stream stream, long offset = 0L, long length = -1L, bool ownsStream = false, bool canRead = true, bool canWrite = true, bool canSeek = true)
	{
		if (offset < 0L || length < -1L)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312989852));
		}
		baseStream = stream;
		this.offset = offset;
		this.length = length >= 0L ? length : -1L;
		this.ownsStream = ownsStream;
		this.canRead = canRead;
		this.canWrite = canWrite;
		this.canSeek = canSeek;
	}

	/// <summary>
	/// Each capability needs both the flag given here and the base stream's support.
	/// </summary>
	public override bool CanRead => canRead && baseStream.CanRead;

	public override bool CanSeek => canSeek && baseStream.CanSeek;

	public override bool CanWrite => canWrite && baseStream.CanWrite;

	public override long Length
	{
		get
		{
			if (length != -1L)
			{
				return length;
			}
			return baseStream.Length - offset;
		}
	}

	public override long Position
	{
		get
		{
			return position;
		}
		set
		{
			StreamHelpers2.EnsureSeekable(this);
			if (length != -1L)
			{
				// A position past the end of a bounded window is clamped to its length.
				value = Math.Min(value, length);
			}
			position = value;
		}
	}

	public Stream GetBaseStream()
	{
		return baseStream;
	}

	public override void Flush()
	{
		baseStream.Flush();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		StreamHelpers2.EnsureSeekable(this);
		switch (origin)
		{
		case SeekOrigin.Begin:
			Position = offset;
			break;
		case SeekOrigin.Current:
			Position = Position + offset;
			break;
		case SeekOrigin.End:
			Position = Length + offset;
			break;
		default:
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312989860));
		}
		return Position;
	}

	public override void SetLength(long value)
	{
		StreamHelpers2.EnsureSeekable(this);
		StreamHelpers2.EnsureWritable(this);
		// Allowed only for unbounded windows. The offset is added, so the window's length becomes
		// value.
		if (length == -1L)
		{
			baseStream.SetLength(value + offset);
			return;
		}
		throw new InvalidOperationException();
	}

	public override int ReadByte()
	{
		StreamHelpers2.EnsureReadable(this);
		int result = -1;
		if (GetAvailableCount(1) > 0)
		{
			Stream stream = baseStream;
			// Seeking first is needed because other users of the base stream may have moved it.
			stream.Seek(Position + offset, SeekOrigin.Begin);
			result = stream.ReadByte();
		}
		position += result != -1 ? 1 : 0;
		return result;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		StreamHelpers2.EnsureReadable(this);
		int read = 0;
		// Example: offset 100, length 50, position 40 and count 20 give 10 available bytes, read
		// from base position 140.
		int available = GetAvailableCount(count);
		if (available > 0)
		{
			baseStream.Seek(Position + this.offset, SeekOrigin.Begin);
			read = baseStream.Read(buffer, offset, available);
		}
		position += read;
		return read;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		StreamHelpers2.EnsureWritable(this);
		int available = GetAvailableCount(count);
		if (available > 0)
		{
			baseStream.Seek(Position + this.offset, SeekOrigin.Begin);
			baseStream.Write(buffer, offset, available);
		}
		// Position advances by the bytes handed to the base stream, not by count.
		position += available;
	}

	protected override void Dispose(bool disposing)
	{
		// ownsStream is cleared so that repeated Dispose calls dispose the base only once.
		if (ownsStream)
		{
			baseStream.Dispose();
			ownsStream = false;
		}
	}

	private int GetAvailableCount(int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312989883), StringDecoder.DecodeString(312989774));
		}
		if (length == -1L)
		{
			return count;
		}
		// Remaining bytes come from Length, so this path is reached only for bounded windows.
		int remaining = (int)(Length - Position);
		return Math.Min(count, remaining);
	}
}
