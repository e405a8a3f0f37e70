/// <summary>
/// Accepts only IcoOptions and creates a new IcoImageCreator on each call.
/// </summary>
internal sealed class IcoImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
    public IcoImageDescriptor(){}

    public SelneNo.FileFormat SupportedFormat => SelneNo.FileFormat.Ico;

    public bool CanCreate(SelneNo.ImageOptionsBase options) =>
                    options is SelneNo.ImageOptions.IcoOptions;

    public SelneNo.IImageCreator CreateInstance() => new IcoImageCreator();
}
