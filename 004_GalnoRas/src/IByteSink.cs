/// <summary>
/// Byte sink accepting cipher parameters, single bytes and ranges, with position, text and flush.
/// </summary>
internal interface IByteSink
{
    void Write(ICipherParameters p0);

    string Text();

    int Position();

    void WriteByte(byte p0);

    void WriteBytes(byte[] p0, int p1, int p2);

    int WriteBytesAt(byte[] p0, int p1);

    void Flush();
}
