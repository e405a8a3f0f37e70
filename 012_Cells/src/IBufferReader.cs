/// <summary>
/// Contract that reads either as a returned array or into a caller's buffer at an offset.
/// </summary>
internal interface IBufferReader
{
    byte[] ReadAll();

    int ReadInto(byte[] data, int offset);
}
