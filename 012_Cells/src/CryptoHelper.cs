/*
 * Derives a key for an AES encryption description. Serialize lays out an identifier, the hash and
 * key-type ids, a fixed header and an encrypted key. EncryptPayload hashes that buffer together
 * with bytes taken from the key object, producing the AES key length. The mapping helpers turn
 * hash and AES key-type ids into names, identifiers and byte lengths, and throw for any id they
 * don't list.
 */
using System;
using System.IO;

internal sealed class CryptoHelper
{
    private static readonly byte[] HeaderBytes = ByteEncoder2.akkh(StringPool.Lookup(-188291243));

    public static string GetHashName(ValueKind12 encryptionType)
    {
        hru encryption = (hru)encryptionType.mit();
        HashAlgorithmId hashType = encryption.bnox();
        switch (hashType)
        {
            case HashAlgorithmId.Sha256:
                return StringPool.Lookup(-188291270);
            case HashAlgorithmId.Sha384:
                return StringPool.Lookup(-188291300);
            case HashAlgorithmId.Sha512:
                return StringPool.Lookup(-188291082);
        }
        throw new ArgumentException(StringPool.Lookup(-188291128) + encryption.bnox().ToString());
    }

    public static ObjectIdentifier GetAesAlgorithm(KeyHandle keyType)
    {
        switch (keyType)
        {
            case KeyHandle.Aes128:
                return AesAlgorithms.axck;
            case KeyHandle.Aes192:
                return AesAlgorithms.axcr;
            case KeyHandle.Aes256:
                return AesAlgorithms.axcy;
            default:
                throw new WrapperException(StringPool.Lookup(-188291149) + keyType.ToString());
        }
    }

    /// <summary>
    /// Sizes are in bytes: 16, 24 and 32 for 128-, 192- and 256-bit AES.
    /// </summary>
    public static int GetKeySize(KeyHandle keyType)
    {
        switch (keyType)
        {
            case KeyHandle.Aes128:
                return 16;
            case KeyHandle.Aes192:
                return 24;
            case KeyHandle.Aes256:
                return 32;
            default:
                throw new WrapperException(StringPool.Lookup(-188291149) + keyType.ToString());
        }
    }

    public static byte[] EncryptPayload(ValueKind12 encryptionType, IPoint key)
    {
        byte[] array = Serialize(encryptionType);
        hru val = (hru)encryptionType.mit();
        return DeriveKey(val.bnox(), key, GetKeySize(val.bnoy()), array);
    }

    public static byte[] Serialize(ValueKind12 encryptionType)
    {
        MemoryStream stream = new MemoryStream();
        hru encryption = (hru)encryptionType.mit();
        byte[] partIdentifier = encryption.aapo().arxd();
        // The identifier's first byte is skipped.
        stream.Write(partIdentifier, 1, partIdentifier.Length - 1);
        stream.WriteByte((byte)encryptionType.miq());
        stream.WriteByte((byte)3);
        stream.WriteByte((byte)1);
        stream.WriteByte((byte)encryption.bnox());
        stream.WriteByte((byte)encryption.bnoy());
        stream.Write(HeaderBytes, 0, HeaderBytes.Length);
        byte[] encryptedKey = Payload2.byjh(encryptionType);
        stream.Write(encryptedKey, 0, encryptedKey.Length);
        return stream.ToArray();
    }

    /// <summary>
    /// One digest round: a four-byte big-endian counter of 1, then the key bytes, then the
    /// serialized buffer. The first len bytes of the hash are returned; with the key sizes above,
    /// at most 32 bytes, and any of the three hashes named here, a single round yields enough
    /// bytes.
    /// </summary>
    private static byte[] DeriveKey(HashAlgorithmId hashType, IPoint key, int len, byte[] encryptedKey)
    {
        byte[] array = key.brqx().ayhz();
        BlockCipher digest = Decryptor.azal(ParameterBuilder.bzrj(hashType));
        digest.WriteByte((byte)0);
        digest.WriteByte((byte)0);
        digest.WriteByte((byte)0);
        digest.WriteByte((byte)1);
        digest.WriteBytes(array, 0, array.Length);
        digest.WriteBytes(encryptedKey, 0, encryptedKey.Length);
        return ByteUtil.mhc(Decryptor.azak(digest), 0, len);
    }
}
