/*
 * Wraps another stream for forward-only use, passing every byte read or written through a
 * Crc32Calculator. That calculator supplies both the running byte count, used as the position, and
 * the checksum. Reads stop at maxLength unless it is -99, which means no limit; writes are never
 * bounded. Seeking and setting the length throw. Closing or disposing also closes the wrapped
 * stream unless leaveOpen is set.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BoundedStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream baseStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Crc32Calculator crc;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long maxLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool leaveOpen;

	private BoundedStream(bool leaveOpen, long maxLength, Stream baseStream)
	{
		this.baseStream = baseStream;
		crc = new Crc32Calculator();
		this.maxLength = maxLength;
		this.leaveOpen = leaveOpen;
	}

	public long GetPosition()
	{
		return crc.GetByteCount();
	}

	public int GetBufferCount()
	{
		return crc.GetChecksum();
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
		int num = count;
		// With maxLength 10 and 8 bytes already counted, a request for 5 bytes is cut to 2. Once
		// the count reaches 10, Read returns 0 as end of stream.
		if (maxLength != -99)
		{
			if (crc.GetByteCount() >= maxLength)
			{
				return 0;
			}
			long num2 = maxLength - crc.GetByteCount();
			if (num2 < count)
			{
				num = (int)num2;
			}
		}
		int num3 = baseStream.Read(buffer, offset, num);
		// Only the bytes actually returned go into the checksum, so the count equals what callers
		// have received.
		if (num3 > 0)
		{
			crc.Update(buffer, offset, num3);
		}
		return num3;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		int num = count;
		if (num > 0)
		{
			crc.Update(buffer, offset, count);
		}
		baseStream.Write(buffer, offset, count);
	}

	public override bool CanRead => baseStream.CanRead;

	public override bool CanSeek => false;

	public override bool CanWrite => baseStream.CanWrite;

	public override void Flush()
	{
		baseStream.Flush();
	}

	public override long Length
	{
		get
		{
			// -99 defers to the wrapped stream's own length.
			if (maxLength == -99)
			{
				return baseStream.Length;
			}
			return maxLength;
		}
	}

	public override long Position
	{
		get
		{
			return crc.GetByteCount();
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

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && !leaveOpen)
		{
			baseStream.Close();
		}
	}

	public override void Close()
	{
		base.Close();
		if (!leaveOpen)
		{
			baseStream.Close();
		}
	}
}
