/*
 * Composites an overlay image onto a background for a requested area. Background pixels are loaded
 * for the area itself, and overlay pixels for the same area shifted back by the overlay's
 * location. Each pair of pixels is then merged: the transparent key color and fully transparent
 * overlay pixels show the background, and all others blend onto it.
 */
using SelneNo;

internal sealed class ColorKeyBlendLoader : PartialArgb32RowBase
{
	private readonly RasterImage backgroundImage;
	private readonly IRasterImageArgb32PixelLoader overlayLoader;
	private readonly Size offset;
	private readonly int transparentColor;
	public ColorKeyBlendLoader(RasterImage background, IRasterImageArgb32PixelLoader overlay, Point location, int transparentColor, IPartialArgb32PixelLoader loader, MemoryTracker tracker) : base(loader, tracker)
	{
		this.backgroundImage = background;
		this.overlayLoader = overlay;
		this.offset = new Size(location.X, location.Y);
		this.transparentColor = transparentColor;
	}
	public override ulong GetTotalSize()
	{
		return SizeCalculator.SizeOf<int>(2);
	}
	protected override int[] GetPixelBuffer(Rectangle area)
	{
		// Moves the area into overlay coordinates; for example, an overlay at (10,20) and an area
		// at (15,25) give (5,5) in the overlay.
		Rectangle rectangle = new Rectangle(area.Location - this.offset, area.Size);
		int[] array = this.backgroundImage.LoadArgb32Pixels(area);
		PartialArgbLoader pixelLoader = new PartialArgbLoader(rectangle, default(Point));
		this.overlayLoader.LoadPartialArgb32Pixels(rectangle, pixelLoader);
		int[] cachedPixels = pixelLoader.Buffer();
		for (int i = 0; i < cachedPixels.Length; i++)
		{
			int pixel = cachedPixels[i];
			if (pixel == this.transparentColor)
			{
				cachedPixels[i] = array[i];
			}
			else
			{
				byte alpha = (byte)(pixel >> 24);
				if (alpha > 0)
				{
					byte red = (byte)(pixel >> 16);
					byte green = (byte)(pixel >> 8);
					byte blue = (byte)pixel;
					int background = array[i];
					byte backgroundAlpha = (byte)(background >> 24);
					byte backgroundRed = (byte)(background >> 16);
					byte backgroundGreen = (byte)(background >> 8);
					byte backgroundBlue = (byte)background;
					// Background channels are scaled by (255-a)/a times background alpha/255,
					// added to the overlay channels and capped at 255, while the overlay alpha is
					// kept. For example, with a=128, background alpha 255, background red 200 and
					// overlay red 50, the factor is 127/128 ≈ 0.992, giving 248.
					double factor = (255.0 - (double)alpha) / (double)alpha * (double)backgroundAlpha / 255.0;
					red = (byte)System.Math.Min(255.0, (double)backgroundRed * factor + (double)red);
					green = (byte)System.Math.Min(255.0, (double)backgroundGreen * factor + (double)green);
					blue = (byte)System.Math.Min(255.0, (double)backgroundBlue * factor + (double)blue);
					cachedPixels[i] = ((int)alpha << 24 | (int)red << 16 | (int)green << 8 | (int)blue);
				}
				else
				{
					cachedPixels[i] = array[i];
				}
			}
		}
		return cachedPixels;
	}
}
