/*
 * Presents an ilc image as a 32-bit raster surface. Palette access forwards to the image. Draw and
 * Layout each build a fresh ImageCopier over the image, with Draw tiling through TileWriter2 and
 * Layout copying pixels into the given array. The content source is held only weakly, so once it
 * is collected Draw passes null to the tile writer.
 */
using ZenviNor;
using System;

internal sealed partial class PaletteBitmap : DisposableObject, IRasterSurface2, ILayoutWriter, IBoundsHandler, IRegionRenderer, IPaletteHolder
{
    private readonly ilc image;
    private readonly WeakReference source;

    internal PaletteBitmap(ilc eldeTix, IContentSource stateObject)
    {
        image = eldeTix;
        source = new WeakReference(stateObject);
    }

    /// <summary>
    /// Always reports 32 bits per pixel, regardless of the wrapped image.
    /// </summary>
    public int GetBitsPerPixel()
    {
        return 32;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IColorPalette GetPalette()
    {
        return image.__nd605fd62b7be4e29af712876();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPalette(IColorPalette value)
    {
        image.__n829a2c95e488e2d3626d83ca(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        return false;
    }

    public void Draw(Rectangle rect, IRegionFiller filler)
    {
        ImageCopier copier = new ImageCopier(true, image);
        RectangleDrawer drawer = new RectangleDrawer(copier.CreateSplitter(), filler);
        TileWriter2.WriteTiles(rect, drawer, (IContentSource)source.Target);
    }

    public void Layout(Rectangle rect, int[] colors)
    {
        ImageCopier copier = new ImageCopier(true, image);
        copier.CopyPixels(rect, colors);
    }

    protected override void ReleaseManagedResources()
    {
        // The image is owned by this object and is disposed before base cleanup runs.
        image.Dispose();
        base.ReleaseManagedResources();
    }
}
