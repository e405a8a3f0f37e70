/*
 * Presents a palette-based surface as a 32-bit raster target. The constructor builds and prepares
 * the surface, and disposal releases it; palette calls pass straight through to it. Map keeps the
 * canvas and returns this object when RasterCheck supports the canvas, otherwise it returns a
 * PaletteBitmap over the same surface. Draw therefore depends on Map having set the canvas first.
 */
using System;
using ZenviNor;
internal sealed partial class IndexedColorBitmap : DisposableObject, IMapper, IRasterSurface2, ILayoutWriter, IBoundsHandler, IRegionRenderer, IPaletteHolder
{
	private readonly ilc surface;

	private RasterCanvas canvas;

	internal IndexedColorBitmap(int v, int v_2, IColorPalette v_3, CacheNode v_4)
	{
		ilc vn = new ilc(v, v_2, v_4);
		vn.SetPalette(v_3);
		surface = vn;
		surface.bvbu();
	}

	public int GetBitsPerPixel()
	{
		return 32;
	}

	public IColorPalette GetPalette()
	{
		IndexedColorBitmap obj = this;
		return obj.surface.GetPalette();
	}

	public void SetPalette(IColorPalette v)
	{
		IndexedColorBitmap obj = this;
		obj.surface.SetPalette(v);
	}

	public bool GetIsEmpty()
	{
		return false;
	}

	public IRasterSurface2 Map(RasterCanvas v)
	{
		if (RasterCheck.IsSupported(v))
		{
			canvas = v;
			return this;
		}
		return new PaletteBitmap(surface, v);
	}

	public void Draw(Rectangle v, IRegionFiller v_2)
	{
		ImageCopier hv = new ImageCopier(false, surface);
		// Fillers that also clip are wrapped in a BufferedSurface and the rest in a
		// CachedPixelLoader, both over the mapped canvas.
		IClipper clipper = v_2 as IClipper;
		IRegionFiller v_4;
		if (clipper != null)
		{
			v_4 = new BufferedSurface(canvas, clipper);
		}
		else
		{
			v_4 = new CachedPixelLoader(canvas, v_2);
		}
		try
		{
			RectangleDrawer v_6 = new RectangleDrawer(hv.CreateSplitter(), v_4);
			TileWriter2.WriteTiles(v, v_6, canvas);
		}
		finally
		{
			if (v_4 is IDisposable)
			{
				((IDisposable)v_4).Dispose();
			}
		}
	}

	public void Layout(Rectangle v, int[ ] v_2)
	{
		bool c = false;
		IndexedColorBitmap obj = this;
		ImageCopier v_3 = new ImageCopier(c, obj.surface);
		Rectangle v2 = v;
		int[ ] array = v_2;
		v_3.CopyPixels(v2, array);
	}

	protected override void ReleaseManagedResources()
	{
		surface.Dispose();
		base.ReleaseManagedResources();
	}
}
