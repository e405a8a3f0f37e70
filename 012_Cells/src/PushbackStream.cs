/*
 * Wraps a stream so that one byte can be pushed back and then returned by the next ReadByte or
 * Read call, before reading continues from the wrapped stream.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class PushbackStream : ForwardingStream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pending = -1;

	public PushbackStream(Stream a)
		: base(a)
	{
	}

	public override int ReadByte()
	{
		if (pending != -1)
		{
			int result = pending;
			pending = -1;
			return result;
		}
		return base.ReadByte();
	}

	public override int Read(byte[] a, int b, int e)
	{
		// A pending byte is returned on its own, so this call yields 1 even when e asks for more.
		if (pending != -1 && e > 0)
		{
			a[b] = (byte)pending;
			pending = -1;
			return 1;
		}
		return base.Read(a, b, e);
	}
	public void PushBack(int a)
	{
		if (pending != -1)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188455718));
		}
		pending = a & 0xFF;
	}
}
