/// <summary>
/// Builds a ushort table by spreading its indices into bit planes, pushing each plane through a
/// network of masked bit swaps, and reading the results back out per index. SwapBitSlices performs
/// one layer, TransformBlock runs 23 layers with masks walked through y 256 bytes at a time, and
/// BuildTable drives both. Sizes come from the base fields bnfo, bnfm and bnfn.
/// </summary>
internal sealed class BitsliceTransform : CipherBase2
{
    #region Constructor

    internal BitsliceTransform(int x, int y, int z)
        : base(x, y, z)
    { }

    #endregion

    #region Common

    /// <summary>
    /// For distance 2^z, pairs x[pos] with x[pos + 2^z] inside blocks of 2^(z+1) and uses XOR to
    /// swap the bits selected by the next mask word. Each call covers 32 pairs, so y needs 32 words
    /// and x needs 64. For example, z = 0 pairs 0-1, 2-3 and so on.
    /// </summary>
    internal static void SwapBitSlices(ulong[] x, ulong[] y, int z)
    {
        int pos;
        int t2, t4;

        int o = 0;

        t2 = 1 << z;

        for (t4 = 0; t4 < 64; t4 += t2 * 2)
            for (pos = t4; pos < t4 + t2; pos++)
            {
                ulong tmp = x[pos] ^ x[pos + t2];
                tmp &= y[o++];
                x[pos] ^= tmp;
                x[pos + t2] ^= tmp;
            }
    }

    private void TransformBlock(byte[] x, byte[] y, int z)
    {
        int y1;
        var x1 = new ulong[64];
        byte[] subBlock;
        int subBlockStartIdx, subBlockInc;
        var y2 = new ulong[64];

        //subBlocks
        BitPacker.ReadUInt64Array(x, 0, x1, 0, 64);

        // Direction 0 walks the masks forward from bnfn*2 + 40. Any other value starts (2*bnfo -
        // 2) strides of 256 later and steps back each stage.
        if (z == 0)
        {
            subBlockInc = 256;
            subBlockStartIdx = bnfn * 2 + 40;
        }
        else
        {
            subBlockInc = -256;
            subBlockStartIdx = bnfn * 2 + 40 + ((2 * bnfo) - 2) * 256;
        }

        //first sub block
        bnfp(x1, x1);

        // The outer stages read 64 32-bit words (256 bytes) and pass them through bnfp first. The
        // middle stages read 32 64-bit words, also 256 bytes, and use them as they are. Only the
        // first 32 entries of y2 are read by SwapBitSlices, so leftovers from earlier stages are
        // never used.
        for (y1 = 0; y1 <= 5; y1++)
        {
            subBlock = y;

            for (int i = 0; i < 64; i++)
                y2[i] = BitPacker.ReadUInt32(subBlock, subBlockStartIdx + i * 4);

            bnfp(y2, y2);
            SwapBitSlices(x1, y2, y1);

            subBlockStartIdx += subBlockInc;
        }

        //second sub block
        bnfp(x1, x1);

        for (y1 = 0; y1 <= 5; y1++)
        {
            subBlock = y;

            BitPacker.ReadUInt64Array(subBlock, subBlockStartIdx, y2, 0, 32);

            SwapBitSlices(x1, y2, y1);

            subBlockStartIdx += subBlockInc;
        }

        //second sub block
        for (y1 = 4; y1 >= 0; y1--)
        {
            subBlock = y;

            BitPacker.ReadUInt64Array(subBlock, subBlockStartIdx, y2, 0, 32);

            SwapBitSlices(x1, y2, y1);

            subBlockStartIdx += subBlockInc;
        }

        //first sub block
        bnfp(x1, x1);

        for (y1 = 5; y1 >= 0; y1--)
        {
            subBlock = y;

            for (int i = 0; i < 64; i++)
                y2[i] = BitPacker.ReadUInt32(subBlock, subBlockStartIdx + i * 4);

            bnfp(y2, y2);
            SwapBitSlices(x1, y2, y1);

            subBlockStartIdx += subBlockInc;
        }

        bnfp(x1, x1);

        BitPacker.WriteUInt64Array(x, 0, x1, 0, 64);
    }

    #endregion

    #region CipherBase2 implementation

    internal override void BuildTable(ushort[] x, byte[] y)
    {
        int z;
        ushort i;
        int t3;

        var y1 = new byte[bnfo][];
        for (int j1 = 0; j1 < bnfo; j1++)
        {
            for (int j = 0; j < ((1 << bnfo) / 8); j++)
            {
                y1[j1] = new byte[(1 << bnfo) / 8];
            }
        }

        for (i = 0; i < (1 << bnfo); i++)
        {
            ushort j = BitPacker.ShiftReversed16(i, bnfo);
            for (t3 = 0; t3 < bnfo; t3++)
                y1[t3][i / 8] |= (byte)(((j >> t3) & 1) << (i % 8));
        }

        for (var j1 = 0; j1 < bnfo; j1++)
        {
            TransformBlock(y1[j1], y, 0);
        }

        // Reassembles bit z of every plane into x[z], with plane bnfo-1 as the top bit. For
        // example, with three planes where only planes 0 and 2 have bit z set, x[z] = 5.
        for (z = 0; z < bnfm; z++)
        {
            x[z] = 0;
            for (t3 = bnfo - 1; t3 >= 0; t3--)
            {
                x[z] <<= 1;
                x[z] |= (ushort)((y1[t3][z / 8] >> (z % 8)) & 1);
            }
        }
    }

    #endregion
}
