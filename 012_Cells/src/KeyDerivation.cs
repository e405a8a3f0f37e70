/*
 * Turns a password and salt into a key of the requested length by repeated hashing. The hash
 * object is primed with the password. Each output block hashes the salt followed by a big-endian
 * block number, then hashes each result again, XOR-folding every round into the block. The blocks
 * are joined and cut to the requested length.
 */
using System;

/// <summary>
/// Derives key bytes from a password and salt by iterated keyed hashing.
/// </summary>
internal sealed class KeyDerivation
{
    [ToggleAttribute(true)]
    public static byte[] DeriveKey(byte[] password, byte[] salt, int iterations, int length)
    {
        iui hash = new iui(StringPool.Lookup(-187816155));
        hash.btqk(password);
        int blockSize = hash.btql();
        // Example: a length of 20 with 32-byte blocks gives 1 block and left = 20, so the 32 bytes
        // are cut to 20. A length of 0 gives 0 blocks and an empty result.
        int blockCount = CeilDivide(length, blockSize);
        int left = length - (blockCount - 1) * blockSize;
        byte[] result = new byte[blockCount * blockSize];
        int pos = 0;
        for (int i = 1; i <= blockCount; i++)
        {
            ComputeBlock(result, pos, hash, salt, iterations, i);
            pos += blockSize;
        }
        if (left < blockSize)
        {
            byte[] trimmed = new byte[length];
            Array.Copy(result, 0, trimmed, 0, length);
            return trimmed;
        }
        return result;
    }

    /// <summary>
    /// Rounds up: 20 over 32 gives 0 plus 1, which is 1; 64 over 32 gives 2.
    /// </summary>
    public static int CeilDivide(int size, int blockSize)
    {
        int extra = 0;
        if (size % blockSize > 0)
        {
            extra = 1;
        }
        return size / blockSize + extra;
    }

    private static void ComputeBlock(byte[] destArray, int destStartIndex, iui hash, byte[] salt, int iterations, int blockIndex)
    {
        int blockSize = hash.btql();
        byte[] block = new byte[blockSize];
        byte[] buffer = new byte[salt.Length + 4];
        Array.Copy(salt, 0, buffer, 0, salt.Length);
        // Block numbers start at 1 and follow the salt, so block 1 appends 00 00 00 01.
        WriteInt32(buffer, salt.Length, blockIndex);
        for (int i = 0; i < iterations; i++)
        {
            buffer = hash.btqm(buffer);
            Xor(block, buffer);
        }
        Array.Copy(block, 0, destArray, destStartIndex, blockSize);
    }

    private static void Xor(byte[] dest, byte[] src)
    {
        for (int i = 0; i < dest.Length; i++)
        {
            dest[i] ^= src[i];
        }
    }

    /// <summary>
    /// Big-endian; each byte cast keeps only the low 8 bits of its quotient.
    /// </summary>
    private static void WriteInt32(byte[] dest, int destStartIndex, int num)
    {
        dest[destStartIndex] = (byte)(num / 16777216);
        dest[destStartIndex + 1] = (byte)(num / 65536);
        dest[destStartIndex + 2] = (byte)(num / 256);
        dest[destStartIndex + 3] = (byte)num;
    }
}
