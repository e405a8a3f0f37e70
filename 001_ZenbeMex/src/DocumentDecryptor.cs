using System;
using ZenbeMex;

/// <summary>
/// Decrypts a password-protected package into an output stream. It parses an encryption descriptor
/// from the info stream, rejects unsupported key encryptors and derives a spun password hash. It
/// then checks the password against an encrypted verifier and checks a keyed hash over the whole
/// package stream. Only after both checks pass does it decrypt the package key and the package in
/// 4096-byte segments. InitializeDigests must run before anything that derives a key, because the
/// digests and the password hash live in fields. The cipher field is replaced on every block
/// decryption.
/// </summary>
internal sealed class DocumentDecryptor : nwm
{
    public DocumentDecryptor()
    {
    }

    public void Decrypt(System.IO.Stream infoStream, System.IO.Stream packageStream, System.IO.Stream output, string password)
    {
        // The descriptor starts 8 bytes into the info stream, and those leading bytes are skipped.
        infoStream.Position = 8L;
        encryptionInfo = new vfn(new System.IO.BinaryReader(infoStream));
        // Only one key-encryptor kind is accepted. Any other kind throws before the password is
        // processed.
        if (GetKeyEncryptor().dttb() != StringTable.cgza(1247082406))
        {
            throw new InvalidOperationException(StringTable.cgza(1247316732));
        }
        // Must come before VerifyPassword, because DeriveKey reads the primaryDigest and
        // passwordHash fields set here.
        InitializeDigests(password, GetKeyEncryptor().dttd(), GetEncryptionInfo().dttd());
        if (!VerifyPassword())
        {
            throw new IncorrectPasswordException(StringTable.cgza(1247583190));
        }
        // The integrity check runs over the still-encrypted package. DecryptPackage later rewinds
        // the stream to position 0.
        if (!VerifyIntegrity(packageStream))
        {
            throw new FileCorruptedException(StringTable.cgza(1247316688));
        }
        byte[] key = DecryptWithBlockKey(GetKeyEncryptor().dtte(), GetKeyEncryptor().GetTertiaryBlob(), EncryptedKeyBlockKey);
        DecryptPackage(packageStream, output, key);
    }

    private void InitializeDigests(string password, string keyHashName, string dataHashName)
    {
        primaryDigest = CryptoBridge.CreateDigestFromName(keyHashName);
        secondaryDigest = CryptoBridge.CreateDigestFromName(dataHashName);
        passwordHash = HashPassword(password, GetKeyEncryptor().dtte(), GetKeyEncryptor().dtta());
    }

    private void DecryptPackage(System.IO.Stream input, System.IO.Stream output, byte[] key)
    {
        input.Position = 0L;
        output.Position = 0L;
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(input);
        // The package begins with its 8-byte plaintext length, and everything after it is
        // encrypted segments.
        long size = binaryReader.ReadInt64();
        // The output is first sized via MathUtil.adyf(size, 512) and is cut back to exactly size
        // once all segments are written.
        output.SetLength(MathUtil.adyf(size, 512));
        byte[] buffer = new byte[4096];
        int blockIndex = 0;
        while (input.Position < input.Length)
        {
            // Every segment is 4096 bytes except possibly the last, which holds whatever remains.
            int count = Math.Min((int)(input.Length - input.Position), 4096);
            StreamHelper2.ReadExactly(input, buffer, 0, count);
            // Each segment's IV is the secondary hash of the data salt followed by the 4-byte
            // segment index. It is resized to the block size and padded with 54 if the hash is
            // short. Segment 2 uses the bytes of int 2.
            byte[] blockIv = HashAndResize(secondaryDigest, GetEncryptionInfo().dtte(), BitConverter.GetBytes(blockIndex), GetEncryptionInfo().dtsx(), 54);
            byte[] plain = DecryptBlock(key, blockIv, buffer);
            // Only count bytes are written. On a short last segment, the buffer bytes past count
            // still hold the previous segment and are decrypted but dropped.
            output.Write(plain, 0, count);
            blockIndex++;
        }
        output.SetLength(size);
        output.Position = 0L;
    }

    private bool VerifyPassword()
    {
        byte[] salt = GetKeyEncryptor().dtte();
        int hashSize = GetKeyEncryptor().dtsz();
        // Block decryption returns whole cipher blocks, so the stored verifier hash is cut to the
        // declared hash size before comparing.
        byte[] verifierHash = Resize(DecryptWithBlockKey(salt, GetKeyEncryptor().GetSecondaryBlob(), VerifierHashBlockKey), hashSize, 0);
        byte[] expectedHash = ComputeHash(primaryDigest, DecryptWithBlockKey(salt, GetKeyEncryptor().GetPrimaryBlob(), VerifierInputBlockKey));
        // The password is accepted only if the hash of the decrypted verifier input equals the
        // decrypted verifier hash.
        return ArrayHelper.craj(verifierHash, expectedHash);
    }

    private bool VerifyIntegrity(System.IO.Stream package)
    {
        byte[] keySalt = GetKeyEncryptor().dtte();
        byte[] dataSalt = GetEncryptionInfo().dtte();
        int hashSize = GetEncryptionInfo().dtsz();
        int blockSize = GetEncryptionInfo().dtsx();
        byte[] secretKey = DecryptWithBlockKey(keySalt, GetKeyEncryptor().GetTertiaryBlob(), EncryptedKeyBlockKey);
        // The IVs for the integrity key and the integrity value come from hashing the data salt
        // with a block key. Each is cut or padded with zero bytes to the block size.
        byte[] keyIv = HashAndResize(secondaryDigest, dataSalt, IntegrityKeyBlockKey, blockSize, 0);
        IByteEncoder hmac = CryptoBridge.CreateCipherFromName(GetEncryptionInfo().dttd());
        // The keyed encoder is created from the data hash name. It is keyed with the decrypted
        // integrity key, cut to the hash size.
        hmac.coni(DecryptAndResize(secretKey, keyIv, GetEncryptionInfo().enau(), hashSize, 0));
        byte[] actualHash = ComputeStreamHash(hmac, package);
        byte[] valueIv = HashAndResize(secondaryDigest, dataSalt, IntegrityValueBlockKey, blockSize, 0);
        byte[] expectedHash = DecryptAndResize(secretKey, valueIv, GetEncryptionInfo().enav(), hashSize, 0);
        return ArrayHelper.craj(actualHash, expectedHash);
    }

    private byte[] DecryptWithBlockKey(byte[] iv, byte[] data, byte[] blockKey)
    {
        return DecryptBlock(DeriveKey(blockKey), iv, data);
    }

    private byte[] DecryptAndResize(byte[] key, byte[] iv, byte[] data, int length, byte padding)
    {
        return Resize(DecryptBlock(key, iv, data), length, padding);
    }

    private byte[] DecryptBlock(byte[] key, byte[] iv, byte[] data)
    {
        // A new cipher is built for every call, using the key encryptor's algorithm and block size
        // with the given key and IV.
        cipher = CipherStreamFactory.CreateCipher(GetKeyEncryptor().dttc(), GetKeyEncryptor().dtsx(), key, iv);
        byte[] array = new byte[data.Length];
        int written = cipher.faxs(data, 0, data.Length, array, 0);
        cipher.faxr(array, written);
        return array;
    }

    private byte[] HashPassword(string password, byte[] salt, int spinCount)
    {
        // A null password is treated as empty and is encoded as UTF-16 little-endian bytes.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(password ?? string.Empty);
        byte[] hash = HashConcatenated(primaryDigest, salt, bytes);
        byte[] buffer = new byte[hash.Length + 4];
        // The start value is the hash of salt plus password, and each of spinCount rounds rehashes
        // the previous result. A buffer holds the iteration counter, set by ArrayHelper.craj in
        // its first 4 bytes, followed by the previous hash. A spin count of 0 returns the start
        // value unchanged.
        for (int i = 0; i < spinCount; i++)
        {
            ArrayHelper.craj(i, buffer, 0);
            hash.CopyTo(buffer, 4);
            hash = ComputeHash(primaryDigest, buffer);
        }
        return hash;
    }

    private byte[] DeriveKey(byte[] blockKey)
    {
        // The shift divides the key encryptor's size value by 8, so 256 gives a 32-byte key. Short
        // hashes are padded with 54.
        return HashAndResize(primaryDigest, passwordHash, blockKey, GetKeyEncryptor().dtsy() >> 3, 54);
    }

    private static byte[] HashAndResize(DigestAlgorithm2 digest, byte[] first, byte[] second, int length, byte padding)
    {
        return Resize(HashConcatenated(digest, first, second), length, padding);
    }

    private static byte[] HashConcatenated(DigestAlgorithm2 digest, byte[] first, byte[] second)
    {
        byte[] array = new byte[first.Length + second.Length];
        first.CopyTo(array, 0);
        second.CopyTo(array, first.Length);
        return ComputeHash(digest, array);
    }

    private static byte[] Resize(byte[] data, int length, byte padding)
    {
        byte[] array = new byte[length];
        for (int i = 0; i < length; i++)
        {
            // Copies the first length bytes and pads the rest. A 20-byte hash resized to 32 gains
            // 12 padding bytes, and a 64-byte hash resized to 32 is truncated.
            array[i] = ((i < Math.Min(length, data.Length)) ? data[i] : padding);
        }
        return array;
    }

    private static byte[] ComputeHash(DigestAlgorithm2 digest, byte[] data)
    {
        digest.agei(data, 0, data.Length);
        byte[] array = new byte[digest.agei()];
        digest.agei(array, 0);
        return array;
    }

    private static byte[] ComputeStreamHash(IByteEncoder encoder, System.IO.Stream stream)
    {
        return encoder.Decode(StreamHelper2.ReadAllBytes(stream));
    }

    private vfn GetEncryptionInfo()
    {
        return encryptionInfo;
    }

    private Base64KeyBlobReader GetKeyEncryptor()
    {
        return encryptionInfo.enaw();
    }

    private static readonly byte[] VerifierInputBlockKey = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

    private static readonly byte[] VerifierHashBlockKey = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

    private static readonly byte[] EncryptedKeyBlockKey = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

    private static readonly byte[] IntegrityKeyBlockKey = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

    private static readonly byte[] IntegrityValueBlockKey = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

    private vfn encryptionInfo;

    private xmc cipher;

    private DigestAlgorithm2 primaryDigest;

    private DigestAlgorithm2 secondaryDigest;

    /// <summary>
    /// Set once by InitializeDigests. It is the base from which every block key is derived.
    /// </summary>
    private byte[] passwordHash;
}
