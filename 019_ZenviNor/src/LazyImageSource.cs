/*
 * Wraps another RasterCanvas in an IndexedColorBitmap of a fixed size and routes pixel writes and
 * palette changes into that bitmap. The constructor maps the bitmap onto the given source. When
 * that source is non-null, SetUserData is then called with its root parent; this builds a fresh
 * bitmap mapped to this canvas and replaces loadedImage.
 */
using System;

using ZenviNor;

internal sealed partial class LazyImageSource : RasterCanvas
{
	internal LazyImageSource(RasterCanvas source, int width, int height)
	{
		this.pixelWidth = width;
		this.pixelHeight = height;
		this.AttachSource(source);
	}

	private void AttachSource(RasterCanvas source)
	{
		IRasterSurface2 surface = null;
		try
		{
			// Width and height must already be stored before this runs, which is why the
			// constructor assigns them before calling AttachSource.
			IndexedColorBitmap bitmap = new IndexedColorBitmap(this.pixelWidth, this.pixelHeight, this.GetPalette(), this.GetMemoryStrategy());
			surface = bitmap;
			// surface holds the bitmap before Map is called, so a failing Map still disposes it in
			// the catch block before the exception is rethrown.
			surface = bitmap.Map(source);
			this.loadedImage = surface;
			this.AttachDataSource(this.loadedImage);
			if (source != null)
			{
				this.AttachRootSource(source);
			}
		}
		catch
		{
			if (surface is IDisposable)
			{
				((IDisposable)surface).Dispose();
			}
			throw;
		}
	}

	public override int GetDpiX()
	{
		return this.pixelWidth;
	}

	public override int GetDpiY()
	{
		return this.pixelHeight;
	}

	public override int Depth()
	{
		return 32;
	}

	protected override void WritePixelBlock(Rectangle bounds, int[] values)
	{
		this.loadedImage.Layout(bounds, values);
	}

	protected override void OnPaletteChanged(IColorPalette colorPalette, IColorPalette rawColorPalette)
	{
		// The inner bitmap receives the raw palette before the base class handles the change.
		this.loadedImage.SetPalette(rawColorPalette);
		base.OnPaletteChanged(colorPalette, rawColorPalette);
	}

	internal override void SetUserData(object source)
	{
		// An EntityAppearance is replaced by its tag, so the base class stores the tag rather than
		// the wrapper.
		if (source is EntityAppearance)
		{
			source = ((EntityAppearance)source).GetTag();
		}
		base.SetUserData(source);
		IRasterSurface2 surface = null;
		try
		{
			surface = new IndexedColorBitmap(this.pixelWidth, this.pixelHeight, this.GetPalette(), this.GetMemoryStrategy());
			surface = ((IndexedColorBitmap)surface).Map(this);
			this.loadedImage = surface;
			this.AttachDataSource(this.loadedImage);
		}
		catch
		{
			if (surface is IDisposable)
			{
				((IDisposable)surface).Dispose();
			}
			throw;
		}
	}

	private void AttachRootSource(CadRasterImage2 sourceCached)
	{
		object rootSource = HierarchyHelper.GetRootParent(sourceCached);
		this.SetUserData(rootSource);
	}
}
