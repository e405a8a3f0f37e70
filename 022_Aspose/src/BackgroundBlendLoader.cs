/*
 * Composites each ARGB pixel over an opaque background color in place, then forwards the changed
 * array to the inner loader with the same rectangle and points. Opaque pixels pass unchanged,
 * fully transparent ones take the background color, and partly transparent ones are mixed
 * linearly. Every pixel that is rewritten gets alpha 255.
 */
using Aspose.PSD;

/// <summary>
/// Blends semi-transparent pixels onto a solid background color before passing them on.
/// </summary>
internal sealed class BackgroundBlendLoader : IPartialArgb32PixelLoader, IArgb32LoaderWrapper
{
	private readonly byte blue;
	private readonly byte green;
	private readonly byte red;
	private readonly IPartialArgb32PixelLoader innerLoader;

	public BackgroundBlendLoader(int backgroundColor, IPartialArgb32PixelLoader innerLoader)
	{
		int color = backgroundColor;
		// The alpha byte of backgroundColor is dropped; only its three color bytes are kept.
		red = (byte)(color >> 16);
		green = (byte)(color >> 8);
		blue = (byte)color;
		this.innerLoader = innerLoader;
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			int pixel = pixels[i];
			byte alpha = (byte)(pixel >> 24);
			byte r = (byte)(pixel >> 16);
			byte g = (byte)(pixel >> 8);
			byte b = (byte)pixel;
			if (alpha < 255)
			{
				if (alpha == 0)
				{
					r = red;
					g = green;
					b = blue;
				}
				else
				{
					// Integer mix, for example r=200, alpha=128, red=0: 200*128/255 is 100, plus 0
					// from the background, gives 100.
					r = (byte)(r * alpha / 255 + red * (255 - alpha) / 255);
					g = (byte)(g * alpha / 255 + green * (255 - alpha) / 255);
					b = (byte)(b * alpha / 255 + blue * (255 - alpha) / 255);
				}

				// -16777216 sets the alpha byte to 255.
				pixels[i] = -16777216 | r << 16 | g << 8 | b;
			}
		}

		// The caller's array has already been modified when it is passed on.
		innerLoader.Process(pixelsRectangle, pixels, start, end);
	}
}
