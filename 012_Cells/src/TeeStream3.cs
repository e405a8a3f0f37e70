/*
 * Wraps a source stream so that every byte returned by Read or ReadByte is also written to the
 * copy stream. Closing the wrapper closes both streams.
 */
using System.IO;

internal sealed class TeeStream3 : ReadOnlyStream
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Stream source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Stream copy;

	public TeeStream3(Stream source, Stream copy)
	{
		this.source = source;
		this.copy = copy;
	}

	public override void Close()
	{
		StreamUtil.CloseStream(this.source);
		StreamUtil.CloseStream(this.copy);
		base.Close();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		// Only the bytes actually returned are copied, so a zero-length read at end of stream
		// writes nothing.
		int num = this.source.Read(buffer, offset, count);
		if (num > 0)
		{
			this.copy.Write(buffer, offset, num);
		}
		return num;
	}

	public override int ReadByte()
	{
		int num = this.source.ReadByte();
		if (num >= 0)
		{
			this.copy.WriteByte((byte)num);
		}
		return num;
	}
}
