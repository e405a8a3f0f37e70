/// <summary>
/// Plain holder of two separate bytes and a byte array, all public and mutable.
/// </summary>
internal sealed class ByteSegment
{
    public byte FirstByte;

    public byte SecondByte;

    public byte[] Data;

    public ByteSegment()
    {
    }
}
