/*
 * Adapts a RasterImage to IImageData. It reports sizes, resolutions and palette, saves regions as
 * JPEG, and streams ARGB32 pixels to an IRegionRenderer through PixelLoaderAdapter. When an image
 * arrives, by constructor or by Load, DetectGrayscale sets the flag that GetIsIndexed returns and
 * that makes SaveRegion choose grayscale JPEG. The disposeableImage flag decides whether Cleanup,
 * run by Dispose and at the start of Load, disposes the image and the stored stream. GetId caches
 * a Guid on its first call, taken from a hash of the stream or made at random.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;
using Image = SelneNo.Image;
using Rectangle = System.Drawing.Rectangle;

internal sealed class RasterImageWrapper3 : IImageData, IDisposable
{
	private RasterImage rasterImage;

	/// <summary>
	/// When true, Cleanup disposes both rasterImage and stream. Load sets it to true, so anything
	/// it opens is disposed later.
	/// </summary>
	private bool disposeableImage;

	private Stream stream;

	private bool grayscaleLol;

	/// <summary>
	/// Null until GetId first runs. After that the same Guid is returned.
	/// </summary>
	private Guid? internalId;

	public RasterImageWrapper3()
		: this((RasterImage)null, true)
	{
	}

	public RasterImageWrapper3(RasterImage rasterImage, bool disposeableImage)
	{
		this.rasterImage = rasterImage;
		this.disposeableImage = disposeableImage;
		if (rasterImage != null)
		{
			DetectGrayscale();
		}
	}

	public int GetWidth()
	{
		return rasterImage.Height;
	}

	public int GetHeight()
	{
		return rasterImage.Width;
	}

	public double GetHorizontalResolution()
	{
		return rasterImage.HorizontalResolution;
	}

	public double GetVerticalResolution()
	{
		return rasterImage.VerticalResolution;
	}

	public Stream GetStream()
	{
		return rasterImage?.DataStreamContainer?.Stream;
	}

	public string GetFormat()
	{
		// The enum name is lowercased, so FileFormat.Png gives "png".
		return rasterImage.FileFormat.ToString().ToLower();
	}

	public bool GetIsCached()
	{
		return rasterImage.HasAlpha;
	}

	public int[] GetPalette()
	{
		// Null when there is no image, no palette, or a palette with zero entries.
		if (rasterImage != null && rasterImage.Palette != null && rasterImage.Palette.EntriesCount > 0)
		{
			return rasterImage.Palette.Argb32Entries;
		}
		return null;
	}

	public bool GetIsIndexed()
	{
		return grayscaleLol;
	}

	public void Load(Stream stream)
	{
		// Cleanup runs while the old disposeableImage value still applies, so an image passed in
		// with false is not disposed.
		Cleanup();
		disposeableImage = true;
		this.stream = stream;
		rasterImage = (RasterImage)Image.Load(stream);
		DetectGrayscale();
	}

	public void SaveRegion(Stream stream, Rectangle bounds, int quality)
	{
		JpegOptions jpegOptions = new JpegOptions
		{
			Quality = quality
		};
		if (grayscaleLol)
		{
			jpegOptions.ColorType = JpegCompressionColorMode.Grayscale;
		}
		// The bounds are converted field by field into the library's Rectangle, and only that
		// region is encoded.
		rasterImage.Save(stream, jpegOptions, new global::SelneNo.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height));
	}

	public void SaveWithQuality(Stream stream, int quality)
	{
		SaveRegion(stream, GraphicsConversions.ToDrawing(rasterImage.Bounds), quality);
	}

	public void Draw(IRegionRenderer pixelLoader, Rectangle rectangle)
	{
		PixelLoaderAdapter pixelLoader2 = new PixelLoaderAdapter(pixelLoader);
		rasterImage.LoadPartialArgb32Pixels(new global::SelneNo.Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height), pixelLoader2);
	}

	public void DrawAll(IRegionRenderer pixelLoader)
	{
		PixelLoaderAdapter pixelLoader2 = new PixelLoaderAdapter(pixelLoader);
		rasterImage.LoadPartialArgb32Pixels(rasterImage.Bounds, pixelLoader2);
	}

	public bool GetIsTransparent()
	{
		return rasterImage != null;
	}

	public void Dispose()
	{
		Cleanup();
	}

	public Guid GetId()
	{
		if (internalId.HasValue)
		{
			return internalId.Value;
		}
		Image container = rasterImage.Container;
		Stream stream = this.stream ?? GetStream();
		// Multipage containers and images without a stream get a random Guid, so two wrappers over
		// the same such image get different Ids.
		if (container is IMultipageImage || stream == null)
		{
			internalId = Guid.NewGuid();
			return internalId.Value;
		}
		// Hashing reads from the start, so the position is saved here and restored afterwards. The
		// stream must support seeking.
		long position = stream.Position;
		stream.Seek(0L, SeekOrigin.Begin);
		using (MD5 mD = MD5.Create())
		{
			// MD5 yields 16 bytes, exactly what the Guid constructor takes, so identical image
			// bytes give identical Ids.
			internalId = new Guid(mD.ComputeHash(stream));
		}
		stream.Position = position;
		return internalId.Value;
	}

	public int HashCodeValue()
	{
		return GetHashCode().GetHashCode();
	}

	private void Cleanup()
	{
		if (disposeableImage)
		{
			if (rasterImage != null)
			{
				rasterImage.Dispose();
				rasterImage = null;
			}
			if (stream != null)
			{
				stream.Dispose();
				stream = null;
			}
		}
	}

	/// <summary>
	/// GIF is never flagged; other formats not listed fall back to a full pixel scan.
	/// </summary>
	private void DetectGrayscale()
	{
		switch (rasterImage.FileFormat)
		{
		case FileFormat.Bmp:
			grayscaleLol = rasterImage.RawDataFormat == PixelDataFormat.Grayscale;
			break;
		case FileFormat.Jpeg:
			grayscaleLol = rasterImage.BitsPerPixel == 8;
			break;
		case FileFormat.Png:
			// PNGs of any bit depth are flagged when their raw format is grayscale.
			grayscaleLol = rasterImage.RawDataFormat.IsGrayscale;
			break;
		default:
			// The manual scan decodes every pixel in the bounds, and its check stops at the first
			// non-gray pixel.
			grayscaleLol = DetectGrayscaleManual();
			break;
		case FileFormat.Gif:
			grayscaleLol = false;
			break;
		}
	}

	private bool DetectGrayscaleManual()
	{
		GrayscaleDetector pixelLoader = new GrayscaleDetector();
		rasterImage.LoadPartialArgb32Pixels(rasterImage.Bounds, pixelLoader);
		return pixelLoader.IsGray();
	}

	private sealed class PixelLoaderAdapter : IPartialArgb32PixelLoader
	{
		private IRegionRenderer renderer;

		public PixelLoaderAdapter(IRegionRenderer renderer)
		{
			this.renderer = renderer;
		}

		public void Process(global::SelneNo.Rectangle pixelsRectangle, int[] pixels, global::SelneNo.Point start, global::SelneNo.Point end)
		{
			// The start and end points are dropped; only the chunk's rectangle and pixels reach
			// the renderer.
			renderer.Draw(pixels, new Rectangle(pixelsRectangle.X, pixelsRectangle.Y, pixelsRectangle.Width, pixelsRectangle.Height));
		}
	}

	private sealed class GrayscaleDetector : IPartialArgb32PixelLoader
	{
		/// <summary>
		/// Set when a non-gray pixel is seen, so later chunks are skipped and the false result
		/// stays.
		/// </summary>
		private bool finished;

		private bool isGray;

		public GrayscaleDetector()
		{
		}

		public bool IsGray()
		{
			return isGray;
		}

		private void SetIsGray(bool value)
		{
			isGray = value;
		}

		public void Process(global::SelneNo.Rectangle pixelsRectangle, int[] pixels, global::SelneNo.Point start, global::SelneNo.Point end)
		{
			if (finished)
			{
				return;
			}
			bool allGray = true;
			for (int i = 0; i < pixels.Length; i++)
			{
				int pixel = pixels[i];
				// Alpha is ignored. 0xFF808080 has red, green and blue all 0x80 and counts as
				// gray, while 0xFF808081 does not.
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				allGray &= red == green && green == blue;
				if (!allGray)
				{
					SetIsGray(false);
					finished = true;
					return;
				}
			}
			// Reached only when this chunk is all gray. If Process is never called, the result
			// stays false.
			SetIsGray(true);
		}
	}
}
