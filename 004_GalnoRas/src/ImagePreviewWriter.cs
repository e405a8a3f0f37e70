/*
 * Renders one image as a preview into a stream, in PNG, BMP or JPEG. WMF and EMF images are
 * rasterized onto a transparent page sized from the image or from the preview options. Raster
 * images are saved as they are and then passed to ResizeStream. The global cache settings are
 * switched to the preview's disk cache only for the length of one render.
 */
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Metadata.Options;
using System.IO;

internal class ImagePreviewWriter : PreviewGenerator4
{
	private readonly Image sourceImage;

	/// <summary>
	/// Uses the same resolution on both axes, and is applied only when HasResolution() is true.
	/// </summary>
	protected ResolutionSetting DpiSettings;

	public ImagePreviewWriter(PreviewOptions options, Image image)
		: base(options)
	{
		sourceImage = image;
		DpiSettings = new ResolutionSetting
		{
			VerticalResolution = options.Resolution,
			HorizontalResolution = options.Resolution
		};
	}

	/// <summary>
	/// An image preview always has exactly one page, so the page number given to the render method
	/// is never read.
	/// </summary>
	protected override int GetPageCount()
	{
		return 1;
	}

	protected override void __n0c09af9a175a4fb1efbe1fc0(int pageNumber, Stream output)
	{
		// The SelneNo cache settings are process-wide, so the current ones are kept here
		// and put back after this preview renders with its own disk-only cache.
		CacheType cacheType = Cache.CacheType;
		string cacheFolder = Cache.CacheFolder;
		int maxDiskSpaceForCache = Cache.MaxDiskSpaceForCache;
		int maxMemoryForCache = Cache.MaxMemoryForCache;
		try
		{
		Cache.CacheType = CacheType.CacheOnDiskOnly;
		Cache.CacheFolder = GetPreviewOptions().CacheFolder;
		Cache.MaxDiskSpaceForCache = GetPreviewOptions().MaxDiskSpaceForCache;
		Cache.MaxMemoryForCache = GetPreviewOptions().MaxMemoryForCache;
		using (ImageOptionsBase imageOptionsBase = CreateImageOptions())
		{
			if (sourceImage is SelneNo.FileFormats.Wmf.WmfImage)
			{
				imageOptionsBase.VectorRasterizationOptions = new WmfRasterizationOptions
				{
					BackgroundColor = Color.Transparent,
					PageWidth = sourceImage.Width,
					PageHeight = sourceImage.Height
				};
			}
			else if (sourceImage is SelneNo.FileFormats.Emf.EmfImage)
			{
				imageOptionsBase.VectorRasterizationOptions = new EmfRasterizationOptions
				{
					BackgroundColor = Color.Transparent,
					PageWidth = sourceImage.Width,
					PageHeight = sourceImage.Height
				};
			}
			// The preview's width and height replace the image's own size only for metafiles,
			// since raster output is sized afterwards by ResizeStream.
			if (imageOptionsBase.VectorRasterizationOptions != null && HasDimensions())
			{
				imageOptionsBase.VectorRasterizationOptions.PageWidth = GetPreviewOptions().Width;
				imageOptionsBase.VectorRasterizationOptions.PageHeight = GetPreviewOptions().Height;
			}
			if (HasResolution())
			{
				imageOptionsBase.ResolutionSettings = DpiSettings;
			}
			sourceImage.Save(output, imageOptionsBase);
			// No rasterization options means a raster source, and its saved output still has to be
			// resized.
			if (imageOptionsBase.VectorRasterizationOptions == null)
			{
				ResizeStream(output);
			}
		}
		}
		finally
		{
			Cache.CacheType = cacheType;
			Cache.CacheFolder = cacheFolder;
			Cache.MaxDiskSpaceForCache = maxDiskSpaceForCache;
			Cache.MaxMemoryForCache = maxMemoryForCache;
		}
	}

	protected ImageOptionsBase CreateImageOptions()
	{
		// Any format other than PNG or BMP falls through to JPEG.
		switch (GetPreviewOptions().PreviewFormat)
		{
		case PreviewOptions.PreviewFormats.PNG:
			return new PngOptions();
		case PreviewOptions.PreviewFormats.BMP:
			return new BmpOptions();
		default:
			return new JpegOptions();
		}
	}
}
