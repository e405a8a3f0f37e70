/// <summary>
/// Registers TGA as a loadable format: CanLoad decides from the stream alone through
/// TgaImageLoader.IsTgaFile and ignores the load options, and each CreateInstance call gives a new
/// loader.
/// </summary>
internal sealed class TgaLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor {
    public TgaLoaderDescriptor() {
    }
    public SelneNo.FileFormat SupportedFormat {
        get {
            return SelneNo.FileFormat.Tga;
        }
    }
    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        return TgaImageLoader.IsTgaFile(stream);
    }
    public SelneNo.IImageLoader CreateInstance() {
        return new TgaImageLoader();
    }
}
