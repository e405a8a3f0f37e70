/*
 * Sealed PartialLoaderBase that only passes the target loader to its base.
 */
using Aspose.PSD;

internal sealed class PartialRawDataWrapper : PartialLoaderBase
{
    public PartialRawDataWrapper(IPartialRawDataLoader target) : base(target)
    {
    }
}
