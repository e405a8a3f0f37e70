/// <summary>
/// Holds Lab pixels one per int, with alpha in bits 24–31, lightness in 16–23, a in 8–15 and b in
/// 0–7. CopyPixels ORs successive bytes into successive pixels at the shift for channel 0
/// (lightness), 1 (a), 2 (b) or 3 (alpha), so the target bits must start clear. Encode scales
/// lightness from 0–255 to 0–100, where 255 gives 100, and shifts a and b by −128. It then converts
/// through LabToPelvilia and PelviliaToRgb under D65.
/// </summary>
[StringValue]
internal sealed class LabColorConverter : IPixelWriter, IBlockEncoder
{
	private static int alphaShift = 24;

	private static int lightnessShift = 16;

	private static int aShift = 8;

	private static int bShift = 0;

	internal static int[] ChannelShifts = new int[4] { lightnessShift, aShift, bShift, alphaShift };

	public void CopyPixels(int channel, int[] pixels, int pixelOffset, int count, byte[] data, int dataOffset, int stride)
	{
		int num = ChannelShifts[channel];
		for (int num2 = count; num2 > 0; num2--)
		{
			byte b2 = data[dataOffset++];
			int num3 = pixels[pixelOffset];
			num3 |= b2 << num;
			pixels[pixelOffset++] = num3;
		}
	}

	/// <summary>
	/// Output holds three bytes per pixel, and the buffer is sized to match.
	/// </summary>
	public byte[] Encode(int[] pixels, int offset, int count)
	{
		int num = count * 3;
		byte[] array = new byte[num];
		int num2 = 0;
		for (int i = 0; i < count; i++)
		{
			int num3 = pixels[offset++];
			double num4 = (double)((num3 >> lightnessShift) & 0xFF) / 255.0 * 100.0;
			double num5 = (double)((num3 >> aShift) & 0xFF) - 128.0;
			double num6 = (double)((num3 >> bShift) & 0xFF) - 128.0;
			ColorConverter2.LabToPelvilia(num4, num5, num6, out var x, out var y, out var z, WhitePointIlluminant.D65);
			ColorConverter2.PelviliaToRgb(x, y, z, out var red, out var green, out var blue, WhitePointIlluminant.D65);
			array[num2++] = red;
			array[num2++] = green;
			array[num2++] = blue;
		}
		return array;
	}
}
