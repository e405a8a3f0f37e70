/*
 * Writes primitive values to a wrapped stream in big-endian order, most significant byte first,
 * along with text in ASCII or a named encoding and several fixed-point number forms. Each write
 * goes straight to the stream at its current position, so SetPosition or SeekToOffset decide where
 * the next value lands. Most write methods return the number of bytes they emit, which lets
 * callers add up the size of a record.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryStreamWriter2 : IDisposable
{
	private Stream stream;

	/// <summary>
	/// When true, disposing closes the wrapped stream. When false, the caller keeps ownership and
	/// the stream stays open.
	/// </summary>
	private bool closeOnDispose;

	public BinaryStreamWriter2(Stream stream, bool closeOnDispose)
	{
		this.stream = stream;
		this.closeOnDispose = closeOnDispose;
	}

	public Stream GetBaseStream()
	{
		return stream;
	}

	public long GetPosition()
	{
		return stream.Position;
	}

	public void SetPosition(long position)
	{
		stream.Position = position;
	}

	public long GetLength()
	{
		return stream.Length;
	}

	public bool IsAtEnd()
	{
		// True once the position has reached or passed the length. With a length of 10, position
		// 10 gives 10 > 9, so the result is true.
		return GetPosition() > GetLength() - 1;
	}

	public void SeekToOffset(long position)
	{
		stream.Seek(position, SeekOrigin.Begin);
	}

	public void WriteSingleByte(byte value)
	{
		stream.WriteByte(value);
	}

	public void WriteByte(byte value)
	{
		WriteSingleByte(value);
	}

	public void WriteBytes(byte[] buffer)
	{
		stream.Write(buffer, 0, buffer.Length);
	}

	public void WriteBytes(byte[] buffer, int count)
	{
		stream.Write(buffer, 0, count);
	}

	public int WriteAscii(string value)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(value);
		stream.Write(bytes, 0, bytes.Length);
		return bytes.Length;
	}

	public int WriteEncoded(string value, string encoding)
	{
		// Encoding.GetEncoding throws for a name it does not recognise, and it does so before any
		// byte is written.
		byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(value);
		stream.Write(bytes, 0, bytes.Length);
		return bytes.Length;
	}

	public int WriteInt16(short value)
	{
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 2;
	}

	public int WriteUInt16(ushort value)
	{
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 2;
	}

	public int WriteInt32(int value)
	{
		// Example: 0x01020304 is written as the bytes 01 02 03 04.
		stream.WriteByte((byte)(value >> 24));
		stream.WriteByte((byte)(value >> 16));
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 4;
	}

	public int WriteUInt32(uint value)
	{
		stream.WriteByte((byte)(value >> 24));
		stream.WriteByte((byte)(value >> 16));
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 4;
	}

	public int WriteFixed32(uint value)
	{
		stream.WriteByte((byte)(value >> 24));
		stream.WriteByte((byte)(value >> 16));
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 4;
	}

	public int WriteInt64(long value)
	{
		stream.WriteByte((byte)(value >> 56));
		stream.WriteByte((byte)(value >> 48));
		stream.WriteByte((byte)(value >> 40));
		stream.WriteByte((byte)(value >> 32));
		stream.WriteByte((byte)(value >> 24));
		stream.WriteByte((byte)(value >> 16));
		stream.WriteByte((byte)(value >> 8));
		stream.WriteByte((byte)value);
		return 8;
	}

	public int WriteFixedFloat(float value)
	{
		// The integer part is the floor, so the fraction part is never negative. 1.5 writes 1 and
		// then 32768, while -1.25 writes -2 and then 0.75 × 65536 = 49152.
		WriteInt16((short)Math.Floor(value));
		WriteUInt16((ushort)((value - (float)Math.Floor(value)) * 65536f));
		return 2;
	}

	public int WriteF2Dot14(double value)
	{
		// Scales by 16384 and rounds, so 0.5 becomes 8192 and 1.0 becomes 16384, written as two
		// bytes.
		WriteInt16((short)Math.Round(value * 16384.0));
		return 1;
	}

	public int WriteF26Dot6(double value)
	{
		// Scales by 64 and rounds, so 1.5 becomes 96, written as four bytes.
		WriteInt32((int)Math.Round(value * 64.0));
		return 1;
	}

	internal int WriteMacDate(DateTime value)
	{
		DateTime d = new DateTime(1904, 1, 1);
		// The seconds since the epoch built above are truncated toward zero and written as an
		// eight-byte big-endian integer. Times before the epoch give a negative count.
		TimeSpan timeSpan = value - d;
		double num = timeSpan.TotalSeconds;
		WriteInt64((long)num);
		return 8;
	}

	internal int WriteShort(short value)
	{
		return WriteInt16(value);
	}

	internal int WriteUShort(ushort value)
	{
		return WriteUInt16(value);
	}

	void IDisposable.Dispose()
	{
		if (closeOnDispose)
		{
			stream.Close();
		}
	}
}
