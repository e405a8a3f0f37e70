/*
 * Loads an ARGB32 tile from a raster image, then has a second pixel loader draw its own pixels for
 * the same area on top of it. LoadPixels fetches the tile and shifts the rectangle by the stored
 * offset into the second loader's coordinates. It then passes a blending sink that writes into the
 * fetched array in place, and returns that same array. The sink skips pixels equal to the ignored
 * color and pixels with zero alpha.
 */
using System;
using SelneNo;
using SelneNo.Extensions;

internal sealed class Argb32TileLoader : PartialPixelLoaderBase
{
	private readonly RasterImage image;

	private readonly IRasterImageArgb32PixelLoader pixelLoader;

	private readonly Size offset;

	private readonly int ignoredColor;

	public Argb32TileLoader(RasterImage image, IRasterImageArgb32PixelLoader pixelLoader, Point offset, int ignoredColor, IPartialArgb32PixelLoader loader, BufferPool2 bufferPool)
		: base(loader, bufferPool)
	{
		this.image = image;
		this.pixelLoader = pixelLoader;
		// Kept as a Size so that the Point minus Size operator can shift tile locations into the
		// second loader's coordinate space.
		this.offset = new Size(offset.X, offset.Y);
		this.ignoredColor = ignoredColor;
	}

	public override ulong BytesPerPixel()
	{
		return 4uL;
	}

	protected override int[] LoadPixels(Rectangle rectangle)
	{
		int[] pixels = image.LoadArgb32Pixels(rectangle);
		pixelLoader.LoadPartialArgb32Pixels(new Rectangle(rectangle.Location - offset, rectangle.Size), new AlphaBlendPixelLoader(pixels, new Rectangle(rectangle.Location - offset, rectangle.Size), ignoredColor));
		return pixels;
	}

	private sealed class AlphaBlendPixelLoader : IStridedPixelLoader, IPartialArgb32PixelLoader
	{
		private readonly int[] pixels;

		private readonly Rectangle bounds;

		private readonly int ignoredColor;

		public AlphaBlendPixelLoader(int[] pixels, Rectangle bounds, int ignoredColor)
		{
			// The sink indexes pixels row by row with bounds.Width as its row length, so the array
			// must hold at least the bounds area.
			if (bounds.GetArea() > pixels.Length)
			{
				throw new InvalidOperationException();
			}
			this.pixels = pixels;
			this.bounds = bounds;
			this.ignoredColor = ignoredColor;
		}

		public int GetStride()
		{
			return 262144;
		}

		public void Process(Rectangle pixelsRectangle, int[] sourcePixels, Point start, Point end)
		{
			// Incoming rectangles must lie wholly inside bounds, so the intersection below always
			// equals pixelsRectangle.
			if (!bounds.Contains(pixelsRectangle))
			{
				throw new InvalidOperationException();
			}
			Rectangle rectangle = Rectangle.Intersect(bounds, pixelsRectangle);
			for (int y = rectangle.Y; y < rectangle.Bottom; y++)
			{
				// num is where this row starts in the tile array and num2 where it starts in
				// sourcePixels; each uses its own rectangle's width as the row length.
				int num = (y - bounds.Y) * bounds.Width + (rectangle.X - bounds.X);
				int num2 = (y - pixelsRectangle.Y) * pixelsRectangle.Width + (rectangle.X - pixelsRectangle.X);
				for (int i = 0; i < rectangle.Width; i++)
				{
					int num3 = sourcePixels[num2 + i];
					if (num3 == ignoredColor)
					{
						continue;
					}
					byte b = (byte)(num3 >> 24);
					// Checking for zero alpha here keeps the division below from dividing by zero.
					if (b != 0)
					{
						byte b2 = (byte)(num3 >> 16);
						byte b3 = (byte)(num3 >> 8);
						byte b4 = (byte)num3;
						int num4 = pixels[num + i];
						byte b5 = (byte)(num4 >> 24);
						byte b6 = (byte)(num4 >> 16);
						byte b7 = (byte)(num4 >> 8);
						byte b8 = (byte)num4;
						// Destination channels are scaled by (255 - srcAlpha) / srcAlpha *
						// destAlpha / 255 and added to the source, each capped at 255; the result
						// keeps the source alpha. Example: source alpha 128 and red 50 over
						// destination alpha 255 and red 100 gives a scale of 127/128 = 0.992, so
						// red becomes 100 * 0.992 + 50 = 149.2, stored as 149. Source alpha 255
						// gives a scale of 0 and copies the source.
						double num5 = (255.0 - (double)(int)b) / (double)(int)b * (double)(int)b5 / 255.0;
						b2 = (byte)Math.Min(255.0, (double)(int)b6 * num5 + (double)(int)b2);
						b3 = (byte)Math.Min(255.0, (double)(int)b7 * num5 + (double)(int)b3);
						b4 = (byte)Math.Min(255.0, (double)(int)b8 * num5 + (double)(int)b4);
						pixels[num + i] = ((int)b << 24) | ((int)b2 << 16) | ((int)b3 << 8) | b4;
					}
				}
			}
		}
	}
}
