/*
 * Derives a requested number of bytes from a password and salt. An HmacComputer is initialized
 * with the password, gxj fills hash-sized blocks under a four-byte block counter, and the
 * resulting whole blocks are cut down to the requested length.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

internal sealed partial class IterativeKeyDeriver : DeriveBytes
{
    private byte[] passwordBytes;
    private byte[] saltBytes;
    private int iterationCount;
    private readonly HmacComputer hmac = new HmacComputer();
    private readonly byte[] block;
    public IterativeKeyDeriver(byte[] password, byte[] salt, int iterations)
    {
        if (password == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678439855));
        }
        if (salt == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678439844));
        }
        if (iterations < 1)
        {
            throw new ArgumentException(StringTable.Lookup(678439857));
        }
        // Copies are kept, so later changes to the caller's arrays cannot change the output.
        passwordBytes = (byte[])password.Clone();
        saltBytes = (byte[])salt.Clone();
        iterationCount = iterations;
        block = new byte[hmac.GetHashSize()];
    }
    public override byte[] GetBytes(int count)
    {
        byte[] result;
        int hashSize = hmac.GetHashSize();
        int offset, blockIndex, byteIndex;
        // Ceiling division: for a count of 40 and a 32-byte hash, (40 + 31) / 32 = 2 blocks of 64
        // bytes in all, later cut to 40. A count of 0 gives an empty array, and a negative count
        // ends in an OverflowException from an array allocation.
        int blockCount = ((count + hashSize) - 1) / hashSize;
        byte[] counter = new byte[4];
        result = new byte[blockCount * hashSize];
        offset = 0;
        // Done on every call, before any block is produced.
        hmac.Initialize(passwordBytes);
        for (blockIndex = 1; blockIndex <= blockCount; blockIndex++)
        {
            // Increments the counter as a big-endian integer, carrying into the byte before it on
            // wrap, so the first block uses 1 and the second uses 2. The counter is local, so each
            // call starts again from 1.
            for (byteIndex = 3; byteIndex >= 0; byteIndex--)
            {
                ref byte current = ref counter[byteIndex];
                byte next = (byte)(current + 1);
                current = next;
                if (next != 0)
                {
                    break;
                }
            }
            gxj(saltBytes, iterationCount, counter, result, offset);
            offset += hashSize;
        }
        if (count < result.Length)
        {
            byte[] trimmed = new byte[count];
            Buffer.BlockCopy(result, 0, trimmed, 0, count);
            result = trimmed;
        }
        return result;
    }
    public override void Reset()
    {
        // Resetting is not supported; any call throws.
        throw new NotSupportedException();
    }
}
