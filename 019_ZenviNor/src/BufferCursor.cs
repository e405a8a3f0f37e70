/*
 * Reads and writes 16- and 32-bit integers in a caller-owned byte array in the machine's byte
 * order, sharing one offset that each call advances by 2 or 4.
 */
using System;

internal sealed class BufferCursor
{
	private readonly byte[] data;
	private int offset;

	public BufferCursor(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923689572));
		}

		this.data = data;
	}

	public ushort ReadUInt16()
	{
		var result = BitConverter.ToUInt16(data, offset);
		offset += 2;
		return result;
	}

	public int ReadInt32()
	{
		var result = BitConverter.ToInt32(data, offset);
		offset += 4;
		return result;
	}

	public void WriteUInt16(ushort val)
	{
		WriteBytes(BitConverter.GetBytes(val));
	}

	public void WriteInt32(int val)
	{
		WriteBytes(BitConverter.GetBytes(val));
	}

	private void WriteBytes(byte[] bytes)
	{
		// Array.Copy throws if fewer bytes remain than are written, and the offset then stays
		// unchanged.
		Array.Copy(bytes, 0, data, offset, bytes.Length);
		offset += bytes.Length;
	}
}
