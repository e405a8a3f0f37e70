/// <summary>
/// Registers TGA as a creatable format: CanCreate accepts only TgaOptions, and CreateInstance
/// returns a new TgaImageCreator on each call.
/// </summary>
internal sealed class TgaCreatorDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor {
    public TgaCreatorDescriptor() {
    }
    public SelneNo.FileFormat SupportedFormat {
        get {
            return SelneNo.FileFormat.Tga;
        }
    }
    public bool CanCreate(SelneNo.ImageOptionsBase options) {
        return options is SelneNo.ImageOptions.TgaOptions;
    }
    public SelneNo.IImageCreator CreateInstance() {
        return new TgaImageCreator();
    }
}
