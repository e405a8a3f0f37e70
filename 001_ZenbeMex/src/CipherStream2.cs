/*
 * Derives a byte string of a requested length from input data, salt and an iteration count, using
 * a SHA512-based keyed function from CryptoBridge in the block layout of PBKDF2. DeriveKey fills
 * whole output blocks one after another through ComputeBlock. ComputeBlock chains the function
 * over the salt plus a big-endian block counter and XORs every round into the block.
 */
using System;

internal static class CipherStream2
{
    public static byte[] Encrypt(byte[] data, byte[] salt, int iterations, int length)
    {
        return DeriveKey(CryptoBridge.CreateCipherWithKey(AlgorithmKind.SHA512, data), salt, iterations, length);
    }
    private static byte[] DeriveKey(IByteEncoder prf, byte[] salt, int iterations, int length)
    {
        int num = prf.coni();
        // Rounds the block count up. With a 64-byte block, length 100 gives 2 blocks (128 bytes),
        // later cut to 100, and length 0 gives an empty result.
        int num2 = (int)Math.Ceiling(length / (double)num);
        byte[] val = new byte[num2 * num];
        for (int i = 1; i <= num2; i++)
        {
            byte[] array2 = ComputeBlock(prf, salt, iterations, i);
            int destinationIndex = (i - 1) * num;
            Array.Copy(array2, 0, val, destinationIndex, array2.Length);
        }
        int num3 = length - (num2 - 1) * num;
        if (num3 < num)
        {
            byte[] array = new byte[length];
            Array.Copy(val, 0, array, 0, length);
            return array;
        }
        return val;
    }
    private static byte[] ComputeBlock(IByteEncoder prf, byte[] salt, int iterations, int blockIndex)
    {
        byte[] dataIn = new byte[prf.coni()];
        byte[] array2 = new byte[salt.Length + 4];
        Array.Copy(salt, 0, array2, 0, salt.Length);
        byte[] counter = ToBigEndian(blockIndex);
        Array.Copy(counter, 0, array2, salt.Length, counter.Length);
        for (int i = 0; i < iterations; i++)
        {
            // Each round feeds the previous output back in, and XorInto reads coni() bytes from
            // it, so every output must be at least that long.
            array2 = prf.Decode(array2);
            XorInto(dataIn, array2);
        }
        return dataIn;
    }
    private static void XorInto(byte[] target, byte[] source)
    {
        for (int i = 0; i < target.Length; i++)
        {
            target[i] = (byte)(target[i] ^ source[i]);
        }
    }
    private static byte[] ToBigEndian(int value)
    {
        byte[] array = new byte[4];
        // Division still yields big-endian bytes for positive values, so 300 becomes 0,0,1,44.
        array[0] = (byte)(value / 16777216);
        array[1] = (byte)(value / 65536);
        array[2] = (byte)(value / 256);
        array[3] = (byte)value;
        return array;
    }
}
