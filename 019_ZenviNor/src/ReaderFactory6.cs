/// <summary>
/// Decodes a blob by wrapping the unchanged byte array in a RawBytesBlock.
/// </summary>
[StringValue]
internal sealed class ReaderFactory6 : IBlobDecoder
{
    public BinaryRecord Decode(byte[] data)
    {
        return new RawBytesBlock(data);
    }
}
