/// <summary>
/// Image loader that builds an OdgImage directly from the given stream and load options.
/// </summary>
internal sealed class OdgImageLoader : SelneNo.IImageLoader
{
	public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
	{
		return new SelneNo.FileFormats.OpenDocument.OdgImage(stream, loadOptions);
	}
}
