/*
 * Flattens translucent ARGB pixels onto a fixed opaque background colour, rewriting the pixel
 * array in place, and then passes the same array on to the next loader in the chain. The
 * constructor splits the background into channel bytes once, so Process does no per-call setup.
 */
using ZenviNor;

internal sealed class AlphaBlendPixelLoader : IPartialArgb32PixelLoader
{
	private readonly byte backgroundBlue;

	private readonly byte backgroundGreen;

	private readonly byte backgroundRed;

	private readonly IPartialArgb32PixelLoader nextLoader;

	public AlphaBlendPixelLoader(int backgroundColor, IPartialArgb32PixelLoader loader)
	{
		int num = backgroundColor;
		// Only the low 24 bits of backgroundColor are kept as red, green and blue; its top byte is
		// ignored.
		backgroundRed = (byte)(num >> 16);
		backgroundGreen = (byte)(num >> 8);
		backgroundBlue = (byte)num;
		nextLoader = loader;
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			int num = pixels[i];
			byte alpha = (byte)(num >> 24);
			byte red = (byte)(num >> 16);
			byte green = (byte)(num >> 8);
			byte blue = (byte)num;
			// Fully opaque pixels are left exactly as they are.
			if (alpha >= byte.MaxValue)
			{
				continue;
			}
			if (alpha == 0)
			{
				red = backgroundRed;
				green = backgroundGreen;
				blue = backgroundBlue;
			}
			else
			{
				// Integer blend that truncates: red 200 at alpha 128 over background red 0 gives
				// 200*128/255 = 100, plus 0*127/255 = 0, so 100.
				red = (byte)(red * alpha / 255 + backgroundRed * (255 - alpha) / 255);
				green = (byte)(green * alpha / 255 + backgroundGreen * (255 - alpha) / 255);
				blue = (byte)(blue * alpha / 255 + backgroundBlue * (255 - alpha) / 255);
			}
			// -16777216 sets the alpha byte to 0xFF, so every rewritten pixel leaves here fully
			// opaque.
			pixels[i] = -16777216 | red << 16 | green << 8 | blue;
		}
		nextLoader.Process(pixelsRectangle, pixels, start, end);
	}
}
