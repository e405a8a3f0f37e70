/// <summary>
/// Disposable, indexed single-byte store: ReadByte returns through an out parameter, WriteByte
/// takes its byte by ref, and Slice yields another stream.
/// </summary>
internal interface IByteStream : System.IDisposable
{
    int GetLength();

    void ReadByte(int index, out byte value);

    void WriteByte(int index, ref byte value);

    void Flush();

    IByteStream Slice();
}
