/// <summary>
/// Mutable holder for bitstream decoding: a byte buffer, a bit accumulator and counters, range and
/// marker values, a stream position and status flags, none of which the constructor sets.
/// </summary>
internal sealed class BitstreamState
{
    private uint code;
    private BitDecoder decoder;
    private byte[] buffer;
    private uint bitBuffer;
    private uint bitCount;
    private uint codeValue;
    private uint codeLength;
    private uint markerValue;
    private uint bytePosition;
    private uint byteCount;
    private uint rangeLow;
    private uint rangeHigh;
    private uint rangeSize;
    private uint carry;
    private int bitPosition;
    private long streamPosition;
    private bool isMarkerFound;
    private bool isEndOfStream;
    private bool hasError;
    /// <summary>
    /// The only field that starts as true instead of its default.
    /// </summary>
    private bool isFirstRead = true;
    public BitstreamState()
    {
    }
}
