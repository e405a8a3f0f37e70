/*
 * Holds a length and a byte array that are set and read separately; GetKind reports the byte value
 * of '['.
 */
using System;

internal sealed class ByteBlock2 : StyledElement
{
	private int length;
	private byte[] data;

	internal int Length()
	{
		return length;
	}

	internal void SetLength(int value)
	{
		length = value;
	}

	internal byte[] Data()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}

	internal override byte GetKind()
	{
		return System.Convert.ToByte('[');
	}
}
