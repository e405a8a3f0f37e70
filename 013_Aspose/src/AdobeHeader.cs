/// <summary>
/// Holds the four fields of a fixed 12-byte segment payload and converts them to and from bytes.
/// ReadFrom reads a length that counts its own two bytes, reads the rest into a buffer, and accepts
/// it only if it has at least 12 bytes and starts with a fixed five-byte signature. Otherwise it
/// returns null. WriteTo writes a fixed four-byte prefix whose last two bytes give the length 14 (2
/// + 12), then the signature and the fields, each high byte first.
/// </summary>
internal sealed class AdobeHeader {
    private int flags0;
    private int flags1;
    private byte colorTransform;
    private int version;
    public AdobeHeader() {
    }
    public int GetFlags0() {
        return flags0;
    }
    public void SetFlags0(int value) {
        flags0 = value;
    }
    public int GetFlags1() {
        return flags1;
    }
    public void SetFlags1(int value) {
        flags1 = value;
    }
    public byte GetColorTransform() {
        return colorTransform;
    }
    public void SetColorTransform(byte value) {
        colorTransform = value;
    }
    public int GetVersion() {
        return this.version;
    }
    public void SetVersion(int value) {
        this.version = value;
    }
    public static AdobeHeader ReadFrom(JpegSegmentReader reader) {
        AdobeHeader header = new AdobeHeader();
        int length;
        reader.TryReadUInt16(out length);
        if (length < 2) {
            return null;
        }
        // The length includes its own two bytes, so a length of 14 gives a 12-byte buffer. A
        // length of 2 gives an empty buffer, which fails the size check and returns null.
        byte[] data = new byte[length - 2];
        reader.ReadBuffered(data, 0, data.Length);
        if (data.Length >= 12 && data[0] == 65 && data[1] == 100 && data[2] == 111 && data[3] == 98 && data[4] == 101) {
            // Each two-byte field is read high byte first. For example, data[5] = 1 and data[6] =
            // 2 give 258.
            header.SetVersion((data[5] << 8) + data[6]);
            header.SetFlags0((data[7] << 8) + data[8]);
            header.SetFlags1((data[9] << 8) + data[10]);
            header.SetColorTransform(data[11]);
            return header;
        }
        return null;
    }
    public static void WriteTo(System.IO.Stream stream, AdobeHeader header) {
        stream.WriteByte((byte)255);
        stream.WriteByte((byte)238);
        stream.WriteByte((byte)0);
        stream.WriteByte((byte)14);
        byte[] data = new byte[12];
        data[0] = 65;
        data[1] = 100;
        data[2] = 111;
        data[3] = 98;
        data[4] = 101;
        // Only the low 16 bits of each int are written, so values above 65535 lose their upper
        // bits and read back smaller.
        data[5] = (byte)(header.version >> 8);
        data[6] = (byte)header.version;
        data[7] = (byte)(header.flags0 >> 8);
        data[8] = (byte)header.flags0;
        data[9] = (byte)(header.flags1 >> 8);
        data[10] = (byte)header.flags1;
        data[11] = header.colorTransform;
        stream.Write(data, 0, data.Length);
    }
}
