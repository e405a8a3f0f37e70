/// <summary>
/// Record holding one color index. Its payload is five bytes: a fixed four-byte big-endian tag,
/// then the low byte of the index, so an index of 300 is stored as 44.
/// </summary>
internal sealed class ColorIndexRecord : RecordHandlerBase {
    private int colorIndex;

    public ColorIndexRecord() {
    }

    public int GetColorIndex() {
        return colorIndex;
    }

    public void SetColorIndex(int value) {
        colorIndex = value;
    }

    protected override byte[] GetPayload() {
        byte[] payload = new byte[5];
        BigEndianConverter.WriteBytesBigEndianUInt32(1649100612u, payload, 0);
        payload[4] = (byte)colorIndex;
        return payload;
    }
}
