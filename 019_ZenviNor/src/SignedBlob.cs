/*
 * Chunk whose GetBytes writes a fixed 32-bit big-endian tag followed by the stored data, so the
 * output is 4 + data.Length bytes long.
 */
using System;

internal sealed class SignedBlob : Chunk
{
	private byte[] data;

	public SignedBlob(byte[] value)
	{
		data = value;
	}

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	protected override byte[] GetBytes()
	{
		byte[] array = new byte[4 + data.Length];
		BigEndianConverter.WriteUInt32BigEndian(1951551059u, array, 0);
		Array.Copy(data, 0, array, 4, data.Length);
		return array;
	}
}
