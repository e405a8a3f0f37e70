/// <summary>
/// Moves bytes through a StreamSource. GetBytes reads a header and then the data for its format
/// tag, and SetBytes stores the tag parsed from its input. GetPayload uses both results, so it
/// needs GetBytes and SetBytes to have run first.
/// </summary>
internal sealed class DataBlobWriter : IBinaryContent
{
    protected readonly StreamSource source;
    protected KeyPair header;
    protected FormatTag formatTag;

    public DataBlobWriter(StreamSource container)
    {
        source = container;
    }

    public byte[] GetBytes()
    {
        header = source.Read();

        return source.Read(header.GetFormatTag());
    }

    public void SetBytes(byte[] bytes)
    {
        formatTag = source.Parse(bytes);
    }

    public IBinaryWriter GetPayload()
    {
        return source.Read(header.GetTagKind(), formatTag);
    }
}
