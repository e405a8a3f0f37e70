/// <summary>
/// Decodes byte arrays once Initialize has received a key, and reports a block size.
/// </summary>
internal interface IByteEncoder
{
    void Initialize(byte[] key);

    byte[] Decode(byte[] data);

    int GetBlockSize();
}
