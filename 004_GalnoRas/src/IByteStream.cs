/// <summary>
/// Stream-like byte interface with int position and length, byte writes, counted reads, string
/// reading and flushing.
/// </summary>
internal interface IByteStream
{
    string ReadString();

    int GetPosition();

    int GetLength();

    void WriteByte(byte value);

    void WriteBytes(byte[] buffer, int offset, int count);

    int ReadBytes(byte[] buffer, int count);

    void Flush();
}
