/*
 * Applies a per-pixel alpha mask to a target region: inside the mask rectangle each pixel uses the
 * mask byte at the matching position, and outside it uses one fallback alpha. The mask comes from
 * a plot item's data and format, from a raw byte array, or from the top bytes of colors that a
 * bounds handler draws. FillRegion runs the chosen blend on ARGB pixels, while MultiplyAlpha
 * scales a separate alpha buffer.
 */
using ZenviNor;
[StringValue]
internal sealed class AlphaMask : IRegionFiller
{
	/// <summary>
	/// Combines one ARGB pixel with a mask alpha and returns the new pixel; ScaleAlpha and
	/// ReplaceAlpha are the two blends used here.
	/// </summary>
	internal delegate int BlendFunction(int color, byte alpha);

	private readonly BlendFunction blend;

	private readonly byte defaultAlpha;

	private readonly byte[] alphaValues;

	private readonly Rectangle bounds;

	public AlphaMask(PlotItemBase item, Rectangle area, bool alignToArea = false)
	{
		if (item == null)
		{
			return;
		}
		Rectangle itemBounds = item.GetBounds();
		if (itemBounds.IsEmpty)
		{
			return;
		}
		// The mask rectangle is made relative to the area's top-left corner: an item at (110,50)
		// in an area at (100,40) gives a mask origin of (10,10), which alignToArea then moves to
		// (0,0).
		bounds = new Rectangle(itemBounds.Left - area.Left, itemBounds.Top - area.Top, itemBounds.Width, itemBounds.Height);
		if (alignToArea)
		{
			bounds.Location = new Point(0, 0);
		}
		defaultAlpha = item.GetFlag();
		blend = SelectBlend(item.GetFormat());
		alphaValues = item.GetData();
	}

	public AlphaMask(byte[] alphaValues, Rectangle bounds)
	{
		this.bounds = bounds;
		blend = ScaleAlpha;
		defaultAlpha = 0;
		this.alphaValues = alphaValues;
	}

	public AlphaMask(IBoundsHandler handler, Rectangle bounds)
	{
		BoundsState2 state = new BoundsState2();
		this.bounds = bounds;
		handler.Draw(bounds, state);
		blend = ScaleAlpha;
		defaultAlpha = 0;
		alphaValues = ExtractAlpha(state.GetIndices());
	}

	public void FillRegion(Rectangle region, int[] pixels, Point start, Point end)
	{
		// Does nothing when no blend was chosen or the mask holds no bytes.
		if (blend != null && alphaValues.Length != 0)
		{
			ApplyMask(pixels, region, alphaValues, bounds, defaultAlpha, blend);
		}
	}

	public void MultiplyAlpha(Rectangle region, byte[] alphas)
	{
		byte[] values = alphaValues;
		Rectangle maskBounds = bounds;
		byte fallback = defaultAlpha;
		if (blend == null || maskBounds.IsEmpty)
		{
			return;
		}
		Rectangle overlap = Rectangle.Intersect(maskBounds, region);
		for (int x = region.Left; x < region.Right; x++)
		{
			for (int y = region.Top; y < region.Bottom; y++)
			{
				int targetIndex = x - region.Left + (y - region.Top) * region.Width;
				byte alpha;
				if (x >= overlap.Left && x < overlap.Right && y >= overlap.Top && y < overlap.Bottom)
				{
					// Both indices are row-major, so values must hold maskBounds.Width × Height
					// bytes for every pixel in the overlap to be found.
					int maskIndex = x - maskBounds.Left + (y - maskBounds.Top) * maskBounds.Width;
					alpha = values[maskIndex];
				}
				else
				{
					alpha = fallback;
				}
				// Multiplies the stored alpha by the mask alpha and scales the result back to
				// 0–255: a mask of 128 on a stored 200 gives 25600 / 255 = 100.
				alphas[targetIndex] = (byte)((uint)(alpha * alphas[targetIndex]) / 255u);
			}
		}
	}

	private static byte[] ExtractAlpha(int[] colors)
	{
		byte[] array = new byte[colors.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			// Keeps only the top byte of each ARGB color.
			array[i] = (byte)(colors[i] >> 24);
		}
		return array;
	}

	private static void ApplyMask(int[] pixels, Rectangle region, byte[] values, Rectangle maskBounds, byte fallback, BlendFunction function)
	{
		if (maskBounds.IsEmpty)
		{
			return;
		}
		Rectangle overlap = Rectangle.Intersect(maskBounds, region);
		for (int x = region.Left; x < region.Right; x++)
		{
			for (int y = region.Top; y < region.Bottom; y++)
			{
				int targetIndex = x - region.Left + (y - region.Top) * region.Width;
				byte alpha;
				if (x >= overlap.Left && x < overlap.Right && y >= overlap.Top && y < overlap.Bottom)
				{
					int maskIndex = x - maskBounds.Left + (y - maskBounds.Top) * maskBounds.Width;
					alpha = values[maskIndex];
				}
				else
				{
					alpha = fallback;
				}
				pixels[targetIndex] = function(pixels[targetIndex], alpha);
			}
		}
	}

	private static BlendFunction SelectBlend(ColorMode6 mode)
	{
		BlendFunction result;
		// Cmyk data replaces the pixel alpha outright; every other format scales it.
		if (mode == ColorMode6.Cmyk)
		{
			result = ReplaceAlpha;
		}
		else
		{
			result = ScaleAlpha;
		}
		return result;
	}

	private static int ScaleAlpha(int color, byte alpha)
	{
		// Example: mask 128 on a pixel with alpha 255 gives alpha 128. The red, green and blue
		// bytes are kept.
		int scaledAlpha = (byte)(alpha * ((color >> 24) & 0xFF) / 255);
		return (scaledAlpha << 24) | ((byte)(color >> 16) << 16) | ((byte)(color >> 8) << 8) | (byte)color;
	}

	private static int ReplaceAlpha(int color, byte alpha)
	{
		return (alpha << 24) | ((byte)(color >> 16) << 16) | ((byte)(color >> 8) << 8) | (byte)color;
	}
}
