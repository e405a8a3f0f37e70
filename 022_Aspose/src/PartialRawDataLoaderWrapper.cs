/*
 * Partial loader that hands the given raw data loader to its base.
 */
using Aspose.PSD;
internal sealed class PartialRawDataLoaderWrapper : PartialLoaderBase
{
	public PartialRawDataLoaderWrapper(IPartialRawDataLoader dataLoader) : base(dataLoader)
	{
	}
}
