/// <summary>
/// Keeps the state of a buffered read over a stream: the stream, a raw and a scratch buffer, a
/// position and a mark position, the count of bytes left in the buffer, a running total of bytes
/// read, a status word and a set of ReadStatus flags. SkipBytes and Rewind are the two methods that
/// move this state. SkipBytes uses up buffered bytes first and seeks the stream for the rest, while
/// Rewind drops the buffer and seeks to an absolute offset. Both act on the instance passed as
/// their first argument, not on this. Dispose, and Close through it, dispose the stream when one is
/// set.
/// </summary>
internal sealed class BufferedStreamState : System.IDisposable
{
	System.IO.Stream stream;

	/// <summary>
	/// Returns 0 instead of throwing when no stream is set.
	/// </summary>
	public ulong GetStreamLength()
	{
		if (this.GetStream() != null)
		{
			return (ulong)(this.GetStream().Length);
		}
		else
		{
			return 0uL;
		}
	}
	byte[] rawBuffer;
	byte[] scratchBuffer;
	ulong position;
	ulong markPosition;
	uint bufferRemaining;
	long totalRead;
	uint status;
	ReadStatus state;

	public uint GetBufferRemaining()
	{
		return this.bufferRemaining;
	}

	public void SetBufferRemaining(uint a)
	{
		this.bufferRemaining = a;
	}

	public long GetTotalRead()
	{
		return this.totalRead;
	}

	public void SetTotalRead(long a)
	{
		this.totalRead = a;
	}

	public uint GetStatus()
	{
		return this.status;
	}

	public void SetStatus(uint a)
	{
		this.status = a;
	}

	public ulong GetPosition()
	{
		return this.position;
	}

	public void SetPosition(ulong a)
	{
		this.position = a;
	}

	public ulong GetMarkPosition()
	{
		return this.markPosition;
	}

	public void SetMarkPosition(ulong a)
	{
		this.markPosition = a;
	}

	public byte[] GetScratchBuffer()
	{
		return this.scratchBuffer;
	}

	public void SetScratchBuffer(byte[] a)
	{
		this.scratchBuffer = a;
	}

	public byte[] GetRawBuffer()
	{
		return this.rawBuffer;
	}

	public void SetRawBuffer(byte[] a)
	{
		this.rawBuffer = a;
	}

	public System.IO.Stream GetStream()
	{
		return this.stream;
	}

	public void SetStream(System.IO.Stream a)
	{
		this.stream = a;
	}

	public ReadStatus GetState()
	{
		return this.state;
	}

	public void SetState(ReadStatus a)
	{
		this.state = a;
	}

	public void Close()
	{
		this.Dispose();
	}

	/// <summary>
	/// Seeks relative to the current position and returns the count it was asked for, not how far
	/// the stream moved; -1 means no stream is set.
	/// </summary>
	public long SeekForward(long a)
	{
		if (this.GetStream() != null)
		{
			this.GetStream().Seek(a, System.IO.SeekOrigin.Current);
			return a;
		}
		else
		{
			return  - 1L;
		}
	}

	/// <summary>
	/// Seeks to offset a counted from the start of the stream; false means no stream is set.
	/// </summary>
	public bool SeekToStart(long a)
	{
		if (this.GetStream() != null)
		{
			this.GetStream().Seek(a, System.IO.SeekOrigin.Begin);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Skips b bytes on a and returns the count taken. When the buffer covers the whole skip, only
	/// the buffer moves: b=10 with 30 buffered leaves 20 buffered and returns 10. When the end
	/// state is already set, only the buffered bytes count. Otherwise the buffered bytes are used
	/// up and the stream is seeked for the rest. totalRead grows by the returned count on every
	/// path.
	/// </summary>
	public long SkipBytes(BufferedStreamState a, long b)
	{
		long c = 0L;
		long g = 0L;
		if ((long)(ulong)a.GetBufferRemaining() >= b)
		{
			a.position += (ulong)(b);
			a.SetBufferRemaining(a.GetBufferRemaining() - (uint)(b));
			c += b;
			a.totalRead += c;
			return c;
		}
		if (a.GetState() == ReadStatus.EndOfStream)
		{
			c += a.GetBufferRemaining();
			a.SetPosition(a.GetPosition() + a.GetBufferRemaining());
			a.SetBufferRemaining(0u);
			a.SetTotalRead(a.GetTotalRead() + c);
			return c;
		}
		long l = b;
		if (a.GetBufferRemaining() > 0u)
		{
			c += a.bufferRemaining;
			a.position = a.markPosition;
			l -= a.GetBufferRemaining();
			a.SetBufferRemaining(0u);
		}
		// Each pass seeks the count still left. With b=100, 30 buffered and the stream at 50 of
		// 200 bytes, one pass seeks 70 and the method returns 100. A 100-byte stream would stop at
		// its end and return 30 + 50 = 80.
		while (l > 0L)
		{
			long before = a.stream.Position;
			g = a.SeekForward(l);
			long length = a.stream.Length;
			// A skip that reaches the end of the stream sets the end state. Only the bytes up to
			// the end are counted.
			if (before + g >= length)
			{
				// Max keeps the count from going negative when the stream already stood at or past
				// its end.
				c += System.Math.Max(0L, length - before);
				a.state = ReadStatus.EndOfStream;
				a.totalRead += c;
				return c;
			}
			l -= g;
			c += g;
		}
		a.totalRead += c;
		return c;
	}

	/// <summary>
	/// Drops the buffered data and seeks a's stream to the absolute offset b. On success it clears
	/// the end-of-stream flag and sets totalRead to b. With no stream it sets the flag and returns
	/// false. The OR and AND-NOT masks leave the other flag bits in the state as they were.
	/// </summary>
	public bool Rewind(BufferedStreamState a, long b)
	{
		// The scratch buffer is pointed back at the same array as the raw buffer.
		a.SetScratchBuffer(a.GetRawBuffer());
		a.bufferRemaining = 0u;
		a.position = a.markPosition;
		if (!a.SeekToStart(b))
		{
			a.SetState(a.GetState() | ReadStatus.EndOfStream);
			return false;
		}
		a.SetState(a.GetState() & ~ReadStatus.EndOfStream);
		a.SetTotalRead(b);
		return true;
	}

	/// <summary>
	/// Disposes only the stream and skips a null one; the buffers and counters keep their values.
	/// </summary>
	public void Dispose()
	{
		if (this.GetStream() != null)
		{
			this.GetStream().Dispose();
		}
	}
}
