/// <summary>
/// Sink contract that accepts whole arrays, array ranges and long values, plus a Flush that also
/// takes bytes.
/// </summary>
internal interface IByteSink
{
    void Write(byte[] data);

    void Write(long value);

    void Flush(byte[] data);

    void Write(byte[] data, int offset, int count);
}
