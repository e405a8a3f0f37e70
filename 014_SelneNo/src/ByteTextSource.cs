using System.Text;

/// <summary>
/// Text source over an array of bytes.
/// </summary>
internal sealed class ByteTextSource : EncodedBytes
{
    public ByteTextSource(byte[] data) : base(data)
    {
    }

    public ByteTextSource(byte[] data, Encoding encoding) : base(data, encoding)
    {
    }
}
