/// <summary>
/// Contract that writes byte arrays, either without a position or at a given long position.
/// </summary>
internal interface IByteWriter
{
    void Write(byte[] b);

    void Write(long pos, byte[] data);
}
