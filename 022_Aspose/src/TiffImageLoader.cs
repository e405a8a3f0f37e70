/*
 * Opens a TIFF stream by creating a reader for the container through TiffReaderFactory, passing
 * the reader and the load options to LoadTiff, and wrapping the result in an ImageWrapper.
 * BitmapPage keeps a bitmap together with its image context.
 */
using Aspose.PSD;

internal sealed partial class TiffImageLoader : IImageLoader
{
    public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        var tiffReader = TiffReaderFactory.CreateReader(streamContainer, true);

        return new ImageWrapper(LoadTiff(streamContainer, tiffReader, loadOptions));
    }

    private sealed partial class BitmapPage : BitmapImageBase, IPixelRegion, IMetadataHolder
    {
        private readonly System.Drawing.Bitmap bitmap;

        private readonly ImageContext2 context;

        public BitmapPage(System.Drawing.Bitmap bitmap, ImageContext2 context)
        {
            this.bitmap = bitmap;
            this.context = context;
        }
    }
}
