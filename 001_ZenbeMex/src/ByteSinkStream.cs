/*
 * Forwards bytes written through Write and WriteByte to an IStreamBuffer that is fixed at
 * construction and returned by GetSink.
 */
using System;
using System.Diagnostics;
using ZenbeMex.Layout;
using ZenbeMex.Loading;
using ZenbeMex.XAttr;

/// <summary>
/// A write-only stream that passes the written bytes to a buffer.
/// </summary>
internal sealed class ByteSinkStream : ByteStream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IStreamBuffer mSink;

	public IStreamBuffer GetSink()
	{
		return mSink;
	}

	public ByteSinkStream(IStreamBuffer sink)
	{
		// A null buffer fails here, so mSink is never null in the forwarding calls below.
		mSink = sink ?? throw new ArgumentNullException(StringTable2.Lookup(-2077765765));
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		Guard.CheckBuffer(buffer, offset, count);
		// Zero-length writes pass the argument check but never reach the buffer.
		if (count > 0)
		{
			mSink.WriteBytes(buffer, offset, count);
		}
	}

	public override System.Threading.Tasks.Task WriteAsync(byte[] buffer, int offset, int count, System.Threading.CancellationToken cancellationToken)
	{
		return Guard.CheckBuffer(this, buffer, offset, count, cancellationToken);
	}

	public override void WriteByte(byte value)
	{
		mSink.WriteByte(value);
	}
}
