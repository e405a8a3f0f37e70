/// <summary>
/// Named byte sink with a counted Write and a whole-array WriteAll, both returning int, plus Flush.
/// </summary>
internal interface IByteBuffer
{
    void Flush();

    string GetName();

    int Write(byte[] buffer, int count);

    int WriteAll(byte[] buffer);
}
