/// <summary>
/// Abstract base that combines the loader factory and descriptor interfaces without adding state;
/// subclasses supply the format, the CanLoad check and both creation methods.
/// </summary>
internal abstract class ImageLoaderDescriptorBase2 : IImageLoaderFactory, SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
	public abstract SelneNo.FileFormat SupportedFormat { get; }

	public abstract bool CanLoad(SelneNo.StreamContainer container, SelneNo.LoadOptions loadOptions);

	public abstract SelneNo.IImageLoader CreateInstance();

	public abstract SelneNo.IImageLoaderDescriptor CreateLoader(SelneNo.StreamContainer container, SelneNo.LoadOptions loadOptions);

	protected ImageLoaderDescriptorBase2()
	{
	}
}
