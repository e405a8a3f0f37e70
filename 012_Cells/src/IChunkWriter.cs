/// <summary>
/// Contract that writes byte arrays, byte ranges and long values, plus a Flush that takes a byte
/// array.
/// </summary>
internal interface IChunkWriter
{
    void Write(byte[] value);

    void Write(long value);

    void Flush(byte[] value);

    void Write(byte[] buffer, int index, int count);
}
