using System;

/// <summary>
/// Implements the Key Derivation Function that takes a binary password, a salt value, and a count to generate
/// an arbitrary length key. Described in RFC 2898.
/// </summary>
internal sealed class KeyDerivationFunction : CipherBase
{
    /// <summary>
    /// Uses SHA-1 as the HMAC digest by default.
    /// </summary>
    public KeyDerivationFunction() : this((IByteStream)new Sha1Digest())
    {
    }

    public KeyDerivationFunction(IByteStream digest)
    {
        this.hmac = new HmacTransform(digest);

        // The state buffer is one digest output long.
        this.state = new byte[hmac.GetPosition()];
    }

    /**
     * run one iteration of PBKDF2 in the byte[] state.
     */
    private void ProcessBlock(byte[] salt, int iterationCount, byte[] counter, byte[] output, int offset)
    {
        // A zero iteration count is rejected; negative counts are not checked and yield one
        // iteration.
        if (iterationCount == 0)
            throw new ArgumentException(StringTable2.Lookup(-2077766346));

        // The first HMAC input is salt then block counter; a null salt is skipped.
        if (salt != null)
            this.hmac.WriteBytes(salt, 0, salt.Length);

        this.hmac.WriteBytes(counter, 0, counter.Length);

        // U1 is copied to the output, and each later U is the HMAC of the previous one, XORed in.
        this.hmac.ReadBytes(this.state, 0);
        Array.Copy(this.state, 0, output, offset, this.state.Length);

        for (int iteration = 1; iteration < iterationCount; iteration++)
        {
            this.hmac.WriteBytes(this.state, 0, this.state.Length);
            this.hmac.ReadBytes(this.state, 0);

            for (int index = 0; index < this.state.Length; index++)
                output[offset + index] ^= this.state[index];
        }
    }

    /// <summary>
    /// Output is rounded up to whole blocks; for example a 40-byte key with 20-byte blocks needs 2
    /// blocks, 40 bytes.
    /// </summary>
    private byte[] GenerateDerivedKey(int keyLength)
    {
        int blockSize = hmac.GetPosition();
        int offset, block, index;
        int blockCount = (keyLength + blockSize - 1) / blockSize;
        // Big-endian block counter, starting at 1 and never reset, matching the PBKDF2 block
        // index.
        byte[] counter = new byte[4];

        byte[] output = new byte[blockCount * blockSize];

        offset = 0;
        ICipherParameters parameters = new KeyParameter(Password);
        hmac.Attach(parameters);
        for (block = 1; block <= blockCount; block++)
        {
            // copy the int into the dig buffer.
            for (index = 3; ++counter[index] == 0; index--)
            {
            }

            // now run the PBKDF2 round and concatenate the results.
            this.ProcessBlock(Salt, IterationCount, counter, output, offset);

            offset += blockSize;
        }

        return output;
    }

    /// <summary>
    /// return a key of the given length based on the password, salt and iteration count.
    /// </summary>
    /// <param name="algorithm">the algorithm the key is made for.</param>
    /// <param name="keySize">the length, in bits, of the key (only a multiple of 8 is allowed).</param>
    /// <returns>the PKCS5 key based on the preset password, salt and iteration count.</returns>
    public override ICipherParameters CreateKeyFromPassword(string algorithm, int keySize)
    {
        // Sizes come in bits; integer division drops any remainder below 8.
        keySize /= 8;             // pkcs5 says size in bits!

        byte[] key = GenerateDerivedKey(keySize);

        return ByteDecoder.CreateKey(algorithm, key, 0, keySize);
    }

    /// <summary>
    /// return a key of the given length with the supplied password, salt and iteration count
    /// </summary>
    /// <param name="algorithm">the algorithm the key is made for.</param>
    /// <param name="keySize">the size of the key we want (in bits).</param>
    /// <param name="ivSize">the size of the iv we want (in bits).</param>
    /// <returns>the keyparameter containing the key and iv</returns>
    public override ICipherParameters CreateKeyAndIv(string algorithm, int keySize, int ivSize)
    {
        keySize /= 8;             // pkcs 5 says size in bits!
        ivSize /= 8;

        // Key and IV come from one derivation; the key is the first keySize bytes and the IV
        // follows.
        byte[] bytes = GenerateDerivedKey(keySize + ivSize);

        return new ByteWrapper2(ByteDecoder.CreateKey(algorithm, bytes, 0, keySize), bytes, keySize, ivSize);
    }

    /// <summary>
    /// return a key of the given length based on the iteration count only.
    /// </summary>
    /// <param name="keySize">the length, in bits, of the key (only a multiple of 8 is allowed).</param>
    /// <returns>the PKCS5 key based on the preset iteration count.</returns>
    public override ICipherParameters CreateRandomKey(int keySize)
    {
        keySize /= 8;             // pkcs 5 says size in bits!

        return new KeyParameter(GenerateDerivedKey(keySize), 0, keySize);
    }

    private readonly ITextStream hmac;
    private readonly byte[] state;
}
