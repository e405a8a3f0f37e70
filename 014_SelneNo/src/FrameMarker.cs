/// <summary>
/// Holds a marker index and produces an 8-byte big-endian payload: a fixed 32-bit constant, then
/// the index; index 3 ends in 00 00 00 03.
/// </summary>
internal sealed class FrameMarker : ChecksummedBlock
{
    private int markerIndex;

    public FrameMarker()
    {
    }

    public int GetMarkerIndex()
    {
        return this.markerIndex;
    }

    public void SetMarkerIndex(int value)
    {
        this.markerIndex = value;
    }

    protected override byte[] GetPayload()
    {
        var payload = new byte[8];
        BigEndianConverter.WriteBytesBigEndianUInt32(1732332865u, payload, 0);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this.markerIndex, payload, 4);
        return payload;
    }
}
