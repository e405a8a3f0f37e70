using Aspose.PSD;

/// <summary>
/// Base class for image sources that read pixel regions and keep their metadata.
/// </summary>
internal abstract partial class ImageSourceBase : BitmapImageBase, IPixelRegion, IMetadataHolder
{
	private Cache metadata;

	public abstract void ReadRegion(Rectangle rectangle);

	public abstract ulong GetBufferSize();

	protected ImageSourceBase()
	{
	}

	protected ImageSourceBase(Cache cache)
	{
		// Passes the cache to Metadata; the parameterless constructor skips this step.
		Metadata(cache);
	}
}
