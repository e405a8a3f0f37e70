/// <summary>
/// Helper class to store the header and the parts of a data block
/// </summary>
internal sealed class SectionedBytes
{
    public BlockHeader header;
    public byte[] leadingBytes;
    public byte[] middleBytes;
    public byte[] trailingBytes;

    /// <summary>
    /// Splits data into three parts: bytes 10 to DHTStart, DHTStart to EndOffset, and EndOffset to
    /// the end. With DHTStart 30, EndOffset 100 and length 120, the parts are 20, 70 and 20 bytes.
    /// </summary>
    public SectionedBytes(byte[] data)
    {
        header = new BlockHeader(data);

        if (header.NumberOfComponents != 3)
            throw new System.InvalidOperationException(StringTable.DecodeString(2109475609) + header.NumberOfComponents);
        // These checks keep all three lengths non-negative and every copy inside data. The first
        // 10 bytes are never copied.
        if (header.DHTStart < 10 || header.EndOffset <= header.DHTStart || header.EndOffset > data.Length)
            throw new System.InvalidOperationException(StringTable.DecodeString(2109475669));

        leadingBytes = new byte[header.DHTStart - 10];
        middleBytes = new byte[header.EndOffset - header.DHTStart];
        trailingBytes = new byte[data.Length - header.EndOffset];

        System.Buffer.BlockCopy(data, 10, leadingBytes, 0, leadingBytes.Length);
        System.Buffer.BlockCopy(data, header.DHTStart, middleBytes, 0, middleBytes.Length);
        System.Buffer.BlockCopy(data, header.EndOffset, trailingBytes, 0, trailingBytes.Length);
    }
}
