/// <summary>
/// Derives a symmetric key of 16, 24 or 32 bytes from a secret and a SessionContext whose packet is
/// a ConfigPacket. BuildHeader packs packet and context fields, the shared Salt and the context's
/// name bytes into one buffer. DeriveKey digests four fixed bytes, the secret and that buffer with
/// Checksum, then keeps the first key-size bytes. EncryptWithParameters and Encrypt return that
/// derived key, not ciphertext. DescribeAlgorithm, ResolveProvider and GetKeySize map enum values
/// to a name, a CipherSuites entry or a byte length, and throw for any value outside their three
/// handled cases.
/// </summary>
internal sealed class AesGcmHelper
{
    private AesGcmHelper()
    {
    }

    /// <summary>
    /// Parsed once, when the class is initialised, and written into every header, so every derived
    /// key depends on the same bytes.
    /// </summary>
    private static readonly byte[] Salt = NumberParser2.ParseBytes(StringTable2.Lookup(-2077972181));

    public static string DescribeAlgorithm(SessionContext info)
    {
        ConfigPacket ed = (ConfigPacket)info.GetPacket();

        BlockKind version = ed.GetKind();
        switch (version)
        {
            case BlockKind.Variant1:
                return StringTable2.Lookup(-2077972156);
            case BlockKind.Variant2:
                return StringTable2.Lookup(-2077972126);
            case BlockKind.Variant3:
                return StringTable2.Lookup(-2077972088);
            default:
                // This mapping throws ArgumentException, while ResolveProvider and GetKeySize
                // throw ArchiveWriteException for unknown values.
                throw new System.ArgumentException(StringTable2.Lookup(-2077972042) + ed.GetKind().ToString());
        }
    }

    public static ResourceKey2 ResolveProvider(KeyAlgorithm ct)
    {
        switch (ct)
        {
            case KeyAlgorithm.Aes128:
                return CipherSuites.Aes128;
            case KeyAlgorithm.Aes192:
                return CipherSuites.Aes192;
            case KeyAlgorithm.Aes256:
                return CipherSuites.Aes256;
            default:
                throw new ArchiveWriteException(StringTable2.Lookup(-2077972019) + ct.ToString());
        }
    }

    public static int GetKeySize(KeyAlgorithm ct)
    {
        switch (ct)
        {
            case KeyAlgorithm.Aes128:
                // Byte lengths: 16, 24 and 32 bytes are 128, 192 and 256 bits.
                return 16;
            case KeyAlgorithm.Aes192:
                return 24;
            case KeyAlgorithm.Aes256:
                return 32;
            default:
                throw new ArchiveWriteException(StringTable2.Lookup(-2077972019) + ct.ToString());
        }
    }

    public static byte[] EncryptWithParameters(SessionContext info, Expression3 key)
    {
        byte[] storedHmac = key.GetKey().GetBytes();
        return Encrypt(info, storedHmac);
    }

    public static byte[] Encrypt(SessionContext info, byte[] storedHmac)
    {
        byte[] salt = BuildHeader(info);

        ConfigPacket fileInfo = (ConfigPacket)info.GetPacket();
        // The mode picks the length and the block kind is passed on to ChunkFactory.Create. For
        // example, mode Aes256 keeps 32 bytes of the digest.
        byte[] dryHash = DeriveKey(fileInfo.GetKind(), storedHmac, GetKeySize(fileInfo.GetMode()), salt);

        return dryHash;
    }

    public static byte[] BuildHeader(SessionContext info)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();

        ConfigPacket fileInfo = (ConfigPacket)info.GetPacket();

        byte[] version = fileInfo.GetVersion().ToBytes();
        // Writing starts at offset 1, so the first byte of the version encoding is left out. For
        // example, a 4-byte encoding contributes 3 bytes.
        ms.Write(version, 1, version.Length - 1);

        // Each cast keeps only the low 8 bits of the id, kind or mode.
        ms.WriteByte((byte)info.GetAlgorithmId());

        ms.WriteByte(3);
        ms.WriteByte(1);

        ms.WriteByte((byte)fileInfo.GetKind());
        ms.WriteByte((byte)fileInfo.GetMode());

        // The whole buffer is hashed, so reordering, adding or dropping any field changes every
        // derived key.
        ms.Write(Salt, 0, Salt.Length);

        byte[] hashName = Blob.GetNameBytes(info);
        ms.Write(hashName, 0, hashName.Length);

        return ms.ToArray();
    }

    private static byte[] DeriveKey(BlockKind version, byte[] storedHmac, int keySize, byte[] salt)
    {
        IByteStream memWrite = ChunkFactory.Create(version);
        // Digest input order is fixed: bytes 00 00 00 01, then the secret, then the header. Any
        // change to this order yields a different key.
        memWrite.WriteByte((byte)0x00);
        memWrite.WriteByte((byte)0x00);
        memWrite.WriteByte((byte)0x00);
        memWrite.WriteByte((byte)0x01);
        memWrite.WriteChunk(storedHmac, 0, storedHmac.Length);
        memWrite.WriteChunk(salt, 0, salt.Length);

        byte[] hashValue = Checksum.Compute(memWrite);
        // Only the first keySize bytes of the digest are returned.
        return ByteArrayHelper.Slice(hashValue, 0, keySize);
    }
}
