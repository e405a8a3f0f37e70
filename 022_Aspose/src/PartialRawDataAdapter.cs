/*
 * Adapts a raw-data callback by passing it straight to PartialLoaderBase.
 */
using Aspose.PSD;

internal sealed class PartialRawDataAdapter : PartialLoaderBase
{
    public PartialRawDataAdapter(IPartialRawDataLoader rawDataLoader) : base(rawDataLoader)
    {
    }
}
