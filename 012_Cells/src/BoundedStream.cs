/*
 * Wraps another stream as a forward-only view that counts the bytes passing through a ByteCounter
 * and, when a length is given, stops reads at that length. Read and ReadByte trim each request
 * against the limit, Write hands the bytes to the counter before forwarding them, and Position
 * reports the counter rather than the inner stream. Seeking is refused, and closing also closes
 * the inner stream unless leaveOpen was set.
 */
using System;
using System.Diagnostics;

internal sealed class BoundedStream : System.IO.Stream, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal System.IO.Stream InnerStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ByteCounter counter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool leaveOpen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly long UnknownLength = -99L;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long length = -99L;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] singleByte;

	public override bool CanRead
	{
		get
		{
			return InnerStream.CanRead;
		}
	}

	public override long Length
	{
		get
		{
			if (length != UnknownLength)
			{
				return length;
			}
			return InnerStream.Length;
		}
	}

	public override long Position
	{
		get
		{
			return counter.avbd();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override bool CanSeek => false;

	public override bool CanWrite
	{
		get
		{
			return InnerStream.CanWrite;
		}
	}

	private BoundedStream(bool leaveOpen, long length, System.IO.Stream stream, ByteCounter counter)
	{
		InnerStream = stream;
		// A caller may pass a counter to share; null gets a fresh one.
		if (counter != null)
		{
			this.counter = counter;
		}
		else
		{
			this.counter = new ByteCounter();
		}
		this.length = length;
		this.leaveOpen = leaveOpen;
		singleByte = new byte[1];
	}

	public long GetPosition()
	{
		return counter.avbd();
	}

	public int ReadTrackedByte()
	{
		return counter.avbe();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int num = count;
		if (length != UnknownLength)
		{
			if (counter.avbd() >= length)
			{
				return 0;
			}
			// Trims the request to what remains: with length 100, avbd() at 90 and count 32, only
			// 10 bytes are asked for.
			long num2 = length - counter.avbd();
			if ((long)count > num2)
			{
				num = (int)num2;
			}
		}
		int num3 = InnerStream.Read(buffer, offset, num);
		if (num3 > 0)
		{
			// Only a positive result moves the counter; 0 at end of stream leaves it unchanged.
			counter.avaz += num3;
		}
		return num3;
	}

	public override int ReadByte()
	{
		int num = Read(singleByte, 0, 1);
		if (num > 0)
		{
			return singleByte[0];
		}
		return -1;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		int num = count;
		if (num > 0)
		{
			counter.avbf(buffer, offset, count);
		}
		// Writes are not trimmed against length; the whole count goes to the inner stream.
		InnerStream.Write(buffer, offset, count);
	}

	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	void IDisposable.Dispose()
	{
		Close();
	}

	public override void Flush()
	{
		InnerStream.Flush();
	}

	public override void Close()
	{
		base.Close();
		if (!leaveOpen)
		{
			InnerStream.Close();
		}
	}
}
