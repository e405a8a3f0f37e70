/*
 * Turns each 32-bit pixel int into four bytes for ConvertingPixelLoader, reordering the bytes.
 */
using Aspose.PSD;

internal sealed class IntToByteArrayLoader : ConvertingPixelLoader
{
	public IntToByteArrayLoader(IPartialRawDataLoader partialRawDataLoader)
		: base(partialRawDataLoader)
	{
	}

	protected unsafe override byte[] ConvertPixels(int[] tmpBuffer)
	{
		int num = tmpBuffer.Length;
		byte[] array = new byte[num * 4];
		fixed (int* source = tmpBuffer)
		{
			int* ptr = source;
			int* end = source + num;
			fixed (byte* target = array)
			{
				byte* ptr2 = target;
				while (ptr < end)
				{
					// Output order per int is bits 16-23, 8-15, 0-7, then 24-31; e.g. 0x11223344
					// becomes 22 33 44 11.
					ptr2[3] = (byte)(*ptr >> 24);
					*ptr2 = (byte)(*ptr >> 16);
					ptr2[1] = (byte)(*ptr >> 8);
					ptr2[2] = (byte)(*ptr);
					ptr2 += 4;
					ptr++;
				}
			}
		}
		return array;
	}
}
