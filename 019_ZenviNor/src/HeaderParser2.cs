/*
 * Accepts an 8-byte header whose byte 0 is zero and byte 2 is 1, then builds a HeaderParser2 from
 * two header fields and a copy of the payload that follows.
 */
using System;

internal sealed partial class HeaderParser2 : FrameCodec
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override int __n4f1c413cefe3b0c3cb3e114e()
	{
		return 8;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte FillValue()
	{
		return 0;
	}

	protected override bool TryDecode(int length, byte[] data, out FrameCodec result)
	{
		result = null;
		if (data.Length < __n4f1c413cefe3b0c3cb3e114e())
		{
			return false;
		}
		if (data[0] != FillValue())
		{
			return false;
		}
		if (data[2] != 1)
		{
			return false;
		}
		// Both fields are little-endian 16-bit values and must be positive; for example, bytes
		// 0x10,0x02 give 16 + 2*256 = 528. They reach the constructor in reverse order.
		int num = data[4] + data[5] * 256;
		if (num <= 0)
		{
			return false;
		}
		int num2 = data[6] + data[7] * 256;
		if (num2 <= 0)
		{
			return false;
		}
		// Bytes beyond the header plus length are ignored.
		if (data.Length - __n4f1c413cefe3b0c3cb3e114e() < length)
		{
			return false;
		}
		byte[] array = new byte[length];
		Array.Copy(data, __n4f1c413cefe3b0c3cb3e114e(), array, 0, length);
		result = new HeaderParser2(num2, num, array);
		return true;
	}
}
