/*
 * Derives key bytes from a password, salt and iteration count. Inputs are validated and copied at
 * construction. GetBytes keys the HMAC with the password and, for each output block, bumps a
 * 4-byte big-endian block number and has coy fill that block from the salt, iterations and block
 * number. The result is cut to the requested length. Reset is not supported.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed partial class SaltedKeyDeriver : DeriveBytes
{
    private byte[] password;

    private byte[] salt;

    private int iterations;

    private readonly byte[] block;

    private readonly HmacComputer hmac = new HmacComputer();

    public SaltedKeyDeriver(byte[] password, byte[] salt, int iterations)
    {
        if (password == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844092241));
        }
        if (salt == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844092250));
        }
        if (iterations < 1)
        {
            throw new ArgumentException(ResourceStrings.azv(844092239));
        }
        // Copies keep later changes to the caller's arrays from affecting derived bytes.
        this.password = (byte[])password.Clone();
        this.salt = (byte[])salt.Clone();
        this.iterations = iterations;
        block = new byte[hmac.GetDigestSize()];
    }

    public override byte[] GetBytes(int count)
    {
        byte[] result;
        int digestSize = hmac.GetDigestSize();
        int offset;
        int blockIndex;
        int position;
        // Ceiling division: count 40 with a 32-byte digest gives 2 blocks, 64 bytes, later cut to
        // 40. A count of 0 gives an empty result.
        int blockCount = (count + digestSize - 1) / digestSize;
        // The block number is local, so each call starts again from block 1.
        byte[] counter = new byte[4];
        result = new byte[blockCount * digestSize];
        offset = 0;
        hmac.SetKey(password);
        for (blockIndex = 1; blockIndex <= blockCount; blockIndex++)
        {
            // Increments the last byte and carries toward byte 0 on wrap, so the number goes 1, 2,
            // ... in big-endian order.
            position = 3;
            while (true)
            {
                ref byte current = ref counter[position];
                byte value = (byte)(current + 1);
                current = value;
                if (value != 0)
                {
                    break;
                }
                position--;
            }
            coy(salt, iterations, counter, result, offset);
            offset += digestSize;
        }
        // Only the first count bytes are kept when count is not a multiple of the digest size.
        if (count < result.Length)
        {
            byte[] truncated = new byte[count];
            Buffer.BlockCopy(result, 0, truncated, 0, count);
            result = truncated;
        }
        return result;
    }

    public override void Reset()
    {
        // Resetting is not supported and always throws.
        throw new NotSupportedException();
    }
}
