/*
 * Reads and writes 16- and 32-bit integers in a caller-supplied byte array through one shared
 * position, in the machine byte order BitConverter uses. Each call advances the position by the
 * value's size, and going past the end of the array throws.
 */
using System;

internal sealed class BufferCursor
{
	private readonly byte[] buffer;
	private int position;

	public BufferCursor(byte[] buffer)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109623255));
		}
		this.buffer = buffer;
	}

	public ushort ReadUInt16()
	{
		ushort value = BitConverter.ToUInt16(this.buffer, this.position);
		this.position += 2;
		return value;
	}

	public int ReadInt32()
	{
		int value = BitConverter.ToInt32(this.buffer, this.position);
		this.position += 4;
		return value;
	}

	public void WriteUInt16(ushort value)
	{
		this.WriteBytes(BitConverter.GetBytes(value));
	}

	public void WriteInt32(int value)
	{
		this.WriteBytes(BitConverter.GetBytes(value));
	}

	private void WriteBytes(byte[] bytes)
	{
		Array.Copy(bytes, 0, this.buffer, this.position, bytes.Length);
		this.position += bytes.Length;
	}
}
