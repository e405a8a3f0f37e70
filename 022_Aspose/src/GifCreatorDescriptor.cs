/*
 * Describes GIF creation: it accepts only GifOptions and hands out a new GifImageCreator on each
 * CreateInstance call.
 */
using Aspose.PSD;

internal sealed class GifCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor {
    public GifCreatorDescriptor() {
    }
    public FileFormat SupportedFormat {
        get {
            return FileFormat.Gif;
        }
    }
    public bool CanCreate(ImageOptionsBase options) {
        return options is Aspose.PSD.ImageOptions.GifOptions;
    }
    public IImageCreator CreateInstance() {
        return new GifImageCreator();
    }
}
