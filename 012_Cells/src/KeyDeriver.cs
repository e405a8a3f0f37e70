/*
 * Derives key and IV bytes from the inherited Password, Salt and IterationCount, using an HMAC
 * over the given digest. GenerateDerivedKey keys the HMAC with the password and fills the output
 * one hash-sized block at a time. Each block comes from DeriveBlock with a 4-byte big-endian
 * counter that starts at 1. The public methods convert bit sizes to bytes and slice the result
 * into key and, where asked, IV parameters.
 */
using System;

internal sealed class KeyDeriver : ByteCodec2
{
    private readonly BlockCipher3 mac;
    /// <summary>
    /// Scratch buffer for the latest HMAC output, reused across blocks and rounds.
    /// </summary>
    private readonly byte[] state;

    public KeyDeriver(BlockCipher digest)
    {
        mac = new HmacAlgorithm(digest);
        state = new byte[mac.HashSize()];
    }

    private void DeriveBlock(byte[] salt, int iterations, byte[] counter, byte[] output, int offset)
    {
        if (iterations == 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188395127));
        }
        if (salt != null)
        {
            mac.Write(salt, 0, salt.Length);
        }
        mac.Write(counter, 0, counter.Length);
        mac.ComputeHash(state, 0);
        Array.Copy(state, 0, output, offset, state.Length);
        // Each further round takes the HMAC of the previous round's output and XORs it into the
        // block, so the block ends as the XOR of all rounds.
        for (int iteration = 1; iteration < iterations; iteration++)
        {
            mac.Write(state, 0, state.Length);
            mac.ComputeHash(state, 0);
            for (int index = 0; index < state.Length; index++)
            {
                output[offset + index] ^= state[index];
            }
        }
    }

    private byte[] GenerateDerivedKey(int length)
    {
        int hashSize = mac.HashSize();
        // Rounds up: a 20-byte hash and a length of 24 give 2 blocks and a 40-byte output, of
        // which callers keep the first 24 bytes.
        int blockCount = (length + hashSize - 1) / hashSize;
        byte[] counter = new byte[4];
        byte[] output = new byte[blockCount * hashSize];
        int offset = 0;
        CipherParameters keyParameters = new KeyBytes(Password);
        mac.InitializeKey(keyParameters);
        for (int block = 1; block <= blockCount; block++)
        {
            int position = 3;
            // Increments the counter as a big-endian integer with carry, so block 1 uses bytes 00
            // 00 00 01.
            while (++counter[position] == 0)
            {
                position--;
            }
            DeriveBlock(Salt, IterationCount, counter, output, offset);
            offset += hashSize;
        }
        return output;
    }

    public override CipherParameters CreateKey(int keySize)
    {
        return CreateStream(keySize);
    }

    public override CipherParameters CreateKeyFromString(string algorithm, int keySize)
    {
        // Sizes arrive in bits, so 256 becomes 32 bytes.
        keySize /= 8;
        byte[] keyBytes = GenerateDerivedKey(keySize);
        return BlockSplitter.CreateParameters(algorithm, keyBytes, 0, keySize);
    }

    public override CipherParameters CreateKeyWithIv(int keySize, int ivSize)
    {
        keySize /= 8;
        ivSize /= 8;
        byte[] keyBytes = GenerateDerivedKey(keySize + ivSize);
        return new CascadeStream(new KeyBytes(keyBytes, 0, keySize), keyBytes, keySize, ivSize);
    }

    public override CipherParameters CreateKeyFromStringWithIv(string algorithm, int keySize, int ivSize)
    {
        keySize /= 8;
        ivSize /= 8;
        byte[] keyBytes = GenerateDerivedKey(keySize + ivSize);
        return new CascadeStream(BlockSplitter.CreateParameters(algorithm, keyBytes, 0, keySize), keyBytes, keySize, ivSize);
    }

    public override CipherParameters CreateStream(int keySize)
    {
        keySize /= 8;
        return new KeyBytes(GenerateDerivedKey(keySize), 0, keySize);
    }
}
