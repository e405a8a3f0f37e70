/// <summary>
/// Byte-ordered reader subclass sharing one static encoding with derived types.
/// </summary>
internal class TextEncodingBase : ByteOrderedReader
{
    private static readonly byte[] sharedBytes;
    
    protected static readonly System.Text.Encoding sharedEncoding;
}
