/*
 * Keeps a 32-bit ARGB raster in memory as one ChunkedByteArray of width × height × 4 bytes and
 * moves pixels in and out by rectangle. Reads go through Process, which copies the part of a
 * requested rectangle that overlaps the raster bounds into the caller's int array.
 * LoadPartialArgb32Pixels fills such an array and passes it on to another loader. Writes go
 * through SavePixelsInternal, which copies only the overlapping bytes back. Rotation, dithering,
 * caching and stream saving throw NotSupportedException, and IsCached always reports true.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class ArgbRaster : RasterImage, IPartialArgb32PixelLoader, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IArgbPixelSaver
{
	public ArgbRaster(Rectangle bounds) : this(bounds.Width, bounds.Height)
	{
	}

	public ArgbRaster(int width, int height)
	{
		// The size fields must be set before AllocatePixels, which sizes the buffer from Width and
		// Height.
		this.width = width;
		this.height = height;
		this.AllocatePixels();
	}

	public override int BitsPerPixel
	{
		get
		{
			return 32;
		}
	}

	public override int Width
	{
		get
		{
			return this.width;
		}
	}

	public override void RotateFlip(RotateFlipType rotateFlipType)
	{
		throw new NotSupportedException();
	}

	public override int Height
	{
		get
		{
			return this.height;
		}
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		// The array must hold exactly one int per pixel of the rectangle, for example 50 for a 10
		// × 5 rectangle.
		if (pixels.Length != pixelsRectangle.Width * pixelsRectangle.Height)
		{
			throw new PsdImageArgumentException(StringTable.DecodeString(2109619940));
		}
		// Only the overlap with the raster bounds is copied, but the temporary buffer is sized for
		// the whole rectangle at 4 bytes per pixel.
		Rectangle rectangle = Rectangle.Intersect(this.Bounds, pixelsRectangle);
		ChunkedByteArray target = new ChunkedByteArray((long)(pixels.Length * 4));
		ImageBlender.CopySubRegionBytes(this.pixelData, this.Bounds, target, rectangle);
		int[] array = target.ToIntArray();
		// BlockCopy counts in bytes, so the int count is multiplied by 4.
		Buffer.BlockCopy(array, 0, pixels, 0, array.Length * 4);
	}

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
	{
		int size = rectangle.Width * rectangle.Height;
		int[] array = new int[size];
		Point start = new Point(this.Bounds.Left, this.Bounds.Top);
		Point end = new Point(this.Bounds.Right, this.Bounds.Bottom);
		// The array is filled from this raster first, and the other loader then receives the
		// rectangle's own corners.
		this.Process(rectangle, array, start, end);
		start = new Point(rectangle.Left, rectangle.Top);
		end = new Point(rectangle.Right, rectangle.Bottom);
		partialPixelLoader.Process(rectangle, array, start, end);
	}

	protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels)
	{
		ChunkedByteArray source = new ChunkedByteArray(pixels);
		ImageBlender.CopyIntersectingBytes(this.pixelData, this.Bounds, source, rectangle);
	}

	private void AllocatePixels()
	{
		// Long arithmetic keeps the byte count from overflowing int: 40000 × 40000 × 4 is 6.4
		// billion.
		long pixelCount = (long)this.Width * (long)this.Height;
		this.pixelData = new ChunkedByteArray(pixelCount * 4L);
	}

	public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette)
	{
		throw new NotSupportedException();
	}

	public override bool IsCached
	{
		get
		{
			return true;
		}
	}

	public override void CacheData()
	{
		throw new NotSupportedException();
	}

	protected override void SaveData(Stream stream)
	{
		throw new NotSupportedException();
	}

	private ChunkedByteArray pixelData;

	private int width;

	private int height;
}
