/*
 * Derives key bytes from a password and salt following the PBKDF2 block structure. GetBytes keys
 * hmac with the password, then for each 4-byte big-endian block counter, ComputeBlock chains hmac
 * outputs over the iteration count and XORs them together. The output length from hmac.d() sets
 * the block size, and the result is cut to the requested length.
 */
using System;
using System.Security.Cryptography;

internal sealed class Pbkdf2Bytes : DeriveBytes
{
    private byte[] password;

    private byte[] salt;

    private int iterations;

    private readonly byte[] block;

    private readonly I hmac = new I();

    public Pbkdf2Bytes(byte[] password, byte[] salt, int iterations)
    {
        if (password == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596695310));
        }
        if (salt == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596695413));
        }
        if (iterations < 1)
        {
            throw new ArgumentException(ResourceCache.Lookup(596695416));
        }
        // The inputs are cloned, so later changes to the caller's arrays do not affect derivation.
        this.password = (byte[]) password.Clone();
        this.salt = (byte[]) salt.Clone();
        this.iterations = iterations;
        this.block = new byte[this.hmac.d()];
    }

    private void ComputeBlock(byte[] salt, int iterations, byte[] index, byte[] result, int resultOffset)
    {
        if (salt != null)
        {
            this.hmac.d(salt, 0, salt.Length);
        }
        // The first round hashes the salt followed by the counter, and its output is copied in as
        // the starting value of this block.
        this.hmac.d(index, 0, index.Length);
        this.hmac.d(this.block, 0);
        Buffer.BlockCopy(this.block, 0, result, resultOffset, this.block.Length);
        // Each further round hashes only the previous output and XORs it into the result, so
        // iterations = 1 leaves the first output as it is.
        for (int i = 1; i < iterations; i++)
        {
            this.hmac.d(this.block, 0, this.block.Length);
            this.hmac.d(this.block, 0);
            for (int j = 0; j < this.block.Length; j++)
            {
                int num = resultOffset + j;
                result[num] = (byte)(result[num] ^ this.block[j]);
            }
        }
    }

    public override byte[] GetBytes(int cb)
    {
        int num = this.hmac.d();
        // Ceiling division: with a 20-byte block and cb = 32, two blocks (40 bytes) are made and
        // the first 32 bytes are kept.
        int num2 = (cb + num - 1) / num;
        byte[] numArray = new byte[4];
        byte[] numArray1 = new byte[num2 * num];
        int num4 = 0;
        this.hmac.d(this.password);
        for (int i = 1; i <= num2; i++)
        {
            int index = 3;
            // Increments the counter as a big-endian number, carrying into the next byte on wrap,
            // so the first block uses 1. A new counter is made on every call, so repeated calls
            // return the same bytes.
            while (++numArray[index] == 0)
            {
                index--;
            }
            this.ComputeBlock(this.salt, this.iterations, numArray, numArray1, num4);
            num4 += num;
        }
        if (cb < numArray1.Length)
        {
            byte[] numArray2 = new byte[cb];
            Buffer.BlockCopy(numArray1, 0, numArray2, 0, cb);
            numArray1 = numArray2;
        }
        return numArray1;
    }

    public override void Reset()
    {
        // Reset is not supported; each GetBytes call already starts again from counter 1.
        throw new NotSupportedException();
    }
}
