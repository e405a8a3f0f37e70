/*
 * Pixel loader that wraps another loader over a fixed source rectangle. It reports that
 * rectangle's size with its origin moved to 0,0. For each requested area, Process first renders
 * into the shared results buffer using the stored palette, then passes the same buffer and offsets
 * on to the wrapped loader. Construction and the loaded notification are handed to the host object
 * from EmbeddedResourceHost, with this instance as the first argument.
 */
using Aspose.PSD;

internal sealed class PartialPixelLoader : IPartialArgb32PixelLoader, IObjectWithBounds
{
    /// <summary>
    /// Only the width and height of this rectangle are exposed; its position is dropped by Bounds.
    /// </summary>
    private readonly Rectangle _originalBounds;
    private IPartialArgb32PixelLoader _loader;
    private IColorPalette _palette;

    public PartialPixelLoader(RasterImage image, Rectangle sourceBounds, IPartialArgb32PixelLoader loader, IColorPalette palette )
    {
        // Bounds and palette are stored before HandleNewLoader runs, so the host call already sees
        // a fully sized instance.
        this._originalBounds = sourceBounds;
        this._palette = palette;
        this.HandleNewLoader(image, loader);
    }

    public Size Size
    {
        get
        {
            var sourceBounds = this._originalBounds;
            return new Size(sourceBounds.Width, this._originalBounds.Height);
        }
    }

    public Rectangle Bounds
    {
        get
        {
            // The origin is always 0,0, so callers see local coordinates whatever the source
            // rectangle's position.
            return new Rectangle(0, 0, this._originalBounds.Width, this._originalBounds.Height);
        }
    }

    public int Width
    {
        get
        {
            return this._originalBounds.Width;
        }
    }

    public int Height
    {
        get
        {
            return this._originalBounds.Height;
        }
    }

    public void Process(Rectangle area, int[] results, Point resultsOffset, Point destOffset)
    {
        // Rendering fills results before the wrapped loader receives them, so that loader works on
        // the already rendered pixels for this area.
        ImageRenderer.Lookup(this).Render(this, area, results, this._palette, null);
        this._loader.Process(area, results, resultsOffset, destOffset);
    }

    public void RaiseLoaded()
    {
        object[] args = new object[1];
        args[0] = this;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Passes this instance, the image and the wrapped loader to the host as a three-element
    /// argument array.
    /// </summary>
    private void HandleNewLoader(RasterImage image, IPartialArgb32PixelLoader loader)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = image;
        args[2] = loader;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", args);
    }
}
