/*
 * Blends each ARGB pixel of the array in place over a fixed background colour, then hands the
 * array, rectangle and points unchanged to the inner filler. Opaque pixels stay as they are, fully
 * transparent ones take the background, and the rest mix per channel by alpha.
 */
using ZenviNor;

internal sealed class AlphaBlendingFilter : IRegionFiller, ILongConverter
{
	private readonly byte blue;

	private readonly byte green;

	private readonly byte red;

	private readonly IRegionFiller inner;

	public AlphaBlendingFilter(int backgroundArgb, IRegionFiller innerFiller)
	{
		int color = backgroundArgb;
		// The background's alpha byte is dropped; only its red, green and blue are kept.
		red = (byte)(color >> 16);
		green = (byte)(color >> 8);
		blue = (byte)color;
		inner = innerFiller;
	}

	public void FillRegion(Rectangle rect, int[] array, Point start, Point end)
	{
		for (int i = 0; i < array.Length; i++)
		{
			int pixel = array[i];
			byte alpha = (byte)(pixel >> 24);
			byte r = (byte)(pixel >> 16);
			byte g = (byte)(pixel >> 8);
			byte b = (byte)pixel;
			if (alpha >= byte.MaxValue)
			{
				continue;
			}
			if (alpha == 0)
			{
				r = red;
				g = green;
				b = blue;
			}
			else
			{
				// Integer weighting truncates: r 200 at alpha 128 over a background red of 0 gives
				// 200*128/255 = 100.
				r = (byte)(r * alpha / 255 + red * (byte.MaxValue - alpha) / 255);
				g = (byte)(g * alpha / 255 + green * (byte.MaxValue - alpha) / 255);
				b = (byte)(b * alpha / 255 + blue * (byte.MaxValue - alpha) / 255);
			}
			array[i] = -16777216 | r << 16 | g << 8 | b;
		}
		inner.FillRegion(rect, array, start, end);
	}

	public long ConvertValue(long value)
	{
		long num = 0L;
		if (inner is ILongConverter converter)
		{
			num += converter.ConvertValue(value);
		}
		return num;
	}

	public IRegionFiller GetInner()
	{
		return inner;
	}
}
