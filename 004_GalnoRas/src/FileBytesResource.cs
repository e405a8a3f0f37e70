/// <summary>
/// Keeps a source path and a byte array, and on each ToBytes call resolves the path to a byte
/// stream and passes both to ByteTransformer.aapw for the result.
/// </summary>
internal sealed class FileBytesResource : IBinarySource
{
    private readonly string _sourcePath;
    private readonly byte[] _content;

    internal FileBytesResource(string sourcePath, byte[] content)
    {
        this._sourcePath = sourcePath;
        this._content = content;
    }

    public byte[] ToBytes()
    {
        IByteStream source = PathResolver2.cdml.cdms(_sourcePath);
        return ByteTransformer.aapw(source, _content);
    }
}
