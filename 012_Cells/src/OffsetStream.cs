/*
 * Wraps a stream so that its position at construction becomes position zero, giving a read-only
 * view whose Length, Position and Seek are shifted by that start offset while reads pass straight
 * through. Writing and setting the length throw NotSupportedException, and closing or disposing
 * the wrapper disposes the wrapped stream.
 */
using System;
using System.IO;

internal sealed class OffsetStream : Stream, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long startOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Stream baseStream;

	public OffsetStream(Stream stream)
	{
		// The base stream must already sit at the start point; at position 100 with length 500,
		// Length reads 400 and Position reads 0.
		this.startOffset = stream.Position;
		this.baseStream = stream;
	}

	public override int ReadByte()
	{
		return this.baseStream.ReadByte();
	}

	public override void WriteByte(byte value)
	{
		throw new NotSupportedException();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		return this.baseStream.Read(buffer, offset, count);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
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
			// Length is the base stream's full length, reduced by the start offset.
			return this.baseStream.Length - this.startOffset;
		}
	}

	public override long Position
	{
		get
		{
			long value = this.baseStream.Position;
			return value - this.startOffset;
		}
		set
		{
			// With a start of 100, setting 10 moves the base stream to 110.
			this.baseStream.Position = this.startOffset + value;
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		// Only SeekOrigin.Begin adds the start offset; Current and End offsets pass through
		// unchanged, and the result is shifted back in every case.
		long target = origin == SeekOrigin.Begin ? this.startOffset + offset : offset;
		return this.baseStream.Seek(target, origin) - startOffset;
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	[Toggle(false)]
	void IDisposable.Dispose()
	{
		try
		{
			// Any exception from disposing the base stream is swallowed.
			this.baseStream.Dispose();
			return;
		}
		catch
		{
			return;
		}
	}

	public override void Close()
	{
		this.baseStream.Dispose();
	}
}
