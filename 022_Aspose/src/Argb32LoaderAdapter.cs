/*
 * Adapts an image's partial ARGB32 loading to IRegionSetter: each SetRegion call asks the wrapped
 * image to load that rectangle's pixels into the stored partial loader.
 */
using Aspose.PSD;

internal sealed class Argb32LoaderAdapter : IRegionSetter
{
    
    private readonly IRasterImageArgb32PixelLoader _image;
    
    private readonly IPartialArgb32PixelLoader _partialLoader;
    public Argb32LoaderAdapter(IRasterImageArgb32PixelLoader image, IPartialArgb32PixelLoader partialLoader)
    {
        this._image = image;
        this._partialLoader = partialLoader;
    }
    
    public void SetRegion(Rectangle rectangle)
    {
        _image.LoadPartialArgb32Pixels(rectangle, _partialLoader);
    }
}
