/*
 * Thresholds a rectangular region of a raster image. Once processing ends, an image that reports a
 * palette gets a new monochrome palette through threshold dithering, and then an optional
 * completion callback runs. ProcessPixels passes five things to ProcessRegion: the pixel data, the
 * controller from the base processor, the region size, the threshold and the limit.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class MonochromeDitherImage : PartialRasterProcessor
{
	private readonly double threshold;
	private readonly int limit;
	private IStartHandler completionCallback;

	public MonochromeDitherImage(SelneNo.RasterImage image, SelneNo.Rectangle bounds, double threshold) : this(image, bounds, threshold, -1)
	{
	}

	public MonochromeDitherImage(SelneNo.RasterImage image, SelneNo.Rectangle bounds, double threshold, int limit) : base(image, bounds)
	{
		this.threshold = threshold;
		// The three-argument constructor stores -1 as the limit.
		this.limit = limit;
	}

	public IStartHandler GetCompletionCallback()
	{
		return completionCallback;
	}

	public void SetCompletionCallback(IStartHandler callback)
	{
		completionCallback = callback;
	}

	protected override bool NeedsSplitting()
	{
		return true;
	}

	protected override void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> controller)
	{
		ProcessRegion(GetRasterImage().GetPixelData(), controller, GetBounds().Size, threshold, limit);
	}

	protected override void OnComplete()
	{
		// Dithering runs only when the image already reports a palette, and it keeps the image's
		// current bits per pixel.
		IColorPalette pal = GetRasterImage().GetActualPalette();
		if (pal != null)
		{
			pal = ColorPaletteHelper.CreateMonochrome();
			GetRasterImage().Dither(DitheringMethod.ThresholdDithering, GetRasterImage().BitsPerPixel, pal);
		}
		// The callback runs after any dithering and is skipped when none was set.
		IStartHandler callback = GetCompletionCallback();
		if (callback != null)
		{
			callback.Invoke();
		}
	}
}
