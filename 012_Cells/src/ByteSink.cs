/// <summary>
/// Declares configuration with a signing flag and parameters, byte appending singly or by range,
/// and Sign, Verify and Finish.
/// </summary>
internal interface ByteSink
{
    string Description();
    void Configure(bool forSigning, CipherParameters parameters);
    void AppendByte(byte value);
    void AppendBytes(byte[] data, int offset, int length);
    byte[] Sign();
    bool Verify(byte[] signature);
    void Finish();
}
