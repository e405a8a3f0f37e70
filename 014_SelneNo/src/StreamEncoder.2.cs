/*
 * Write-only pass-through stream: Write forwards bytes to the wrapped stream, while reads, seeks,
 * SetLength, setting Position and WriteByte throw InvalidOperationException.
 */
using System.IO;

internal class StreamEncoder : Stream
{
	/// <summary>
	/// The underlying stream.
	/// </summary>
	protected readonly Stream innerStream;

	internal StreamEncoder(Stream innerStream)
	{
		this.innerStream = innerStream;
	}

	/// <summary>
	/// Flush and Close do nothing, and Stream.Dispose calls Close. Disposing this wrapper therefore
	/// neither flushes nor closes innerStream, which its owner must handle.
	/// </summary>
	public override void Flush()
	{
	}

	public override void Close()
	{
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new System.InvalidOperationException();
	}

	public override void SetLength(long value)
	{
		throw new System.InvalidOperationException();
	}

	public override int ReadByte()
	{
		throw new System.InvalidOperationException();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new System.InvalidOperationException();
	}

	[PortingFlag(true)]
	public override void WriteByte(byte value)
	{
		throw new System.InvalidOperationException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		innerStream.Write(buffer, offset, count);
	}

	/// <summary>
	/// Copies into this stream through its own overrides, where only Write reaches innerStream.
	/// </summary>
	public virtual void CopyFrom(Stream source)
	{
		StreamUtils.CopyStream(source, this);
	}

	public override bool CanRead
	{
		get
		{
			return false;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return false;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Length and Position are innerStream's, so they include bytes written there before this
	/// wrapper existed.
	/// </summary>
	public override long Length
	{
		get
		{
			return innerStream.Length;
		}
	}

	public override long Position
	{
		get
		{
			return innerStream.Position;
		}

		set
		{
			throw new System.InvalidOperationException();
		}
	}
}
