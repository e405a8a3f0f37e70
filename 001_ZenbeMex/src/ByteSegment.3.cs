/// <summary>
/// Holds a byte array with a start offset, a length and a short flags value, all set once in the
/// constructor.
/// </summary>
internal sealed class ByteSegment
{
    public readonly byte[] Data;

    public readonly int Offset;

    public readonly int Length;

    public readonly short Flags;

    public ByteSegment(byte[] data,
        int offset, int length, short flags)
    {
        Data = data;
        Offset = offset;
        Length = length;
        Flags = flags;
    }
}
