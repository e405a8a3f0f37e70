/// <summary>
/// Packs each int pixel into three bytes holding bits 16–23, 8–15 and 0–7, dropping the top byte,
/// so the output is three times the pixel count. e.g. 0x80FF8040 becomes FF 80 40.
/// </summary>
internal sealed class RgbPacker : ConvertingPixelLoader
{
	public RgbPacker(Aspose.PSD.IPartialRawDataLoader loader): base(loader){}
	protected unsafe override byte[] ConvertPixels(int[] pixels)
	{
		byte[] result = new byte[pixels.Length * 3];
		int count = pixels.Length;
		// Both arrays are pinned so the loop can walk them with raw pointers.
		fixed (int* pixelStart = pixels)
		{
			int* pixel = pixelStart;
			int* end = pixelStart + count;
			fixed (byte* resultStart = result)
			{
				byte* output = resultStart;
				while (pixel < end)
				{
					output[0] = (byte)(*pixel >> 16);
					output[1] = (byte)(*pixel >> 8);
					output[2] = (byte)(*pixel);
					output += 3;
					pixel++;
				}
			}
		}
		return result;
	}
}
