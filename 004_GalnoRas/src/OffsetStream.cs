/*
 * Gives a read-only view of a stream that begins where the stream stood when wrapped, shifting
 * Position, Length and Seek by that start while reads pass straight through.
 */
using System;
using System.IO;

internal sealed class OffsetStream : System.IO.Stream, System.IDisposable
{
	public OffsetStream(System.IO.Stream stream)
	{
		// Example: wrapped at base position 100, Position reads 0 and setting it to 5 moves the
		// base to 105.
		this.startOffset = stream.Position;
		this.baseStream = stream;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		return this.baseStream.Read(buffer, offset, count);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new System.NotSupportedException();
	}

	public override bool CanRead
	{
		get
		{
			return this.baseStream.CanRead;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return this.baseStream.CanSeek;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return false;
		}
	}

	public override void Flush()
	{
		this.baseStream.Flush();
	}

	public override long Length
	{
		get
		{
			return this.baseStream.Length - this.startOffset;
		}
	}

	public override long Position
	{
		get
		{
			return this.baseStream.Position - this.startOffset;
		}
		set
		{
			this.baseStream.Position = this.startOffset + value;
		}
	}

	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		// Only Begin is shifted; Current and End offsets reach the base unchanged, so Seek(10,
		// Begin) seeks base 110 and returns 10.
		long target = origin == System.IO.SeekOrigin.Begin ? this.startOffset + offset : offset;
		return this.baseStream.Seek(target, origin) - this.startOffset;
	}

	public override void SetLength(long value)
	{
		throw new System.NotSupportedException();
	}

	void System.IDisposable.Dispose()
	{
		this.Close();
	}

	/// <summary>
	/// The wrapped stream is left open; its owner closes it.
	/// </summary>
	public override void Close()
	{
		base.Close();
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long startOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.Stream baseStream;
}
