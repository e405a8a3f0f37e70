/*
 * Adapts a cached multipage image to the Argb32 pixel and raw-data loader interfaces by forwarding
 * each call to the raster image it resolves. The image is held through a typed weak reference.
 * Only the SerializableImage property takes part in JSON serialization, and on deserialization its
 * setter rebuilds that reference.
 */
using SelneNo;
using SelneNo.Progress;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class CachedMultipageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    protected TypedWeakReference<RasterCachedMultipageImage> cachedImage;
    public CachedMultipageLoader(RasterCachedMultipageImage image)
    {
        cachedImage = new TypedWeakReference<RasterCachedMultipageImage>(image);
    }

    public virtual bool IsRawDataAvailable
    {
        get
        {
            return GetRasterImage().IsRawDataAvailable;
        }
    }

    public virtual RawDataSettings RawDataSettings
    {
        get
        {
            return GetRasterImage().RawDataSettings;
        }
    }

    protected RasterImage GetRasterImage()
    {
        // Each call resolves the image again through the weak reference. The as cast yields null
        // when the returned object is not a RasterImage, and the caller's member access then
        // throws.
        return cachedImage.Target.__n126fbef26bc70aa1151435a9() as RasterImage;
    }

    [JsonProperty]
    private RasterCachedMultipageImage SerializableImage
    {
        get
        {
            // Returns null, instead of dereferencing, when no reference has been set.
            if (cachedImage == null)
            {
                return null;
            }

            return cachedImage.Target;
        }

        set
        {
            cachedImage = new TypedWeakReference<RasterCachedMultipageImage>(value);
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        GetRasterImage().LoadPartialArgb32Pixels(rectangle, pixelLoader);
    }

    public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        GetRasterImage().LoadRawData(area, rawDataSettings, rawDataLoader);
    }
}
