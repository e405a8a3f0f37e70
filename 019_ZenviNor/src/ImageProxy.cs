/*
 * Wraps a RasterCanvas that is loaded from a stream or file or supplied by the caller, and
 * forwards emptiness, region, render and draw calls to it. The ownsImage flag, set during
 * construction, decides whether disposing the proxy also disposes the wrapped image; images the
 * proxy loads itself are always owned.
 */
using System;
using System.IO;
using ZenviNor;

internal class ImageProxy : DisposableObject, IBoundsHandler, IRegionRenderer
{
    private RasterCanvas image;
    private bool ownsImage;

    public ImageProxy(Stream stream)
    {
        Initialize(CadRasterImage2.Load(stream), true);
    }

    public ImageProxy(string fileName)
    {
        Initialize(CadRasterImage2.Load(fileName), true);
    }

    public ImageProxy(RasterCanvas image, bool ownsImage)
    {
        Initialize(image, ownsImage);
    }

    public RasterCanvas GetImage()
    {
        return image;
    }

    public virtual bool GetIsEmpty()
    {
        return image.GetIsEmpty();
    }

    public RenderOptions6 GetRegion()
    {
        return image.GetRegion();
    }

    public void Render(Rectangle rectangle, RenderOptions6 region, IRenderOptions2 options)
    {
        image.Render(rectangle, region, options);
    }

    public void Draw(Rectangle rectangle, IRegionFiller filler)
    {
        image.Draw(rectangle, filler);
    }

    protected override void ReleaseManagedResources()
    {
        // A caller-supplied image passed with ownsImage false is left for the caller to dispose.
        if (ownsImage)
        {
            image.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private void Initialize(CadRasterImage2 source, bool ownsSource)
    {
        if (source == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923351470));
        }
        try
        {
            // A source that is not a RasterCanvas is rejected. The catch disposes it when it is
            // owned, so the failed construction does not leave it open, and then rethrows.
            RasterCanvas canvas = source as RasterCanvas;
            if (canvas == null)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923411230));
            }
            image = canvas;
            ownsImage = ownsSource;
        }
        catch
        {
            if (ownsSource)
            {
                source.Dispose();
            }
            throw;
        }
    }
}
