/*
 * Reads and writes a fixed 13-byte record that is emitted as a one-pass-signature packet. The
 * layout is a version byte, an index, a status, flags, an 8-byte timestamp and a one-byte nested
 * flag.
 */
using System.IO;

internal sealed class EncodedRecord : CryptoHeaderBase
{
    private int version;
    private int index;
    private CipherParameters2 status;
    private CipherMode2 flags;
    private long timestamp;
    private int nestedFlag;

    internal EncodedRecord(ByteReader reader)
    {
        this.version = reader.ReadByte();
        this.index = reader.ReadByte();
        this.status = (CipherParameters2) reader.ReadByte();
        this.flags = (CipherMode2) reader.ReadByte();
        // The timestamp arrives most significant byte first, and each byte is shifted into its
        // place.
        this.timestamp |= (long) reader.ReadByte() << 56;
        this.timestamp |= (long) reader.ReadByte() << 48;
        this.timestamp |= (long) reader.ReadByte() << 40;
        this.timestamp |= (long) reader.ReadByte() << 32;
        this.timestamp |= (long) reader.ReadByte() << 24;
        this.timestamp |= (long) reader.ReadByte() << 16;
        this.timestamp |= (long) reader.ReadByte() << 8;
        // The cast to uint keeps the low byte from being sign-extended as it is combined into the
        // long.
        this.timestamp |= (uint) reader.ReadByte();
        this.nestedFlag = reader.ReadByte();
    }

    public EncodedRecord(int index, CipherParameters2 status, CipherMode2 flags, long timestamp, bool isNested)
    {
        // Records built in code always carry version 3.
        this.version = 3;
        this.index = index;
        this.status = status;
        this.flags = flags;
        this.timestamp = timestamp;
        // A nested record stores 0 and any other record stores 1, and Serialize writes that value
        // out unchanged.
        this.nestedFlag = isNested ? 0 : 1;
    }

    public int GetIndex() => this.index;

    public CipherMode2 GetFlags() => this.flags;

    public CipherParameters2 GetStatus() => this.status;

    public long GetTimestamp() => this.timestamp;

    /// <summary>
    /// The body is assembled in a separate buffer so the complete byte array can be passed to
    /// WritePacket in a single call.
    /// </summary>
    public override void Serialize(ByteWriter output) {
        byte[] header = new byte[4];
        header[0] = (byte) this.version;
        header[1] = (byte) this.index;
        header[2] = (byte) this.status;
        header[3] = (byte) this.flags;
        MemoryStream memoryStream = new MemoryStream();
        ByteWriter writer = new ByteWriter((Stream) memoryStream);
        writer.WriteBytes(header);
        writer.WriteLong(this.timestamp);
        writer.WriteByte((byte) this.nestedFlag);
        output.WritePacket(PacketTag.OnePassSignature, memoryStream.ToArray(), true);
    }
}
