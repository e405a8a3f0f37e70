/// <summary>
/// Byte buffer contract for writing and reading array ranges, exporting content as an array,
/// reporting its length and resetting.
/// </summary>
internal interface IByteBuffer2
{
    void Write(byte[] buffer, int offset, int count);

    void Read(byte[] buffer, int offset, int count);

    byte[] ToArray();

    void Write(byte[] buffer, int offset);

    int GetLength();

    void Reset();
}
