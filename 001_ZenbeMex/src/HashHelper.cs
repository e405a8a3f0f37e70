/*
 * Mixes integers into a running hash: the hash is rotated left five bits, added to itself, then
 * XORed with the value. Seed varies on each run.
 */
using System;

internal static class HashHelper
{
    public static readonly int Seed;
    public static int CombineHash(int hash, int value)
    {
        // Rotate left by five: the top five bits move to the bottom. For hash 1 and value 0, num
        // is 32 and the result is 33.
        uint num = (uint)((hash << 5) | ((hash & 0xf8000000L) >> 27));
        return (int)num + hash ^ value;
    }

    static HashHelper()
    {
        Seed = Guid.NewGuid().GetHashCode();
    }
}
