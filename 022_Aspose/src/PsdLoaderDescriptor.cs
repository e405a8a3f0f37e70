/// <summary>
/// Descriptor for the Psd format that creates a new PsdImage2-based loader on each call. It accepts
/// a stream when PsdImage2.TryReadHeader returns non-null and ignores loadOptions.
/// </summary>
internal sealed class PsdLoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
	public Aspose.PSD.FileFormat SupportedFormat
	{
		get
		{
			return Aspose.PSD.FileFormat.Psd;
		}
	}

	public Aspose.PSD.IImageLoader CreateInstance()
	{
		return new PsdImageLoader2();
	}

	public bool CanLoad(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
	{
		return PsdImage2.TryReadHeader(stream) != null;
	}
}
