/// <summary>
/// Writes whole byte arrays, raw arrays, a slice given by offset and count, or a long.
/// </summary>
internal interface IBufferWriter3
{
    void WriteBuffer(byte[] buffer);

    void WriteLong(long value);

    void WriteRaw(byte[] buffer);

    void WriteSlice(byte[] buffer, int offset, int count);
}
