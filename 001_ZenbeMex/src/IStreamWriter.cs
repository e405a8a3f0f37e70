/// <summary>
/// Writes a header from cipher parameters and writes byte ranges, and exposes its byte stream.
/// </summary>
internal interface IStreamWriter
{
    void WriteHeader(CipherParameters3 parameters);

    IByteStream GetWriter();

    int WriteBytes(byte[] buffer, int offset, int count);
}
