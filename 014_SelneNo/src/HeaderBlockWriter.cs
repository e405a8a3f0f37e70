/// <summary>
/// Serialises a block payload into one array: two UTF-8 strings from the string table, a zero byte,
/// the mode byte, the flags byte, two more zero bytes, then the raw pixel bytes. Pixel data must be
/// set before GetPayload runs.
/// </summary>
internal sealed class HeaderBlockWriter : ChecksummedBlock {
    private byte[] pixelData;
    private byte mode;
    private byte flags;
    public HeaderBlockWriter() {
    }
    public byte[] GetPixelData() {
        return pixelData;
    }
    public void SetPixelData(byte[] value) {
        pixelData = value;
    }
    public byte GetMode() {
        return mode;
    }
    public void SetMode(byte value) {
        mode = value;
    }
    public byte GetFlags() {
        return flags;
    }
    public void SetFlags(byte value) {
        flags = value;
    }
    protected override byte[] GetPayload() {
        // The buffer size is exact. BinaryWriter.Write(byte[]) adds no length prefix, and the five
        // single bytes take 5 of the 26 fixed bytes, so the two strings must encode to 21 bytes
        // together. A MemoryStream over a fixed array cannot grow.
        byte[] buffer = new byte[26 + GetPixelData().Length];
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter((System.IO.Stream)new System.IO.MemoryStream(buffer));
        try {
            writer.Write(System.Text.Encoding.UTF8.GetBytes(StringTable.GetString(1522717661)));
            writer.Write(System.Text.Encoding.UTF8.GetBytes(StringTable.GetString(1522717669)));
            writer.Write((byte)0);
            writer.Write(GetMode());
            writer.Write(GetFlags());
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write(GetPixelData());
        } finally {
            ((System.IDisposable)writer).Dispose();
        }
        return buffer;
    }
}
