/*
 * Registers BMP as a loadable format: CanLoad defers to BmpFile's stream check, and CreateInstance
 * returns a new BmpImageLoader on each call.
 */
using Aspose.PSD;
internal sealed class BmpLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public BmpLoaderDescriptor() {
    }
    public FileFormat SupportedFormat {
        get {
            return FileFormat.Bmp;
        }
    }
    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions) {
        return BmpFile.IsBmpStream(stream);
    }
    public IImageLoader CreateInstance() {
        return new BmpImageLoader();
    }
}
