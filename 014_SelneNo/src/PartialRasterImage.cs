/*
 * Presents one rectangle of a wrapped ARGB pixel loader as an image. The first load or save call
 * runs EnsureLoaded, which copies the rectangle's pixels into the object ImageData returns, then
 * disposes and drops the wrapped loader. Later pixel calls go through ImageData, and raw-data
 * calls go through whichever of WrappedLoader or rawData is set.
 */
using SelneNo;
using System;

internal class PartialRasterImage : RasterImageLoaderBase, IRasterImageData, IArgbPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelLoaderSource
{
	protected IRasterImageArgb32PixelLoader WrappedLoader;

	private readonly Rectangle bounds;

	private IRasterImageData rawData;

	private readonly object syncRoot = new object();

	public PartialRasterImage(IRasterImageArgb32PixelLoader loader, Rectangle rectangle, IColorPalette palette)
	{
		if (loader == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522712301));
		}
		// Rectangles with zero or negative width or height are rejected before any field is set.
		if (rectangle.Width <= 0 || rectangle.Height <= 0)
		{
			throw new ArgumentException(StringTable.GetString(1522712278), StringTable.GetString(1522712243));
		}

		WrappedLoader = loader;
		bounds = rectangle;
		SetColorPalette(palette);
	}

	public override bool IsRawDataAvailable
	{
		get
		{
			return GetRawDataLoader().IsRawDataAvailable;
		}
	}

	public override RawDataSettings RawDataSettings
	{
		get
		{
			return GetRawDataLoader().RawDataSettings;
		}
	}

	private IRasterImageData ImageData
	{
		get
		{
			object[] arguments = new object[1];
			arguments[0] = this;
			// Execute runs on every access, with this image as the only argument.
			return (IRasterImageData)ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", arguments);
		}
	}

	private IRasterImageRawDataLoader GetRawDataLoader()
	{
		// Once EnsureLoaded has cleared WrappedLoader, this returns rawData, so LoadRawData, which
		// loads first, always reaches rawData.
		IRasterImageRawDataLoader loader = WrappedLoader;
		if (loader == null)
		{
			IRasterImageRawDataLoader fallback = rawData;
			return fallback;
		}
		return loader;
	}

	public void SaveArgb32Pixels(Rectangle rectangle, int[] pixels)
	{
		EnsureLoaded();
		ImageData.SaveArgb32Pixels(rectangle, pixels);
	}

	public override void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader rawDataLoader)
	{
		EnsureLoaded();
		GetRawDataLoader().LoadRawData(rectangle, settings, rawDataLoader);
	}

	public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
	{
		EnsureLoaded();
		ImageData.LoadPartialArgb32Pixels(rectangle, pixelLoader);
	}

	protected override void ReleaseManagedResources()
	{
		((object)WrappedLoader as IDisposable)?.Dispose();
		((object)rawData as IDisposable)?.Dispose();
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Double-checked locking: the outer test skips the lock after the first load, and the inner
	/// one lets only one thread do the copy. The loader is disposed only after ProcessRegion has
	/// read the whole bounds, and setting it to null marks the copy as done.
	/// </summary>
	private void EnsureLoaded()
	{
		if (WrappedLoader != null)
		{
			lock (syncRoot)
			{
				if (WrappedLoader != null)
				{
					PartialLoaderAdapter adapter = new PartialLoaderAdapter(WrappedLoader, new OffsetPixelLoader((IArgbPixelWriter)ImageData));
					RectangleTiler.ProcessRegion(bounds, adapter, null);
					if ((object)WrappedLoader is IDisposable)
					{
						((IDisposable)(object)WrappedLoader).Dispose();
					}

					WrappedLoader = null;
				}
			}
		}
	}
}
