/*
 * Writes integers into a caller-supplied byte array in big-endian order, most significant byte
 * first. Each write goes at a shared cursor and moves it forward by the value's size, and
 * SetPosition moves the cursor anywhere from 0 to the array length.
 */
using System;

internal sealed class BufferWriter
{
	private byte[] buffer;

	private int position;

	public int GetPosition()
	{
		return position;
	}

	/// <summary>
	/// A value equal to the array length is accepted and places the cursor just past the last byte.
	/// </summary>
	public void SetPosition(int value)
	{
		if (value < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405633735));
		}
		if (value > buffer.Length)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405635445));
		}
		position = value;
	}

	public int GetLength()
	{
		return buffer.Length;
	}

	/// <summary>
	/// For example, 0x01020304 is stored as bytes 01 02 03 04. The method needs at least four bytes
	/// between position and the end of the array.
	/// </summary>
	public void WriteInt32(int value)
	{
		buffer[position] = (byte)(value >> 24);
		buffer[position + 1] = (byte)(value >> 16);
		buffer[position + 2] = (byte)(value >> 8);
		buffer[position + 3] = (byte)value;
		position += 4;
	}

	public void WriteUInt32(uint value)
	{
		buffer[position] = (byte)(value >> 24);
		buffer[position + 1] = (byte)(value >> 16);
		buffer[position + 2] = (byte)(value >> 8);
		buffer[position + 3] = (byte)value;
		position += 4;
	}

	public void WriteInt16(short value)
	{
		buffer[position] = (byte)(value >> 8);
		buffer[position + 1] = (byte)value;
		position += 2;
	}

	public void WriteUInt16(ushort value)
	{
		buffer[position] = (byte)(value >> 8);
		buffer[position + 1] = (byte)value;
		position += 2;
	}

	public void WriteByte(byte value)
	{
		buffer[position] = value;
		position++;
	}

	public BufferWriter(byte[] buffer)
	{
		this.buffer = buffer;
	}
}
