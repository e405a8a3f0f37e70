/*
 * Computes Adler-32 checksums that continue from an earlier checksum, over either a byte array or
 * any byte list. Both methods run the same loop, and null data returns 1, which is the Adler-32
 * start value.
 */
using System.Collections.Generic;

internal static class Adler32
{
	public static uint UpdateFromBytes(uint checksum, byte[] data, int offset, int count)
	{
		if (data == null)
		{
			return 1u;
		}
		// The low half holds the running byte sum and the high half holds the sum of those sums.
		uint sum1 = checksum & 65535u;
		uint sum2 = checksum >> 16 & 65535u;
		while (count > 0)
		{
			// A block is at most 5552 bytes so that sum2 cannot overflow 32 bits before both sums
			// are reduced by 65521. For example, 12000 bytes are processed as 5552, 5552 and 896.
			int blockLength = (count >= 5552) ? 5552 : count;
			count -= blockLength;
			while (blockLength >= 16)
			{
				for (int i = 0; i < 16; i++)
				{
					sum1 += (uint)data[offset++];
					sum2 += sum1;
				}
				blockLength -= 16;
			}
			if (blockLength != 0)
			{
				do
				{
					sum1 += (uint)data[offset++];
					sum2 += sum1;
				}
				while (--blockLength != 0);
			}
			sum1 %= 65521u;
			sum2 %= 65521u;
		}
		return (sum2 << 16) + sum1;
	}

	public static uint UpdateFromList(uint checksum, IList<byte> data, int offset, int count)
	{
		if (data == null)
		{
			return 1u;
		}
		uint sum1 = checksum & 65535u;
		uint sum2 = checksum >> 16 & 65535u;
		while (count > 0)
		{
			int blockLength = (count >= 5552) ? 5552 : count;
			count -= blockLength;
			while (blockLength >= 16)
			{
				for (int i = 0; i < 16; i++)
				{
					sum1 += (uint)data[offset++];
					sum2 += sum1;
				}
				blockLength -= 16;
			}
			if (blockLength != 0)
			{
				do
				{
					sum1 += (uint)data[offset++];
					sum2 += sum1;
				}
				while (--blockLength != 0);
			}
			sum1 %= 65521u;
			sum2 %= 65521u;
		}
		return (sum2 << 16) + sum1;
	}
}
