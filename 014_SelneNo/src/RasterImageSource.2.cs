/*
 * Wraps a RasterImage in an ImageHolder and returns it through apby on each GetImage call. A
 * PixelLoaderHost callback can be stored and read back, and it is null until set.
 */
using SelneNo;

    internal sealed class RasterImageSource
    {
        private readonly ImageHolder<RasterImage> imageHolder;
        private PixelLoaderHost callback;

        public RasterImageSource(RasterImage image)
        {
            imageHolder = new ImageHolder<RasterImage>(image);
        }

        public RasterImage GetImage()
        {
            return imageHolder.apby();
        }

        public PixelLoaderHost GetCallback()
        {
            return callback;
        }

        public void SetCallback(PixelLoaderHost value)
        {
            callback = value;
        }
    }
