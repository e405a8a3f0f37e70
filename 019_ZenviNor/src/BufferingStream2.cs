/*
 * Wraps another stream for forward-only use and passes every byte read or written through a
 * Crc32Calculator2, whose running total serves as Position and GetBufferedLength. An optional
 * length limit makes reads stop once that many bytes have passed. The value -99 means no limit,
 * and Length then falls back to the inner stream's length.
 */
using System;
using System.IO;

internal sealed class BufferingStream2 : Stream, IDisposable
{
	private Stream stream;

	private Crc32Calculator2 checksum;

	private bool leaveOpen;

	private long lengthLimit = -99L;

	private BufferingStream2(bool leaveOpen, long lengthLimit, Stream stream)
	{
		this.stream = stream;
		checksum = new Crc32Calculator2();
		this.lengthLimit = lengthLimit;
		this.leaveOpen = leaveOpen;
	}

	public long GetBufferedLength()
	{
		return checksum.GetTotalLength();
	}

	/// <summary>
	/// Returns the calculator's current value over all bytes passed so far.
	/// </summary>
	public int GetBufferedOffset()
	{
		return checksum.GetValue();
	}

	public bool GetLeaveOpen()
	{
		return leaveOpen;
	}

	public void SetLeaveOpen(bool value)
	{
		leaveOpen = value;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int toRead = count;
		// Example: with a limit of 100, 90 bytes already counted and a count of 32, remaining is
		// 10, so at most 10 bytes are requested. At 100 or more, Read returns 0, which signals end
		// of stream.
		if (lengthLimit != -99)
		{
			if (checksum.GetTotalLength() >= lengthLimit)
			{
				return 0;
			}
			long remaining = lengthLimit - checksum.GetTotalLength();
			if (remaining < count)
			{
				toRead = (int)remaining;
			}
		}
		int read = stream.Read(buffer, offset, toRead);
		if (read > 0)
		{
			// Only the bytes actually returned are counted, so a short read advances Position by
			// that number alone.
			checksum.Update(buffer, offset, read);
		}
		return read;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (count > 0)
		{
			checksum.Update(buffer, offset, count);
		}
		stream.Write(buffer, offset, count);
	}

	public override bool CanRead => stream.CanRead;

	public override bool CanSeek => false;

	public override bool CanWrite => stream.CanWrite;

	public override void Flush()
	{
		stream.Flush();
	}

	public override long Length
	{
		get
		{
			if (lengthLimit == -99)
			{
				return stream.Length;
			}
			return lengthLimit;
		}
	}

	public override long Position
	{
		get
		{
			return checksum.GetTotalLength();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public new void Dispose()
	{
		Close();
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The inner stream is closed unless leaveOpen is set; Dispose calls Close before
	/// Dispose(true).
	/// </summary>
	public override void Close()
	{
		base.Close();
		if (!leaveOpen)
		{
			stream.Close();
		}
	}
}
