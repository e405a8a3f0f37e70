/*
 * Wraps a raster surface whose content comes from a source that is copied in lazily. Bind sets the
 * surface first. The first Layout, Render or Draw then tiles the pending source into the surface
 * over the fixed bounds, disposes the source and drops it. Until that happens, emptiness and
 * region queries are answered by the pending source.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class LazyRasterProxy : DisposableObject, IRasterSurface2, ILayoutWriter, IBoundsHandler, IRegionRenderer, IPaletteHolder
{
	private readonly Rectangle bounds;
	private readonly IndexedColorBitmap bitmap;
	/// <summary>
	/// Non-null until the first flush; afterwards every call goes to surface.
	/// </summary>
	private IBoundsHandler pendingSource;
	private IRasterSurface2 surface;
	private readonly object syncRoot = new object();

	[SpecialName]
	public bool GetIsEmpty()
	{
		return GetActiveRenderer().GetIsEmpty();
	}

	[SpecialName]
	public RenderOptions6 GetRegion()
	{
		return GetActiveRenderer().GetRegion();
	}

	[SpecialName]
	public IColorPalette GetPalette()
	{
		return surface.GetPalette();
	}

	[SpecialName]
	public void SetPalette(IColorPalette value)
	{
		surface.SetPalette(value);
	}

	private IRegionRenderer GetActiveRenderer()
	{
		IRegionRenderer pending = pendingSource;
		// The pending source wins while it is present, so queries made before a flush don't
		// trigger copying.
		return pending ?? surface;
	}

	public void Bind(RasterCanvas canvas)
	{
		if (canvas == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923677603));
		}
		// Surface is assigned only here, so Bind must come before palette access and any flush.
		surface = bitmap.Map(canvas);
	}

	public void Layout(Rectangle rect, int[] values)
	{
		FlushPending();
		surface.Layout(rect, values);
	}

	public void Render(Rectangle rect, RenderOptions6 options, IRenderOptions2 renderOptions)
	{
		FlushPending();
		GetActiveRenderer().Render(rect, options, renderOptions);
	}

	public void Draw(Rectangle rect, IRegionFiller filler)
	{
		FlushPending();
		surface.Draw(rect, filler);
	}

	protected override void ReleaseManagedResources()
	{
		// Disposes the pending source too, which covers the case where it was never flushed.
		IDisposable disposable = pendingSource as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		disposable = surface as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private void FlushPending()
	{
		// Unlocked fast path; the check is repeated under the lock so only one caller copies.
		if (pendingSource == null)
		{
			return;
		}
		lock (syncRoot)
		{
			if (pendingSource != null)
			{
				// OffsetRenderer wraps the surface as the destination for tiles read from the
				// pending source.
				RectangleDrawer source = new RectangleDrawer(pendingSource, new OffsetRenderer(surface));
				TileWriter2.WriteTiles(bounds, source, null);
				if (pendingSource is IDisposable)
				{
					((IDisposable)pendingSource).Dispose();
				}
				// Clearing the field makes later flushes return at once.
				pendingSource = null;
			}
		}
	}

	public LazyRasterProxy(IndexedColorBitmap mapper, IBoundsHandler source, Rectangle area)
	{
		if (mapper == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923677551));
		}
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923677594));
		}
		// A width or height of zero or less is rejected.
		if (area.Width <= 0 || area.Height <= 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923677589), ResourceStrings2.GetString(-923677624));
		}
		bitmap = mapper;
		pendingSource = source;
		bounds = area;
	}
}
