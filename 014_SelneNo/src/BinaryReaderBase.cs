/*
 * Read-only Stream that forwards reads, seeks, length and position to the inner stream given to
 * the constructor, while subclasses supply the abstract typed reads such as ReadInt32 and
 * ReadString. Writing and SetLength throw NotSupportedException, and Flush does nothing.
 */
using System;
using System.IO;

internal abstract class BinaryReaderBase : Stream
{
	private readonly Stream stream;

	public abstract bool HasPendingData();
	public abstract int ReadInt32();
	public abstract int ReadCount();
	public abstract int ReadChunk(byte[] buff, int length);
	public abstract string ReadString(int length);
	public abstract byte[] ReadBlock(int length);

	protected BinaryReaderBase(Stream stream)
	{
		this.stream = stream;
	}

	public Stream GetInnerStream()
	{
		return stream;
	}

	public override bool CanRead => GetInnerStream().CanRead;

	public override bool CanSeek => GetInnerStream().CanSeek;

	public override bool CanWrite => false;

	public override long Length => GetInnerStream().Length;

	/// <summary>
	/// Setting Position seeks from the start of the inner stream.
	/// </summary>
	public override long Position { get => GetInnerStream().Position; set => GetInnerStream().Seek(value, SeekOrigin.Begin); }

	public override int ReadByte()
	{
		return GetInnerStream().ReadByte();
	}

	/// <summary>
	/// Allocates an array of exactly length bytes and fills it with a single Read call on the inner
	/// stream.
	/// </summary>
	public byte[] ReadBytes(int length)
	{
		byte[] array = new byte[length];
		Read(array, 0, length);
		return array;
	}

	public override void Flush()
	{
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		return GetInnerStream().Read(buffer, offset, count);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return GetInnerStream().Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
}
