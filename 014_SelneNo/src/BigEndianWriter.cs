/*
 * Writes bytes and unsigned integers most-significant byte first to a wrapped stream, and exposes
 * its position, length and seeking. The stream is closed on dispose only if the constructor was
 * told the writer owns it.
 */
using System;
using System.IO;

internal sealed class BigEndianWriter : IDisposable
{
	private Stream stream;

	private bool ownsStream;

	public BigEndianWriter(Stream stream, bool ownsStream)
	{
		this.stream = stream;
		this.ownsStream = ownsStream;
	}

	public long Position()
	{
		return stream.Position;
	}

	public long Length()
	{
		return stream.Length;
	}

	public bool IsAtEnd()
	{
		// True once the position reaches the length: with Length 10, Position 10 gives 10 > 9.
		return Position() > Length() - 1;
	}

	public void Seek(long position)
	{
		stream.Seek(position, SeekOrigin.Begin);
	}

	public void WriteByte(byte value)
	{
		stream.WriteByte(value);
	}

	public void WriteUInt16BigEndian(ushort value)
	{
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
	}

	public void WriteUInt16Alternate(ushort value)
	{
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
	}

	public void WriteUInt8(byte value)
	{
		stream.WriteByte(value);
	}

	public void WriteInt32Sized(int byteCount, int value)
	{
		// Emits the low byteCount bytes, high first: byteCount 3 with 0x0A0B0C writes 0A 0B 0C,
		// and byteCount 0 writes nothing.
		for (int i = byteCount; i > 0; i--)
		{
			stream.WriteByte((byte)(value >> 8 * (i - 1)));
		}
	}

	public void WriteBytes(byte[] buffer)
	{
		stream.Write(buffer, 0, buffer.Length);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		stream.Write(buffer, offset, count);
	}

	void System.IDisposable.Dispose()
	{
		if (ownsStream)
		{
			stream.Close();
		}
	}
}
