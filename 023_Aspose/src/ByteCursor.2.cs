/*
 * Reads and writes 16- and 32-bit integers in BitConverter's machine byte order, at a moving
 * position within one fixed byte array.
 */
using System;

internal sealed class ByteCursor
{
	private readonly byte[] buffer;

	/// <summary>
	/// Starts at zero and is shared by reads and writes; each call advances it by the value's size,
	/// 2 or 4 bytes.
	/// </summary>
	private int position;
	public ByteCursor(byte[] buffer)
	{
		if(buffer == null)
		{
			throw new ArgumentNullException(XUt.GetString(-1405869376));
		}
		this.buffer = buffer;
	}
	public ushort ReadUInt16()
	{
		ushort num1 = BitConverter.ToUInt16(buffer, position);
		position += 2;
		return num1;
	}
	public int ReadInt32()
	{
		int num1 = BitConverter.ToInt32(buffer, position);
		position += 4;
		return num1;
	}
	public void WriteUInt16(ushort value)
	{
		WriteBytes(BitConverter.GetBytes(value));
	}
	public void WriteInt32(int value)
	{
		WriteBytes(BitConverter.GetBytes(value));
	}
	/// <summary>
	/// copy the bytes over
	/// </summary>
	/// <param name="bytes"></param>
	private void WriteBytes(byte[] bytes)
	{
		Array.Copy(bytes, 0, buffer, position, bytes.Length);
		position += bytes.Length;
	}

}
