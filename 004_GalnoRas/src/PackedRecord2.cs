/*
 * Reads and writes a record made of a version byte, a payload-type byte, an EncodedBlock and
 * optional trailing bytes. The reading constructor consumes these fields in the same order that
 * WriteTo emits them, so the two must change together.
 */
using System.IO;

internal sealed class PackedRecord2 : CryptoHeaderBase {
    private int version;
    private EncryptionKind payloadType;
    private EncodedBlock dataStream;
    private readonly byte[] extraBytes;
    public PackedRecord2(ByteReader reader) : base() {
        this.version = reader.ReadByte();
        this.payloadType = (EncryptionKind)reader.ReadByte();
        this.dataStream = new EncodedBlock((Stream)reader);
        this.extraBytes = reader.ayhv();
    }
    /// <summary>
    /// Records built in code always get version 4, whereas records read from a stream keep whatever
    /// version byte they were read with.
    /// </summary>
    public PackedRecord2(EncryptionKind payloadType, EncodedBlock dataStream, byte[] extraBytes) : base() {
        this.version = 4;
        this.payloadType = payloadType;
        this.dataStream = dataStream;
        this.extraBytes = extraBytes;
    }
    public EncryptionKind GetPayloadType() {
        return this.payloadType;
    }
    public EncodedBlock GetDataStream() {
        return this.dataStream;
    }
    public byte[] GetExtraBytes() {
        return this.extraBytes;
    }
    public int GetVersion() {
        return this.version;
    }
    /// <summary>
    /// The body is assembled in memory first so that it can be passed as a single byte array to
    /// brrk under the SymmetricKeyEncryptedSessionKey tag. The casts keep only the low 8 bits of
    /// each value. Trailing bytes are skipped when they are null or empty, so those two cases
    /// serialize identically.
    /// </summary>
    public override void WriteTo(ByteWriter output) {
        MemoryStream buffer = new MemoryStream();
        ByteWriter writer = new ByteWriter(buffer);
        byte[] header = new byte[2];
        header[0] = (byte)this.version;
        header[1] = (byte)this.payloadType;
        writer.__n4328ef7aaae90584c9409034(header);
        writer.brrm(this.dataStream);
        if (this.extraBytes != null && this.extraBytes.Length > 0) {
            writer.__n4328ef7aaae90584c9409034(this.extraBytes);
        }
        output.brrk(PacketTag.SymmetricKeyEncryptedSessionKey, buffer.ToArray(), true);
    }
}
