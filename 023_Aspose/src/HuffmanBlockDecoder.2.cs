/// <summary>
/// Decodes one Huffman-coded 64-coefficient block per scan component in zigzag order.
/// InitializeTables must run first: it fills m (first-coefficient tables) and b (tables for
/// coefficients 1..63) per component index k, which DecodeBlocks reads. Both methods set counter B,
/// which each call lowers by one.
/// </summary>
internal sealed class HuffmanBlockDecoder : DecoderBase2
{
    public HuffmanBlockDecoder(DecoderOptions options) : base(options)
    {
        this.n = options;
        this.m = new HuffmanTable[10];
        this.b = new HuffmanTable[10];
        this.B = this.n.t();
    }

    public override int DecodeBlocks(short[][] blocks)
    {
        // Once B has counted down to zero, mBiFv runs before anything is decoded; when n.t() is 0
        // the countdown is never checked.
        if (this.n.t() != 0 && this.B == 0)
        {
            mBiFv();
        }

        int result, k, s;
        short[] coef;
        int componentIndex;
        int[] natural = this.n.kvf().jwa();
        var ncomp = this.n.kvf().n();
        int[] zigzag = ScanOrderTables.GetZigzagOrder();
        for (k = 0; k < ncomp; k++)
        {
            coef = blocks[k];
            if (!this.d(this.m[k], out result))
            {
                return -1;
            }

            if (result != 0)
            {
                if ((!mjt(result)))
                {
                    return -1;
                }

                result = DecoderBase2.d(mju(result), result);
            }

            componentIndex = natural[k];
            // The first coefficient is a difference from a running sum kept per component in fuu:
            // a previous sum of 40 and a decoded -3 give 37, which becomes the new sum.
            result = result + fuu[componentIndex];
            fuu[componentIndex] = result;
            coef[0] = (short)result;
            for (s = 1; s < 64; s++)
            {
                if (!this.d(this.b[k], out result))
                {
                    return -1;
                }

                // The high nibble is the count of zeros skipped and the low nibble the bit size of
                // the next value, so 0x25 skips 2 zeros and then reads a 5-bit value.
                int run = result >> 4;
                result = result & 15;
                if (result != 0)
                {
                    s = s + run;
                    if (s > 63)
                    {
                        return -1;
                    }

                    if ((!mjt(result)))
                    {
                        return -1;
                    }

                    int size = mju(result);
                    result = DecoderBase2.d(size, result);
                    coef[zigzag[s]] = (short)result;
                }
                else
                {
                    // Size 0 with run 15 skips 16 positions (15 here plus the loop step); any
                    // other run ends the block, and the coefficients after it are not written.
                    if (run != 15)
                    {
                        break;
                    }

                    s = s + 15;
                }
            }
        }

        this.B = this.B - 1;
        return ncomp;
    }

    public override void InitializeTables()
    {
        for (int i = 0; i < this.n.kvf().n(); i++)
        {
            ChunkDescriptor tab;
            int scanselector = this.d().kvf().jwa()[i];
            tab = this.n.kvd().npt()[scanselector];
            foreach (HuffmanTable currentTable in this.n.d().Values)
            {
                // Tables with high nibble 1 are matched on tab.d(), all others on tab.v(); if
                // several tables match, the last one enumerated wins.
                if (currentTable.GetHighNibble() == 1)
                {
                    if (currentTable.GetLowNibble() == tab.d())
                    {
                        this.b[i] = currentTable;
                    }
                }
                else if (currentTable.GetLowNibble() == tab.v())
                {
                    this.m[i] = currentTable;
                }
            }
        }

        this.B = this.n.t();
        this.c();
    }
}
