/// <summary>
/// Byte sink contract: write single bytes or array slices, report text, offset and remaining space,
/// read back a block, and close.
/// </summary>
internal interface ByteWriter3
{
    string Text();

    int Offset();

    int Remaining();

    void WriteByte(byte value);

    void Write(byte[] buffer, int offset, int count);

    int ReadBlock(byte[] buffer, int offset);

    void Close();
}
