/// <summary>
/// Three constructors feed DocumentLoaderBase: a content item's bytes wrapped in a TwoPartValue, an
/// existing TwoPartValue, or a raw byte array.
/// </summary>
internal sealed class EncodedDocumentLoader : DocumentLoaderBase
{
    public EncodedDocumentLoader(ContentItem2 item, IValueReader reader) : base(new TwoPartValue(item.GetBytes()), reader)
    {
    }

    public EncodedDocumentLoader(TwoPartValue value, IValueReader reader) : base(value, reader)
    {
    }

    public EncodedDocumentLoader(byte[] data, IValueReader reader) : base(data, reader)
    {
    }
}
