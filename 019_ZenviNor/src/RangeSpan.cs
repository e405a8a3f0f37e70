/// <summary>
/// An IBufferTransform that stores a PngHeader3 with a start position and a length, all fixed at
/// construction.
/// </summary>
internal sealed class RangeSpan : IBufferTransform
{
    private readonly int _start;

    private readonly PngHeader3 _header;

    private readonly int _length;

    public RangeSpan(PngHeader3 header, int start, int length)
    {
        _header = header;
        _start = start;
        _length = length;
    }
}
