/// <summary>
/// Extracts one chosen byte from each of count ints into consecutive destination bytes, starting at
/// sourceIndex and destinationIndex. Channel 0 takes bits 16–23, 1 bits 8–15, 2 bits 0–7 and 3 bits
/// 24–31. Any other channel writes nothing.
/// </summary>
internal sealed class IntBytePacker : IBlockDecoder
{
	public void DecodeBlock(int channel, int[] source, int sourceIndex, int count, byte[] destination, int destinationIndex, int length)
	{
		switch (channel)
		{
		// For the value 0x11223344, channel 0 stores 0x22, channel 1 stores 0x33, channel 2 stores
		// 0x44 and channel 3 stores 0x11.
		case 0:
		{
			for (int i = 0; i < count; i++)
			{
				int num = source[sourceIndex++];
				destination[destinationIndex++] = (byte)((uint)num >> 16);
			}
			break;
		}
		case 1:
		{
			for (int j = 0; j < count; j++)
			{
				int num2 = source[sourceIndex++];
				destination[destinationIndex++] = (byte)((uint)num2 >> 8);
			}
			break;
		}
		case 2:
		{
			for (int k = 0; k < count; k++)
			{
				int num3 = source[sourceIndex++];
				destination[destinationIndex++] = (byte)num3;
			}
			break;
		}
		case 3:
		{
			for (int l2 = 0; l2 < count; l2++)
			{
				int num4 = source[sourceIndex++];
				destination[destinationIndex++] = (byte)((uint)num4 >> 24);
			}
			break;
		}
		}
	}
}
