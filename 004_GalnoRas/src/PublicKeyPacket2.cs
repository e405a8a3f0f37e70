/*
 * Holds a public-key packet: version, 64-bit key id, algorithm and its big-number key material.
 * One constructor parses these fields from a reader in a fixed order; the other builds them from
 * values and always sets version 3. WritePacketBody writes the same fields in the same order into
 * a buffer and emits that buffer as a PublicKey packet, so the parsing and writing orders must
 * stay in step.
 */
using System.IO;

internal sealed class PublicKeyPacket2 : CryptoHeaderBase
{
    private int version;
    private long keyId;
    private CipherMode2 algorithm;
    private BigNumber[] keyMaterial;

    internal PublicKeyPacket2(ByteReader reader)
    {
        version = reader.ReadByte();
        // The eight bytes after the version form the key id, most significant byte first.
        keyId |= (long)reader.ReadByte() << 56;
        keyId |= (long)reader.ReadByte() << 48;
        keyId |= (long)reader.ReadByte() << 40;
        keyId |= (long)reader.ReadByte() << 32;
        keyId |= (long)reader.ReadByte() << 24;
        keyId |= (long)reader.ReadByte() << 16;
        keyId |= (long)reader.ReadByte() << 8;
        keyId |= (uint)reader.ReadByte();
        algorithm = (CipherMode2)reader.ReadByte();
        // RSA kinds read one number and ElGamal kinds read two; any other algorithm byte throws
        // IOException and the parse fails.
        switch (algorithm)
        {
            case CipherMode2.RsaGeneral:
            case CipherMode2.RsaEncrypt:
                keyMaterial = new BigNumber[1]
                {
                    new MpiPacket(reader).GetValue()
                };
                break;
            case CipherMode2.ElGamalEncrypt:
            case CipherMode2.ElGamalGeneral:
                keyMaterial = new BigNumber[2]
                {
                    new MpiPacket(reader).GetValue(),
                    new MpiPacket(reader).GetValue()
                };
                break;
            default:
                throw new IOException("unknown PGP public key algorithm encountered");
        }
    }

    public PublicKeyPacket2(long keyId, CipherMode2 algorithm, BigNumber[] keyMaterial)
    {
        version = 3;
        this.keyId = keyId;
        this.algorithm = algorithm;
        // The array is cloned here and in GetKeyMaterial, so callers can't swap the entries the
        // packet holds, though the number objects themselves are shared.
        this.keyMaterial = (BigNumber[])keyMaterial.Clone();
    }

    public int GetPacketVersion()
    {
        return this.version;
    }

    public long GetKeyId()
    {
        return this.keyId;
    }

    public CipherMode2 GetAlgorithm()
    {
        return this.algorithm;
    }

    public BigNumber[] GetKeyMaterial()
    {
        return (BigNumber[])this.keyMaterial.Clone();
    }

    public override void WritePacketBody(ByteWriter pOut)
    {
        var buffer = new MemoryStream();
        var writer = new ByteWriter(buffer);
        writer.WriteByte((byte)version);
        writer.WriteLong(keyId);
        writer.WriteByte((byte)algorithm);
        // Numbers are written in array order, which the reader reads back in the same order for
        // the one or two values its algorithm expects.
        for (var index = 0; index != keyMaterial.Length; index++)
        {
            MpiPacket.WriteValue(writer, keyMaterial[index]);
        }
        pOut.WritePacket(PacketTag.PublicKey, buffer.ToArray(), true);
    }
}
