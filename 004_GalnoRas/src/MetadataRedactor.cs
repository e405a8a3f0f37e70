/*
 * Abstract base for redacting one metadata item, holding the item, its XMP value and a list of
 * child redactors that starts empty; subclasses supply Redact. The item can be swapped through
 * SetItem, while the XMP value and the list reference are fixed after construction, though the
 * list's contents can still change through Children.
 */
using System.Collections.Generic;
using DraneZo;
using GalnoRas.Redaction.Integration;

internal abstract class MetadataRedactor
{
    private MetadataItem item;
    private XmpValue xmpValue;
    private List<MetadataRedactor> children;

    protected MetadataRedactor(MetadataItem metadataItem, XmpValue xmpValue)
    {
        SetItem(metadataItem);
        SetXmpValue(xmpValue);
        SetChildren(new List<MetadataRedactor>());
    }

    public abstract void Redact(MetadataItem metadataItem);

    public virtual string GetDictionaryKey()
    {
        return Item().DictionaryKey;
    }

    public MetadataItem Item()
    {
        return item;
    }

    public void SetItem(MetadataItem value)
    {
        item = value;
    }

    public XmpValue XmpValue()
    {
        return xmpValue;
    }

    private void SetXmpValue(XmpValue value)
    {
        xmpValue = value;
    }

    public List<MetadataRedactor> Children()
    {
        return children;
    }

    private void SetChildren(List<MetadataRedactor> value)
    {
        children = value;
    }
}
