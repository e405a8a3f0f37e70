/*
 * Writes integers to a stream with the most significant byte first, and also writes raw bytes and
 * reports the stream's position and length. Nothing is buffered here: every call goes straight to
 * the stream. Disposing closes the stream only when the writer owns it, and the one-argument
 * constructor makes the writer the owner.
 */
using System;
using System.IO;

internal sealed class BigEndianWriter : IDisposable
{
	private Stream stream;

	private bool ownsStream;

	public BigEndianWriter(Stream stream)
		: this(stream, ownsStream: true)
	{
	}

	public BigEndianWriter(Stream stream, bool ownsStream)
	{
		this.stream = stream;
		this.ownsStream = ownsStream;
	}

	public long Position()
	{
		return this.stream.Position;
	}

	public long Length()
	{
		return this.stream.Length;
	}

	public bool IsAtEnd()
	{
		// The result is true once Position is at or past Length. For example, with length 10 and
		// position 10, the test is 10 > 9, which is true. An empty stream is always at its end,
		// because 0 > -1.
		return Position() > Length() - 1L;
	}

	public void Seek(long offset)
	{
		this.stream.Seek(offset, SeekOrigin.Begin);
	}

	public void WriteUInt8(byte value)
	{
		this.stream.WriteByte(value);
	}

	public void WriteUInt16BigEndian(ushort value)
	{
		this.stream.WriteByte((byte)(value >> 8));
		this.stream.WriteByte((byte)value);
	}

	/// <summary>
	/// This writes the same two bytes as WriteUInt16BigEndian: 0x1234 becomes 0x12 and then 0x34.
	/// </summary>
	public void WriteUInt16(ushort value)
	{
		stream.WriteByte((byte)(value >> 8));
		this.stream.WriteByte((byte)value);
	}

	public void WriteOctet(byte value)
	{
		this.stream.WriteByte(value);
	}

	public void WriteInteger(int byteCount, int value)
	{
		// Only the low byteCount bytes are written, highest first. For byteCount 3 and value
		// 0x0A0B0C, the shifts are 16, 8 and 0, which gives 0A 0B 0C. A byteCount of zero or less
		// writes nothing.
		while (byteCount-- > 0)
		{
			this.stream.WriteByte((byte)(value >> 8 * byteCount));
		}
	}

	public void WriteBytes(byte[] buffer)
	{
		this.stream.Write(buffer, 0, buffer.Length);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		this.stream.Write(buffer, offset, count);
	}

	void IDisposable.Dispose()
	{
		// A writer built with ownsStream false leaves the stream open, so the caller stays
		// responsible for closing it.
		if (this.ownsStream)
		{
			this.stream.Close();
		}
	}
}
