/*
 * Derives key and IV bytes from the inherited password, salt and iterationCount with the PBKDF2
 * scheme over the HMAC held in mac. GenerateDerivedKey splits the requested byte count into
 * digest-sized blocks, stamps each block's index with WriteCounter and fills the block through
 * DeriveBlock. The CreateKey and CreateCipher overloads then slice that buffer into a key and,
 * where asked, an IV that follows it. Every call shares the single mac instance.
 */
using System;

internal sealed class KeyDerivation : PasswordKeyDerivation
{
    private readonly IByteSink mac = new HmacDigest(new Sha1Hasher());

    public KeyDerivation()
    {
    }

    /// <summary>
    /// Computes one output block. The first round MACs the salt and then the counter, and each
    /// later round MACs the previous digest and XORs the result into the block, so an iteration
    /// count of 1 leaves just the first digest.
    /// </summary>
    private void DeriveBlock(byte[] password, byte[] salt, int iterations, byte[] counter, byte[] outputBytes, int outStartAt)
    {
        // mac.Position() supplies the block size, and this one buffer is reused for every round.
        byte[] digest = new byte[mac.Position()];

        ICipherParameters passwordStream = new KeyParameter(password);
        mac.Write(passwordStream);
        // A null salt is skipped, so the first round MACs only the counter.
        if (salt != null)
        {
            mac.WriteBytes(salt, 0, salt.Length);
        }
        mac.WriteBytes(counter, 0, counter.Length);
        mac.WriteBytesAt(digest, 0);

        // The first digest seeds the block, and later rounds XOR into it rather than overwrite it.
        Array.Copy(digest, 0, outputBytes, outStartAt, digest.Length);

        for (int loop = 1; loop != iterations; loop++)
        {
            mac.Write(passwordStream);
            mac.WriteBytes(digest, 0, digest.Length);
            mac.WriteBytesAt(digest, 0);

            for (int j = 0; j != digest.Length; j++)
            {
                outputBytes[outStartAt + j] ^= digest[j];
            }
        }
    }

    /// <summary>
    /// Writes value big-endian into the first four bytes, so block 1 becomes 00 00 00 01.
    /// </summary>
    private void WriteCounter(byte[] bytes, int value)
    {
        bytes[0] = (byte)(value >> 24);
        bytes[1] = (byte)(value >> 16);
        bytes[2] = (byte)(value >> 8);
        bytes[3] = (byte)value;
    }

    private byte[] GenerateDerivedKey(int bitLength)
    {
        int digSize = mac.Position();
        // This is ceiling division. With a 20-byte digest and 32 requested bytes, n = (32 + 19) /
        // 20 = 2, which gives a 40-byte buffer with blocks at 0 and 20, and callers read only the
        // prefix they need.
        int n = (bitLength + digSize - 1) / digSize;
        byte[] cnt = new byte[4];
        byte[] outBuf = new byte[n * digSize];
        for (int i = 1; i <= n; i++)
        {
            WriteCounter(cnt, i);
            DeriveBlock(password, salt, iterationCount, cnt, outBuf, (i - 1) * digSize);
        }
        return outBuf;
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override ICipherParameters CreateKey(int i)
    {
        return CreateCipher(i);
    }

    public override ICipherParameters CreateKey(string password, int keySize)
    {
        int o = keySize / 8;
        byte[] bytes = GenerateDerivedKey(o);
        return KeyHelper.CreateKeyParameter(password, bytes, 0, o);
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override ICipherParameters CreateKey(int i, int i1)
    {
        // Sizes arrive in bits. For example, 128 and 64 give 16 key bytes followed by 8 IV bytes,
        // all from one 24-byte derivation.
        int keySize = i / 8;
        int ivSize = i1 / 8;
        byte[] bytes = GenerateDerivedKey(keySize + ivSize);
        KeyParameter pgen = new KeyParameter(bytes, 0, keySize);
        return new ParametersWithIv(pgen, bytes, keySize, ivSize);
    }

    public override ICipherParameters CreateKey(string password, int keySize, int ivSize)
    {
        keySize /= 8;
        ivSize /= 8;
        byte[] bytes = GenerateDerivedKey(keySize + ivSize);
        KeyParameter pgen = KeyHelper.CreateKeyParameter(password, bytes, 0, keySize);
        return new ParametersWithIv(pgen, bytes, keySize, ivSize);
    }

    public override ICipherParameters CreateCipher(int keySize)
    {
        // Integer division drops partial bytes, so 100 bits yields a 12-byte key.
        keySize /= 8;
        byte[] bytes = GenerateDerivedKey(keySize);
        return new KeyParameter(bytes, 0, keySize);
    }
}
