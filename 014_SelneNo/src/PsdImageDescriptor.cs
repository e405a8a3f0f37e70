/// <summary>
/// Registers PSD for image creation: it accepts only PsdOptions and returns a new PsdImageCreator
/// for each request.
/// </summary>
internal sealed class PsdImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
	public PsdImageDescriptor(){}

	public SelneNo.FileFormat SupportedFormat
	{
		get
		{
			return SelneNo.FileFormat.Psd;
		}
	}

	public bool CanCreate(SelneNo.ImageOptionsBase a)
	{
		return a is SelneNo.ImageOptions.PsdOptions;
	}

	public SelneNo.IImageCreator CreateInstance()
	{
		return new PsdImageCreator();
	}
}
