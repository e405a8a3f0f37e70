/// <summary>
/// Declares a reader that is bound to CipherParameters4 and fills a caller's byte array over an
/// offset and count range.
/// </summary>
internal interface IBufferReader
{
    void Bind(CipherParameters4 parameters);
    ByteWriter3 GetBufferRef();
    int ReadBuffer(byte[] buffer, int offset, int count);
}
