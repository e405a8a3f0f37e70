/*
 * Prepares the values for password-based encryption: a random 32-byte file key, plus a validation
 * value and an encrypted key for each of the user and owner passwords. The validation value is 48
 * bytes (a 32-byte hash and 16 bytes of salt). The encrypted key is the file key encrypted under a
 * key derived from that password. Every derivation goes through ComputeHash, an iterated loop that
 * encrypts and then hashes with SHA-256, SHA-384 or SHA-512, chosen by each round's output. User
 * values must exist before owner values, because both owner derivations mix in userValue.
 * GetLayout passes the results to ImageHeaderWriter.
 */
using System;
using System.IO;
using System.Text;

internal sealed class KeyDerivationCipher : ContentFactory
{
    /// <summary>
    /// Key strength with bit 0x200 added by the constructor, passed to ImageHeaderWriter as is.
    /// </summary>
    private readonly int flags;
    private readonly byte[] fileKey;
    private readonly byte[] userValue;
    private readonly byte[] userKey;
    private readonly byte[] ownerValue;
    private readonly byte[] ownerKey;
    private readonly byte[] permissions;

    public KeyDerivationCipher(int keyStrength, string userPassword, string ownerPassword)
    {
        flags = keyStrength;
        flags |= 0x200;

        /*
         * Generate 128 bit salt for UserKey and OwnerKey,
         */
        byte[] uszo = GuidFactory.CreateRandomBytes(16);
        // Each 16-byte salt is split: bytes 0..7 feed the validation hash through
        // GetValidationSalt, and bytes 8..15 feed the key hash through GetKeySalt.
        byte[] oszo = GuidFactory.CreateRandomBytes(16);

        byte[] vfup = PasswordToBytes(userPassword);
        byte[] vfop = PasswordToBytes(ownerPassword);

        // One set of digests, shared by all four ComputeHash calls below.
        KeyDerivationCipher.HashGenerators rev = new KeyDerivationCipher.HashGenerators();

        fileKey = GuidFactory.CreateRandomBytes(32);

        //U: 32 byte hash-value, 16 byte ValidationSalt, 16 byte KeySalt.
        userValue = ComputeUserValue(vfup, uszo, rev);

        userKey = ComputeUserKey(vfup, uszo, fileKey, rev);

        // Both owner values take the 48-byte userValue as extra hash input, so they depend on the
        // user password too.
        ownerValue = ComputeOwnerValue(vfop, oszo, userValue, rev);
        ownerKey = ComputeOwnerKey(vfop, oszo, userValue, fileKey, rev);

        permissions = ComputePermissions(keyStrength, fileKey);
    }

    /// <summary>
    /// Converts the password string into a UTF-8 encoded byte array.
    /// </summary>
    /// <param name="data">String to be converted</param>
    private static byte[] PasswordToBytes(string data)
    {
        // A string that fails StringHelper.IsValid becomes an empty byte array, so an absent
        // password still derives keys. Longer UTF-8 input is cut: a 200-byte password keeps its
        // first 127 bytes.
        if (!StringHelper.IsValid(data))
        {
            return new byte[0];
        }

        byte[] dataInBytes = Encoding.UTF8.GetBytes(data);

        if (dataInBytes.Length <= 127)
        {
            return dataInBytes;
        }

        byte[] trimmedData = new byte[127];
        Array.Copy(dataInBytes, trimmedData, 127);

        return trimmedData;
    }

    /// <summary>
    /// Generates 48-byte UserKey value
    /// </summary>
    private static byte[] ComputeUserValue(byte[] vfup, byte[] userValidationSalt, KeyDerivationCipher.HashGenerators r)
    {
        // Generate hash
        byte[] hash = ComputeHash(vfup, GetValidationSalt(userValidationSalt), null, r);

        // Compute final value
        byte[] userKeyData = new byte[48];
        Array.Copy(hash, userKeyData, 32); // First 32 bytes are hash
        Array.Copy(userValidationSalt, 0, userKeyData, 32, 16); // Next 16 bytes are Validation Salt.

        return userKeyData;
    }


    /// <summary>
    /// Extracts validation salt from 48-byte validation data field
    /// </summary>
    private static byte[] GetValidationSalt(byte[] ud)
    {
        byte[] tmp = new byte[8];
        Array.Copy(ud, tmp, 8);
        return tmp;
    }

    /// <summary>
    /// Extracts key salt from 48-byte validation data field
    /// </summary>
    private static byte[] GetKeySalt(byte[] ud)
    {
        byte[] tmp = new byte[8];
        Array.Copy(ud, 8, tmp, 0, 8);
        return tmp;
    }

    /// <summary>
    /// Generates 32-byte encrypted user key.
    /// </summary>
    private static byte[] ComputeUserKey(byte[] vfup, byte[] userKeySalt, byte[] inputKey, KeyDerivationCipher.HashGenerators rev)
    {
        // This key is derived from the password and key salt without userValue. It encrypts the
        // 32-byte file key with a zero 16-byte IV, giving 32 bytes.
        byte[] key = ComputeHash(vfup, GetKeySalt(userKeySalt), null, rev);
        CipherTransform3 c = CipherFactory2.CreateKeyedCipher(key, new byte[16]);
        byte[] data = new byte[32];
        c.Process(inputKey, data);
        return data;
    }

    private static byte[] ComputeOwnerValue(byte[] vfop, byte[] ownerValidationSalt, byte[] uto, KeyDerivationCipher.HashGenerators rev)
    {
        byte[] hash = ComputeHash(vfop, GetValidationSalt(ownerValidationSalt), uto, rev);

        byte[] dataToCipher = new byte[48];
        Array.Copy(hash, dataToCipher, 32);
        Array.Copy(ownerValidationSalt, 0, dataToCipher, 32, 16);

        return dataToCipher;
    }

    private static byte[] ComputeOwnerKey(byte[] vfop, byte[] ownerKeySalt, byte[] uto, byte[] inputKey, KeyDerivationCipher.HashGenerators rev)
    {
        byte[] key = ComputeHash(vfop, GetKeySalt(ownerKeySalt), uto, rev);

        byte[] dataToCipher = new byte[32];
        CipherTransform3 sc = CipherFactory2.CreateKeyedCipher(key, new byte[16]);
        sc.Process(inputKey, dataToCipher);

        return dataToCipher;
    }

    private static byte[] ComputePermissions(int keyStrength, byte[] fek)
    {
        // Starts as 16 random bytes; bytes 0..11 are overwritten below, and bytes 12..15 stay
        // random.
        byte[] h = GuidFactory.CreateRandomBytes(16);

        // First 4 bytes, little endian uint32 must contain the key strength
        h[0x00] = (byte)(keyStrength);
        h[0x01] = (byte)(keyStrength >> 8);
        h[0x02] = (byte)(keyStrength >> 16);
        h[0x03] = (byte)(keyStrength >> 24);

        // Rest of the string
        h[0x04] = 0xFF;
        h[0x05] = 0xFF;
        h[0x06] = 0xFF;
        h[0x07] = 0xFF;
        h[0x08] = (byte)'T';
        h[0x09] = (byte)'a';
        h[0x0A] = (byte)'d';
        h[0x0B] = (byte)'b';

        // The block is encrypted with the file key itself and a zero IV.
        CipherTransform3 c = CipherFactory2.CreateKeyedCipher(fek, new byte[16]);
        byte[] encryptedData = new byte[16];
        c.Process(h, encryptedData);

        return encryptedData;
    }

    /// <summary>
    /// Generates a 32-byte key hash from the password, a salt value and an optional user value.
    /// </summary>
    private static byte[] ComputeHash(byte[] userKeyData, byte[] salt, byte[] uTo, KeyDerivationCipher.HashGenerators rev)
    {
        // Sized for 64 copies of password, hash (at most 64 bytes) and uTo. For example, a 10-byte
        // password without uTo gives 64 * 74 = 4736 bytes.
        int uControl = uTo != null ? uTo.Length : 0;
        int capacity = 64 * (64 + userKeyData.Length + uControl);

        MemoryStream mk = new MemoryStream(64);
        MemoryStream bba = new MemoryStream(capacity);
        MemoryStream bbb = new MemoryStream(capacity);

        // mk starts as the SHA-256 hash of password, salt and uTo, so the first round has 32 bytes
        // to take a key and IV from.
        HashInitial(rev.HashA, userKeyData, salt, uTo, mk);
        // Runs at least 64 rounds and at most 287. From round 63 on, it stops once the last byte
        // of E is at most i - 31; at round 63 that means 32 or less.
        for (int i = 0; i <= 287; ++i)
        {
            // Each round repeats the input 64 times and encrypts it under a key and IV from the
            // current hash. It then hashes the ciphertext with a digest chosen from that
            // ciphertext, and the new hash replaces mk.
            BuildRepeatedInput(userKeyData, mk, uTo, bba);
            EncryptStream(mk, bba, bbb);
            HashStream(SelectDigest(bbb, rev), bbb, mk);

            if (i >= 63 && ReadLastByte(bbb) <= i - 31)
            {
                break;
            }
        }

        return ReadBytes(mk, 0, 32); // The first 32 byte of array out is the key
    }


    /// <summary>
    /// Writes hashSalt, uk and then uTo. ComputeHash passes the password as hashSalt and the salt
    /// as uk, so the password goes first. The parameterless Write gives the output length.
    /// </summary>
    private static void HashInitial(BlockCipher4 digest, byte[] hashSalt, byte[] uk, byte[] uTo, MemoryStream mk)
    {
        digest.Write(hashSalt, 0, hashSalt.Length);
        digest.Write(uk, 0, uk.Length);

        if (uTo != null)
        {
            digest.Write(uTo, 0, uTo.Length);
        }

        byte[] writerHash = new byte[digest.Write()];
        digest.Write(writerHash, 0);

        mk.SetLength(0);
        mk.Write(writerHash, 0, writerHash.Length);
    }

    private static void HashStream(BlockCipher4 digest, MemoryStream ma, MemoryStream mb)
    {
        // GetBuffer can be longer than the data, so hashing stops at Length. The result replaces
        // the contents of mb.
        digest.Write(ma.GetBuffer(), 0, (int)ma.Length);
        byte[] re = new byte[digest.Write()];
        digest.Write(re, 0);

        mb.SetLength(0);
        mb.Write(re, 0, re.Length);
    }

    private static void BuildRepeatedInput(byte[] uk, MemoryStream mk, byte[] uTo, MemoryStream bba)
    {
        bba.SetLength(0);

        // 64 repetitions make the total length a multiple of 64 bytes, so EncryptStream never
        // reads a partial block when the cipher's block size divides 64.
        for (int i = 0; i < 64; i++)
        {
            bba.Write(uk, 0, uk.Length);
            // ToArray copies only the current hash of 32, 48 or 64 bytes, not the stream's spare
            // capacity.
            bba.Write(mk.ToArray(), 0, (int)mk.Length);
            if (uTo != null)
            {
                bba.Write(uTo, 0, uTo.Length);
            }
        }
    }

    private static void EncryptStream(MemoryStream mk, MemoryStream bba, MemoryStream bbb)
    {
        // The key is the first 16 bytes of the current hash and the IV the next 16. Every digest
        // used here returns at least 32 bytes.
        byte[] key = ReadBytes(mk, 0, 16);
        byte[] iv = ReadBytes(mk, 16, 16);

        CipherTransform3 nc = CipherFactory2.CreateKeyedCipher(key, iv);
        bba.Position = 0;
        bbb.SetLength(0);

        int blockSize = nc.GetBlockSize();
        byte[] buffer = new byte[blockSize];
        byte[] data = new byte[blockSize];

        int pos = 0;
        while (pos < bba.Length)
        {
            bba.Read(buffer, 0, blockSize);
            nc.ProcessBlock(buffer, 0, data, 0);
            bbb.Write(data, 0, blockSize);
            pos += blockSize;
        }
    }

    private static BlockCipher4 SelectDigest(MemoryStream mk, KeyDerivationCipher.HashGenerators r)
    {
        // The first 16 ciphertext bytes, taken as a number modulo 3, pick the next digest: 0 gives
        // SHA-256, 1 gives SHA-384, and 2 gives SHA-512. That digest's output length becomes mk's
        // length for the next round.
        switch (NumericValue2.Mod(new NumericValue2(ReadBytes(mk, 0, 16)), 0x03))
        {
            case 0x00:
                return r.HashA;
            case 0x01:
                return r.HashB;
            default:
                return r.HashC;
        }
    }

    private static byte[] ReadBytes(MemoryStream mk, int start, int len)
    {
        // Bytes beyond the end of the stream stay zero, because Read then returns fewer bytes.
        byte[] tmp = new byte[len];
        mk.Position = start;
        mk.Read(tmp, 0, len);
        return tmp;
    }

    private static int ReadLastByte(MemoryStream mk)
    {
        // The last byte of the newest ciphertext, which is the value the stop test in ComputeHash
        // compares with i - 31.
        mk.Position = mk.Length - 1;
        return mk.ReadByte();
    }

    public override ImageHeaderWriter GetLayout(ElementContext signedObj)
    {
        return ImageHeaderWriter.Create(signedObj, flags, permissions, ownerValue, ownerKey, userValue, userKey);
    }

    public override IDataSource GetLayoutAt(int mode, int index)
    {
        // Returns the file key whatever mode and index are.
        return new IDataSource(fileKey);
    }


    /// <summary>
    /// One SHA-256, one SHA-384 and one SHA-512 digest, reused in every round of every ComputeHash
    /// call made by one constructor run.
    /// </summary>
    private sealed class HashGenerators
    {
        public readonly BlockCipher4 HashA = CryptoFactory2.CreateDigest(CipherId.Sha256);

        public readonly BlockCipher4 HashB = CryptoFactory2.CreateDigest(CipherId.Sha384);

        public readonly BlockCipher4 HashC = CryptoFactory2.CreateDigest(CipherId.Sha512);
    }
}
