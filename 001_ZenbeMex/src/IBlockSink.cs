/// <summary>
/// A sink that is opened, takes byte arrays, and exposes a buffer and checksum.
/// </summary>
internal interface IBlockSink {
    void Open();
    void Append(byte[] data);
    byte[] GetBuffer();
    byte[] GetChecksum();
}
