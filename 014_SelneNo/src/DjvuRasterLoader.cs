/*
 * Serves ARGB32 pixels for a DjVu page from an int array that has already been decoded.
 * LoadPartialArgb32Pixels wraps the pixels, the row width, the requested rectangle and the
 * caller's callback in a PartialPixelLoader. RectangleTiler.ProcessRegion then drives that loader,
 * with the page's ParentImage passed along. Raw data is not offered: IsRawDataAvailable is false,
 * RawDataSettings is null and LoadRawData throws.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Djvu;

[Configuration(FormatKind.Binary)]
internal sealed class DjvuRasterLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
	[Serialized]
	private int width;

	[Serialized]
	private int height;

	[Serialized]
	private int[] pixels;

	[Serialized]
	private DjvuPage page;

	[DefaultConstructor]
	private protected DjvuRasterLoader()
	{
	}

	public DjvuRasterLoader(int width, int height, int[] pixels, DjvuPage page)
	{
		this.width = width;
		this.height = height;
		this.pixels = pixels;
		this.page = page;
	}

	public bool IsRawDataAvailable
	{
		get
		{
			return false;
		}
	}

	public RawDataSettings RawDataSettings
	{
		get
		{
			return null;
		}
	}

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
	{
		IPixelSource source = new DjvuRasterLoader.PartialPixelLoader(this.pixels, this.width, rectangle, partialPixelLoader);
		RectangleTiler.ProcessRegion(rectangle, source, this.page.ParentImage);
	}

	public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
	{
		// Callers are told no raw data exists, so this path is not expected to be used and rejects
		// every call.
		throw new NotSupportedException();
	}

	[Configuration(FormatKind.Binary)]
	private sealed class PartialPixelLoader : IPixelSource
	{
		[Serialized]
		private int[] pixels;

		[Serialized]
		private int width;

		[Serialized]
		private IPartialArgb32PixelLoader loader;

		[Serialized]
		private Rectangle region;

		[DefaultConstructor]
		private protected PartialPixelLoader()
		{
		}

		public PartialPixelLoader(int[] pixels, int width, Rectangle region, IPartialArgb32PixelLoader loader)
		{
			this.pixels = pixels;
			this.width = width;
			this.loader = loader;
			this.region = region;
			// pixels.Length is read here, so a null pixel array fails at construction rather than
			// during tiling; the array and width are then checked together by ValidateTiling.
			DjvuHelpers.ValidateTiling(pixels.Length, width);
		}
	}
}
