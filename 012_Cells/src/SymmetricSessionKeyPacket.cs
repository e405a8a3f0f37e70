/// <summary>
/// Holds a session key packet of the SymmetricKeyEncryptedSessionKey tag: a version byte, an
/// algorithm byte, key material and trailing bytes. Parsing reads these fields in that order, and
/// the second constructor fixes the version at 4. WriteTo builds the body in the same order in
/// memory and then hands it to the writer under that tag.
/// </summary>
internal sealed class SymmetricSessionKeyPacket : Packet
{
    private int version;
    private KeyHandle algorithm;
    private KeyMaterial keyData;
    private readonly byte[] trailer;

    public SymmetricSessionKeyPacket(PacketReader2 reader)
    {
        version = reader.ReadByte();
        algorithm = (KeyHandle)reader.ReadByte();
        keyData = new KeyMaterial(reader);
        // The bytes returned by pfu after the key material are kept as the trailer.
        trailer = reader.pfu();
    }

    public SymmetricSessionKeyPacket(KeyHandle algorithm, KeyMaterial keyID, byte[] encryptedKey)
    {
        version = 4;
        this.algorithm = algorithm;
        keyData = keyID;
        trailer = encryptedKey;
    }

    public KeyHandle GetAlgorithm()
    {
        return algorithm;
    }

    public KeyMaterial GetKeyData()
    {
        return keyData;
    }

    public byte[] GetTrailer()
    {
        return trailer;
    }

    public int GetVersion()
    {
        return version;
    }

    public override void WriteTo(PacketWriter writer)
    {
        var memoryStream = new System.IO.MemoryStream();
        var bodyWriter = new PacketWriter(memoryStream);
        // The version and the algorithm are each truncated to one byte.
        bodyWriter.bhxw(new[]
        {
            (byte)version,
            (byte)algorithm
        });
        bodyWriter.ajww(keyData);
        // A null or empty trailer writes nothing after the key material.
        if (trailer != null && trailer.Length != 0)
        {
            bodyWriter.bhxw(trailer);
        }

        writer.ajws(PacketTag.SymmetricKeyEncryptedSessionKey, memoryStream.ToArray(), true);
    }
}
