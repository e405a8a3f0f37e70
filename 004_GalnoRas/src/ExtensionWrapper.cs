/// <summary>
/// Wraps an ASN.1 collection as an encodable value. FromObject returns an existing wrapper
/// unchanged, returns null for null, and converts anything else through Asn1Collection.GetInstance.
/// GetContent returns the wrapped collection.
/// </summary>
internal sealed class ExtensionWrapper : AsnEncodable
{
    private readonly Asn1Collection sequence;

    private ExtensionWrapper(Asn1Collection collection)
    {
        this.sequence = collection;
    }

    public ExtensionWrapper(ItemList items)
    {
        this.sequence = new NodeSequence(items);
    }

    public static ExtensionWrapper FromObject(object value)
    {
        if (value is ExtensionWrapper)
        {
            return (ExtensionWrapper)value;
        }
        else if (value != null)
        {
            return new ExtensionWrapper(Asn1Collection.GetInstance(value));
        }

        return null;
    }

    public override PdfObject GetContent()
    {
        return this.sequence;
    }
}
