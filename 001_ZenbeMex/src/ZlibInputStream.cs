/*
 * Produces output by running zStream over 4096-byte chunks read from baseStream. The chunk buffer
 * is zStream's input, with an offset and an available count, and Read registers the caller's array
 * as the output. Raw mode, set when the state's bjji is null and by the level constructors, calls
 * bjjp; otherwise bjjo runs. Dispose also disposes baseStream, while FinishDispose leaves it open;
 * ReleaseStream does its work only once.
 */
using System.Diagnostics;
using System.IO;

internal class ZlibInputStream : ReadOnlyStream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected byte[] buffer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected byte[] singleByte;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected StreamState zStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int flushMode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool isRawMode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Stream baseStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool isDisposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool endOfInput;

	public ZlibInputStream(Stream stream)
		: this(stream, false)
	{
	}

	public ZlibInputStream(Stream stream, bool noWrap)
		: this(stream, CreateState(noWrap))
	{
	}

	public ZlibInputStream(Stream stream, StreamState state)
	{
		buffer = new byte[4096];
		singleByte = new byte[1];
		if (state == null)
		{
			state = new StreamState();
		}
		// A state with neither bjji nor bjjh set is initialized by bjjm() before use.
		if (state.bjji == null && state.bjjh == null)
		{
			state.bjjm();
		}
		baseStream = stream;
		isRawMode = state.bjji == null;
		zStream = state;
		zStream.bjiy = buffer;
		zStream.bjiz = 0;
		zStream.bjja = 0;
	}

	public ZlibInputStream(Stream stream, int level)
		: this(stream, level, false)
	{
	}

	public ZlibInputStream(Stream stream, int level, bool noWrap)
	{
		baseStream = stream;
		isRawMode = true;
		zStream = new StreamState();
		zStream.bjjo(level, noWrap);
		buffer = new byte[4096];
		singleByte = new byte[1];
		zStream.bjiy = buffer;
		zStream.bjiz = 0;
		zStream.bjja = 0;
	}

	private static StreamState CreateState(bool noWrap)
	{
		StreamState state = new StreamState();
		state.bjjn(noWrap);
		return state;
	}

	protected void FinishDispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseStream(false);
		}
		base.Dispose(disposing);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseStream(true);
		}
		base.Dispose(disposing);
	}

	private void ReleaseStream(bool disposeBaseStream)
	{
		if (!isDisposed)
		{
			isDisposed = true;
			if (disposeBaseStream)
			{
				baseStream.Dispose();
			}
		}
	}

	public virtual int GetFlushMode()
	{
		return flushMode;
	}

	public virtual void SetFlushMode(int mode)
	{
		flushMode = mode;
	}

	public override int Read(byte[] target, int offset, int count)
	{
		StreamUtilities.ValidateRange(target, offset, count);
		// A zero-length read returns 0 without touching baseStream or zStream.
		if (count == 0)
		{
			return 0;
		}
		zStream.bjjc = target;
		zStream.bjjd = offset;
		zStream.bjje = count;
		int status;
		do
		{
			// Refills only after zStream has used up all its input; a read of 0 or less sets
			// endOfInput, so baseStream is not read again.
			if (zStream.bjja == 0 && !endOfInput)
			{
				zStream.bjiz = 0;
				zStream.bjja = baseStream.Read(buffer, 0, buffer.Length);
				if (zStream.bjja <= 0)
				{
					zStream.bjja = 0;
					endOfInput = true;
				}
			}
			status = (isRawMode ? zStream.bjjp(flushMode) : zStream.bjjo(flushMode));
			// Status -5 after input runs out returns 0; any status other than 0 or 1 throws
			// IOException carrying bjjg.
			if (endOfInput && status == -5)
			{
				return 0;
			}
			if (status != 0 && status != 1)
			{
				throw new IOException((isRawMode ? StringTable.cgza(1247037584) : StringTable.cgza(1247139157)) + StringTable.cgza(1247466837) + zStream.bjjg);
			}
			if (endOfInput || status == 1)
			{
				if (zStream.bjje == count)
				{
					return 0;
				}
			}
		}
		while (zStream.bjje == count && status == 0);
		// Repeats only while no output exists yet and the status is 0; 100 requested with 40 left
		// gives 60 bytes.
		return count - zStream.bjje;
	}

	public override int ReadByte()
	{
		// Returns the byte as 0 to 255, or -1 when Read yields nothing.
		if (Read(singleByte, 0, 1) <= 0)
		{
			return -1;
		}
		return singleByte[0];
	}

	public virtual long GetTotalIn()
	{
		return zStream.bjjb;
	}

	public virtual long GetTotalOut()
	{
		return zStream.bjjf;
	}
}
