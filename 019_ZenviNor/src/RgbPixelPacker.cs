/// <summary>
/// Packs each int pixel into three bytes taken from bits 16–23, 8–15 and 0–7, so 0x7F112233 gives
/// 11 22 33. CopyBytes copies source.Length bytes, so target must be at least that long.
/// </summary>
internal sealed class RgbPixelPacker : ColorConverterBase
{
	public RgbPixelPacker(IRenderOptions2 options)
	{
		blml = options;
		blmm = ColorValue.GetRgbDefault();
	}

	protected override void CopyBytes(byte[] source, byte[] target)
	{
		System.Array.Copy(source, target, source.Length);
	}

	protected override byte[] PackInts(int[] pixels)
	{
		byte[] bytes = new byte[pixels.Length * 3];
		int position = 0;
		for (int i = 0; i < pixels.Length; i++)
		{
			int pixel = pixels[i];
			bytes[position++] = (byte)(pixel >> 16);
			bytes[position++] = (byte)(pixel >> 8);
			bytes[position++] = (byte)pixel;
		}
		return bytes;
	}
}
