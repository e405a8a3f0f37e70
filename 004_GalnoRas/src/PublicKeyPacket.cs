/*
 * Models a PGP public key packet. One constructor parses it from a ByteReader, and the other
 * builds a version 4 packet from an algorithm, a time and key material. GetEncodedBytes writes the
 * fields back in the same order that the parsing constructor reads them, and WritePacket passes
 * those bytes to the writer under the PublicKey tag.
 */
using System.IO;
using System;

internal class PublicKeyPacket : CryptoHeaderBase
{
    public DateTime GetCreationTime()
    {
        // The field holds whole seconds, so it is scaled back to milliseconds; a stored 1700
        // becomes 1700000 ms.
        return UnixTime.FromUnixMilliseconds(creationTime * 1000L);
    }

    public ICaptioned GetKeyMaterial()
    {
        return keyMaterial;
    }

    public int GetVersion()
    {
        return version;
    }

    public CipherMode2 GetAlgorithm()
    {
        return algorithm;
    }

    public int GetValidityDays()
    {
        return validDays;
    }

    public byte[] GetEncodedBytes()
    {
        MemoryStream memoryStream = new MemoryStream();
        ByteWriter writer = new ByteWriter(memoryStream);
        writer.WriteByte((byte)version);
        writer.__n33715c6cf43336703cbf4ab5((int)creationTime);
        // Only packets of version 3 or lower carry the two-byte validity field; version 4, which
        // the public constructor always sets, omits it.
        bool flag = version <= 3;
        if (flag)
        {
            writer.__n33715c6cf43336703cbf4ab5((short)validDays);
        }

        writer.WriteByte((byte)algorithm);
        writer.brrm((BlockBase)keyMaterial);
        return memoryStream.ToArray();
    }

    public override void WritePacket(ByteWriter writer)
    {
        writer.brrk(PacketTag.PublicKey, GetEncodedBytes(), true);
    }

    internal PublicKeyPacket(ByteReader reader)
    {
        version = reader.ReadByte();
        // The four bytes are combined big-endian, so 0x00 0x01 0x00 0x02 gives 65538.
        creationTime = (uint)(reader.ReadByte() << 24 | reader.ReadByte() << 16 | reader.ReadByte() << 8 | reader.ReadByte());
        bool flag = version <= 3;
        if (flag)
        {
            validDays = (reader.ReadByte() << 8 | reader.ReadByte());
        }

        algorithm = (CipherMode2)reader.ReadByte();
        // The algorithm byte selects the class that parses the rest of the key material; any value
        // not listed throws IOException.
        switch (algorithm)
        {
            case CipherMode2.RsaGeneral:
            case CipherMode2.RsaEncrypt:
            case CipherMode2.RsaSign:
                keyMaterial = new PgpCompositeData(reader);
                return;
            case CipherMode2.Dsa:
                keyMaterial = new PgpKeySet(reader);
                return;
            case CipherMode2.ElGamalEncrypt:
            case CipherMode2.ElGamalGeneral:
                keyMaterial = new PgpCryptoProvider(reader);
                return;
            default:
                throw new IOException("unknown PGP public key algorithm encountered");
        }
    }

    public PublicKeyPacket(CipherMode2 algorithm, DateTime creationTime, ICaptioned keyMaterial)
    {
        version = 4;
        // Dividing the millisecond value by 1000 drops sub-second parts, so 1999 ms is stored as
        // 1; validDays keeps its default of 0.
        this.creationTime = UnixTime.ToUnixMilliseconds(creationTime) / 1000L;
        this.algorithm = algorithm;
        this.keyMaterial = keyMaterial;
    }

    private int version;

    private long creationTime;

    private int validDays;

    private CipherMode2 algorithm;

    private ICaptioned keyMaterial;
}
