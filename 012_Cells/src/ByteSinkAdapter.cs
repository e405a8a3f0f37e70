/*
 * Exposes a ByteSink as a writable stream, forwarding single bytes and buffer slices to the sink
 * it was built with.
 */
using System.Diagnostics;

internal sealed class ByteSinkAdapter : StreamBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ByteSink target;

	public ByteSinkAdapter(ByteSink sink)
	{
		target = sink;
	}

	public ByteSink GetTarget()
	{
		return target;
	}

	public override void WriteByte(byte value)
	{
		target.AppendByte(value);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// Zero or negative counts are dropped here, so the sink only receives non-empty slices.
		if (count > 0)
		{
			target.AppendBytes(buffer, offset, count);
		}
	}
}
