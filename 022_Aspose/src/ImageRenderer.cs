/// <summary>
/// Forwards rendering requests to a ShapeRasterizer. Each Render overload passes pixels, long
/// pixels, raw bytes or a bitmap, together with the region cache, to the matching rasterizer
/// method, and only the raw-data path also passes the renderer state. The static members route
/// argument arrays through EmbeddedResourceHost, look up instances in a lock-guarded shared table,
/// and build a one-bit mask from a bitmap.
/// </summary>
internal sealed class ImageRenderer
{
	private readonly ShapeRasterizer rasterizer;
	private readonly object state;

	internal ImageRenderer(ShapeRasterizer shapeRasterizer)
	{
		// State stays null when this constructor is used, so raw-data rendering then passes a null
		// state.
		rasterizer = shapeRasterizer;
	}

	private ImageRenderer(ShapeRasterizer shapeRasterizer, object rendererState)
	{
		rasterizer = shapeRasterizer;
		state = rendererState;
	}

	private static readonly System.Collections.Hashtable instances = new System.Collections.Hashtable();
	private static readonly object instancesLock = new object();

	internal static void Notify(object sender, object argument)
	{
		object[] arguments = new object[2];
		arguments[0] = sender;
		arguments[1] = argument;
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", arguments);
	}

	internal static ImageRenderer Lookup(object key)
	{
		// Reads under instancesLock, and a missing key returns null because a Hashtable indexer
		// returns null for absent keys.
		lock (instancesLock)
		{
			return (ImageRenderer)instances[key];
		}
	}

	internal static void Broadcast(object argument)
	{
		object[] arguments = new object[1];
		arguments[0] = argument;
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", arguments);
	}

	internal void Render(Aspose.PSD.IObjectWithBounds target, Aspose.PSD.Rectangle area, System.Collections.Generic.IList<int> pixels, Aspose.PSD.IColorPalette palette, RegionCache cache)
	{
		rasterizer.RenderPixels(pixels, area, target, palette, cache);
	}

	internal void Render(Aspose.PSD.IObjectWithBounds target, Aspose.PSD.Rectangle area, long[] pixels, Aspose.PSD.IColorPalette palette, RegionCache cache)
	{
		rasterizer.RenderLongPixels(pixels, area, target, palette, cache);
	}

	internal void Render(Aspose.PSD.IObjectWithBounds target, Aspose.PSD.Rectangle area, byte[] data, Aspose.PSD.RawDataSettings settings, RegionCache cache)
	{
		rasterizer.RenderRawData(data, settings, area, target, cache, state);
	}

	internal void Render(System.Drawing.Bitmap bitmap, Aspose.PSD.IColorPalette palette, RegionCache cache)
	{
		rasterizer.RenderBitmap(bitmap, palette, cache);
	}

	private static ShapeRasterizer CreateRasterizer(OperandPair operands)
	{
		object[] arguments = new object[1];
		arguments[0] = operands;
		return (ShapeRasterizer)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "mT3Cf;c6Ho", arguments);
	}

	private static unsafe byte[] CreateMask(System.Drawing.Bitmap bitmap, int width, int height)
	{
		System.Drawing.Rectangle area = new System.Drawing.Rectangle(0, 0, width, height);
		// Packs one bit per pixel with no row padding, rounded up to whole bytes, so 3x3 pixels
		// need 2 bytes.
		byte[] mask = new byte[(width * height + 7) / 8];
		int outputIndex = 0;
		int bitIndex = 0;
		byte current = 0;
		System.Drawing.Imaging.BitmapData data = bitmap.LockBits(area, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
		try
		{
			byte* scan0 = (byte*)data.Scan0.ToPointer();
			for (int row = 0; row < height; row++)
			{
				// Rows are addressed through Stride, which can exceed width*4, and the long cast
				// keeps large offsets from overflowing int.
				int* pixel = (int*)(scan0 + (long)data.Stride * row);
				for (int column = 0; column < width; column++, pixel++)
				{
					// Any pixel whose 32-bit value is not -1 sets its bit, and bits fill from the
					// lowest one upward.
					if (*pixel != -1)
					{
						current = (byte)(current | (byte)(1 << bitIndex));
					}
					// Flushing on the last pixel writes a partly filled final byte: for 3x3, the
					// ninth pixel lands in bit 0 of the second byte.
					bool isLastPixel = column == width - 1 && row == height - 1;
					bitIndex++;
					if (bitIndex > 7 || isLastPixel)
					{
						mask[outputIndex++] = current;
						bitIndex = 0;
						current = 0;
					}
				}
			}
		}
		finally
		{
			// Unlocking in finally keeps the bitmap from staying locked if reading throws.
			bitmap.UnlockBits(data);
		}
		return mask;
	}

	private static Aspose.PSD.Image CreateImage(object source)
	{
		object[] arguments = new object[1];
		arguments[0] = source;
		return (Aspose.PSD.Image)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "[oZR/;c6I%", arguments);
	}
}
