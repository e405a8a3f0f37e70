/// <summary>
/// Byte-writing contract with a description, length and position, copying out into an array and
/// flushing.
/// </summary>
internal interface BlockCipher
{
    string Description();
    int Length();
    int Position();
    void WriteByte(byte value);
    void WriteBytes(byte[] data, int offset, int length);
    int CopyTo(byte[] output, int offset);
    void Flush();
}
