/*
 * Holds a payload with flags and version bytes and builds the block's bytes from them. The layout
 * is the four-byte ASCII tags MIFF and IMG1, a zero byte, the flags, the version, two zero bytes,
 * then the payload.
 */
using System.IO;

internal sealed class HeaderBlock : SerializableBlock
{
    private byte[] payload;
    private byte flags;
    private byte version;

    public byte[] GetPayload2() => this.payload;

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    public byte GetFlags() => this.flags;

    public void SetFlags(byte value)
    {
        this.flags = value;
    }

    public byte GetVersion() => this.version;

    public void SetVersion(byte value)
    {
        this.version = value;
    }

    protected override byte[] GetPayload()
    {
        // The buffer is the payload length plus 26 bytes. Only 13 header bytes come before the
        // payload, so the bytes after it stay zero.
        byte[] buffer = new byte[26 + this.GetPayload2().Length];
        using (BinaryWriter binaryWriter = new BinaryWriter(new MemoryStream(buffer)))
        {
            binaryWriter.Write(System.Text.Encoding.UTF8.GetBytes("MIFF"));
            binaryWriter.Write(System.Text.Encoding.UTF8.GetBytes("IMG1"));
            binaryWriter.Write((byte)0);
            binaryWriter.Write(this.GetFlags());
            binaryWriter.Write(this.GetVersion());
            binaryWriter.Write((byte)0);
            binaryWriter.Write((byte)0);
            binaryWriter.Write(this.GetPayload2());
        }
        return buffer;
    }
}
