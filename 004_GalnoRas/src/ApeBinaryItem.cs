/*
 * Metadata tag holding a binary value; null data is rejected and the bytes are wrapped as its
 * property value.
 */
using GalnoRas.Metadata.Common;

internal sealed class ApeBinaryItem : MetadataTag
{
    public ApeBinaryItem(int offset, int size, string key, byte[] data) : base(offset, size, key, data, DeclarationValueKind.Binary)
    {
        Guard.ThrowIfNull(data, "data");
        propertyValue = new PropertyValue(data);
    }
}
