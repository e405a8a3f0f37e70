/// <summary>
/// Holds a byte array and a separate length, stored without checks.
/// </summary>
internal sealed class ByteSegment
{
    internal byte[] data;
    internal int length;

    internal ByteSegment(byte[] data, int length)
    {
        this.data = data;
        this.length = length;
    }
}
