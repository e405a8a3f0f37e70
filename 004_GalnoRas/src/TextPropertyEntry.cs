/*
 * A string-kind metadata tag that stores its text value as a PropertyValue beside the raw bytes.
 */
using GalnoRas.Metadata.Common;

internal sealed class TextPropertyEntry : MetadataTag
{
    public TextPropertyEntry(int id, int tagType, string name, byte[] rawData, string value) : base(id, tagType, name, rawData, DeclarationValueKind.String)
    {
        this.propertyValue = new PropertyValue(value);
    }
}
