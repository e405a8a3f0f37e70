/*
 * Builds an int from a 4-byte array (signed high half shifted 16, unsigned low half), from 2 bytes
 * as signed or unsigned, else 0.
 */
using System;

internal sealed class ByteConverter3
{
	public static int ReadVariableInt(byte[] bytes, bool isUnsigned)
	{
		int num = 0;
		if (bytes.Length == 4)
		{
			num += BitConverter.ToInt16(bytes, 2) << 16;
			num |= BitConverter.ToUInt16(bytes, 0);
		}
		else if (bytes.Length == 2)
		{
			if (!isUnsigned)
			{
				num = BitConverter.ToInt16(bytes, 0);
			}
			else
			{
				num = BitConverter.ToUInt16(bytes, 0);
			}
		}

		return num;
	}
}
