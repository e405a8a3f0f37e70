/// <summary>
/// Runs byte blocks through a fixed network of key-controlled bit swaps between 64-bit words and
/// builds a substitution table from it. TransformBlock loads a block into 128 words and passes them
/// through layers of XorLayer128 and XorLayer64, with CipherBase2.bnfp steps in between. Each layer
/// takes its masks from the next 64-word block of the key bytes. FillTable splits every table index
/// into bit planes, runs each plane through TransformBlock and then puts the bits back together
/// into table entries.
/// </summary>
internal sealed class BitsliceCipher : CipherBase2
{
    internal BitsliceCipher(int left, int top, int right)
        : base(left, top, right)
    {
    }

    /// <summary>
    /// Swaps the key-selected bits between word pairs in both 64-word halves of the data.
    /// </summary>
    /// <param name="data">Data to transform.</param>
    /// <param name="key">Selection masks.</param>
    /// <param name="j">Layer; the paired words are 2^j apart.</param>
    internal static void XorLayer64(ulong[] data, ulong[] key, int j)
    {
        int keyIndex = 0;
        int i;
        ulong t;
        int delta = 1 << j;

        // Words are handled in blocks of 2*delta, and each word in a block's first half is paired
        // with the word delta places later; with two masks per pair, the 64/(2*delta) blocks of
        // delta pairs take exactly 64 masks for any j from 0 to 5.
        for (int target = 0; target < 64; target += delta * 2)
        {
            for (i = target; i < target + delta; i++)
            {
                // The pair of XORs swaps exactly the bits set in the mask: with a=1010, b=0110 and
                // mask=1100, t=1100, so a becomes 0110 and b becomes 1010, and bits outside the
                // mask stay as they were.
                t = (data[i] ^ data[i + delta]) & key[keyIndex++];
                data[i] = data[i] ^ t;
                data[i + delta] = data[i + delta] ^ t;

                t = (data[64 + i] ^ data[64 + i + delta]) & key[keyIndex++];
                data[64 + i] = data[64 + i] ^ t;
                data[64 + i + delta] = data[64 + i + delta] ^ t;
            }
        }
    }

    /// <summary>
    /// Swaps the key-selected bits between word pairs across all 128 words of the data.
    /// </summary>
    /// <param name="data">Data to transform.</param>
    /// <param name="key">Selection masks.</param>
    /// <param name="j">Layer; the paired words are 2^j apart.</param>
    internal static void XorLayer128(ulong[] data, ulong[] key, int j)
    {
        int keyIndex = 0;
        int delta = 1 << j;

        // Over 128 words there are 128/(2*delta) blocks of delta pairs with one mask each, so this
        // layer also takes exactly 64 masks for j from 0 to 6.
        for (int target = 0; target < 128; target += delta * 2)
        {
            for (int i = target; i < target + delta; i++)
            {
                ulong t = (data[i] ^ data[i + delta]) & key[keyIndex++];
                data[i] = data[i] ^ t;
                data[i + delta] = data[i + delta] ^ t;
            }
        }
    }

    internal override void FillTable(ushort[] result, byte[] key)
    {
        byte[][] s = new byte[bnfo][];
        for (int i = 0; i < bnfo; i++)
        {
            for (int k = 0; k < (1 << bnfo) / 8; k++)
            {
                s[i] = new byte[(1 << bnfo) / 8];
            }
        }

        // Bit k of plane i is bit i of the index after ShiftReversed16, stored in byte k/8 at bit
        // k%8; for example, k=13 lands in byte 1, bit 5.
        for (int k = 0; k < (1 << bnfo); k++)
        {
            ushort tmp = BitPacker.ShiftReversed16((ushort)k, bnfo);
            for (int i = 0; i < bnfo; i++)
            {
                s[i][k / 8] |= (byte)(((tmp >> i) & 1) << (k % 8));
            }
        }

        for (int i = 0; i < bnfo; i++)
        {
            // Each plane goes through the forward direction on its own.
            TransformBlock(s[i], key, 0);
        }

        for (int k = 0; k < bnfm; k++)
        {
            result[k] = 0;
            // Planes are read from the highest down, with a shift before each, so plane i ends up
            // as bit i of result[k].
            for (int i = bnfo - 1; i >= 0; i--)
            {
                result[k] <<= 1;
                result[k] |= (ushort)((s[i][k / 8] >> (k % 8)) & 1);
            }
        }
    }

    internal void TransformBlock(byte[] x, byte[] k, int backward)
    {
        ulong[] newx;
        ulong[] data, key, z;

        int keyIndex = 0;
        int i;
        int j;

        data = new ulong[128];
        newx = new ulong[128];
        key = new ulong[64];
        z = new ulong[64];

        if (backward == 0)
        {
            keyIndex = 40 + 2 * bnfn;
        }
        else
        {
            // There are 7+6+5+7 = 25 layers and each reads 512 bytes, so forward reads run from
            // the base offset to base+12800; 12288 is 24*512, the start of the last layer's block,
            // where the backward direction begins.
            keyIndex = 40 + 2 * bnfn + 12288;
        }

        // Word i comes from bytes i*16 and word 64+i from bytes i*16+8, so x must hold at least
        // 1024 bytes.
        for (i = 0; i < 64; i++)
        {
            data[i] = BitPacker.ReadUInt64(x, i * 16);
            data[i + 64] = BitPacker.ReadUInt64(x, i * 16 + 8);
        }

        CipherBase2.bnfp(newx, data, 0);
        CipherBase2.bnfp(newx, data, 64);

        for (j = 0; j <= 7 - 1; j++)
        {
            for (i = 0; i < 64; i++)
            {
                key[i] = BitPacker.ReadUInt64(k, keyIndex);
                keyIndex += 8;
            }

            if (backward != 0)
            {
                // After reading 512 bytes forward, stepping back 1024 leaves the offset at the
                // start of the block before the one just read, so backward runs read the layer
                // blocks in reverse order.
                keyIndex += -1024;
            }

            CipherBase2.bnfp(z, key);

            XorLayer128(newx, z, j);
        }

        CipherBase2.bnfp(data, newx, 0);
        CipherBase2.bnfp(data, newx, 64);

        for (j = 0; j <= 6 - 1; j++)
        {
            for (i = 0; i < 64; i++)
            {
                key[i] = BitPacker.ReadUInt64(k, keyIndex);
                keyIndex += 8;
            }

            if (backward != 0)
            {
                keyIndex += -1024;
            }

            XorLayer64(data, key, j);
        }

        // This group and the final group run their layers from the largest j down, the reverse of
        // the first two groups.
        for (j = 5 - 1; j >= 0; j--)
        {
            for (i = 0; i < 64; i++)
            {
                key[i] = BitPacker.ReadUInt64(k, keyIndex);
                keyIndex += 8;
            }

            if (backward != 0)
            {
                keyIndex += -1024;
            }

            XorLayer64(data, key, j);
        }

        CipherBase2.bnfp(newx, data, 0);
        CipherBase2.bnfp(newx, data, 64);

        for (j = 7 - 1; j >= 0; j--)
        {
            for (i = 0; i < 64; i++)
            {
                key[i] = BitPacker.ReadUInt64(k, keyIndex);
                keyIndex += 8;
            }

            if (backward != 0)
            {
                keyIndex += -1024;
            }

            CipherBase2.bnfp(z, key);
            XorLayer128(newx, z, j);
        }

        CipherBase2.bnfp(data, newx, 0);
        CipherBase2.bnfp(data, newx, 64);

        // The result is written back into x with the same interleaved layout used for reading.
        for (i = 0; i < 64; i++)
        {
            BitPacker.WriteUInt64(x, i * 16, data[i]);
            BitPacker.WriteUInt64(x, i * 16 + 8, data[64 + i]);
        }
    }
}
