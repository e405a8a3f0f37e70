internal sealed partial class ImageSizeCache
{
    /// <summary>
    /// Entries are keyed by the pair of image bytes and crop margins.
    /// </summary>
    private readonly CacheMap<ImageSizeCache.CachedImageSize> cache = new CacheMap<ImageSizeCache.CachedImageSize>();

    public ImageSizeCache()
    {
    }

    /// <summary>
    /// On a miss, the pixel size is measured once and, when any crop margin is positive, cut down
    /// to the size of the cropped rectangle at the origin; it is then stored with the given size.
    /// On a hit only Update(size) runs and the stored pixel size is kept.
    /// </summary>
    public void UpdateCachedSize(byte[] imageBytes, CropMargins crop, System.Drawing.SizeF size)
    {
        ImageSizeCache.CachedImageSize entry = cache.Get(imageBytes, crop);
        if (entry == null) {
            System.Drawing.Size pixelSize = ByteTransform.Create(imageBytes).GetPixelSize();
            if (crop.HasPositive()) {
                System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(System.Drawing.Point.Empty, pixelSize);
                pixelSize = crop.CropRect(bounds).Size;
            }
            entry = new ImageSizeCache.CachedImageSize(size, pixelSize);
            cache.Set(imageBytes, crop, entry);
            return;
        }
        entry.Update(size);
    }

    public double GetCachedHeight(byte[] imageBytes, CropMargins crop)
    {
        ImageSizeCache.CachedImageSize entry = cache.Get(imageBytes, crop);
        // Zero means no entry exists yet for this image and crop.
        if (entry == null) {
            return 0d;
        }
        return entry.GetHeight();
    }

    private sealed partial class CachedImageSize
    {
        private double height;

        private readonly System.Drawing.Size imageSize;

        internal CachedImageSize(System.Drawing.SizeF size, System.Drawing.Size pixelSize)
        {
            imageSize = pixelSize;
            // Height is set to double.MaxValue before the first Update sees the size.
            this.SetHeight(double.MaxValue);
            this.Update(size);
        }
    }
}
