/*
 * Builds a length-limited Huffman code for one alphabet in the style of DEFLATE. BuildTree takes
 * symbol frequencies from DynamicTree and joins nodes through the fxf state into internal nodes.
 * GenerateBitLengths then turns tree depth into capped code lengths, and GenerateCodes assigns
 * bit-reversed canonical codes. Each node has two shorts in DynamicTree: a frequency that later
 * becomes the code, and a parent index that later becomes the bit length.
 */
using System;

internal sealed class HuffmanEncoder3
{
    public short[] DynamicTree;
    public int MaxCode;
    public EncodingTable StaticDescriptor;
    private static readonly sbyte[] extraLengthBits;
    private static readonly int[] lengthBase;
    private static readonly int[] distanceBase;
    private static readonly sbyte[] extraDistanceBits;
    private static readonly int[] extraBitLengthBase;
    private static readonly int[] bitLengthOrder;
    private static readonly int[] distanceCodeTable;
    private static readonly sbyte[] distanceCodes;

    public static sbyte[] GetExtraLengthBits()
    {
        return extraLengthBits;
    }

    public static int[] GetLengthBase()
    {
        return lengthBase;
    }

    public static int[] GetDistanceBase()
    {
        return distanceBase;
    }

    public static sbyte[] GetExtraDistanceBits()
    {
        return extraDistanceBits;
    }

    public static int[] GetExtraBitLengthBase()
    {
        return extraBitLengthBase;
    }

    public static int[] GetBitLengthOrder()
    {
        return bitLengthOrder;
    }

    public static int[] GetDistanceCodeTable()
    {
        return distanceCodeTable;
    }

    public static int DistanceCode(int distance)
    {
        // Distances below 256 index the table directly; larger ones use 256 + distance / 128, so a
        // distance of 1000 reads entry 263.
        if (distance < 256)
            return distanceCodes[distance];
        return distanceCodes[256 + (distance >> 7)];
    }

    public void BuildTree(fxf state)
    {
        int i, j, k, n;
        short[] tree = DynamicTree;
        short[] staticTree = StaticDescriptor.codeTable;
        int elements = StaticDescriptor.bitLength;
        k = -1;
        state.bdjc = 0;
        state.bdjd = 573;
        // Symbols with a nonzero frequency go into state.bdja from index 1 with depth 0;
        // zero-frequency symbols get length 0, which GenerateCodes skips.
        for (i = 0; i < elements; i++)
        {
            if (tree[i * 2] != 0)
            {
                k = i;
                state.bdja[++state.bdjc] = k;
                state.bdiz[i] = 0;
            }
            else
                tree[i * 2 + 1] = 0;
        }

        // At least two codes are forced with frequency 1: symbols 0 and 1 when the highest used
        // symbol is below 2, otherwise symbol 0 (if only symbol 5 occurs, 0 is added). bdje and
        // bdjf are lowered for each forced symbol.
        while (state.bdjc < 2)
        {
            int nextNode;
            if (k < 2)
                nextNode = ++k;
            else
                nextNode = 0;
            n = nextNode;
            state.bdja[++state.bdjc] = n;
            tree[n * 2] = 1;
            state.bdiz[n] = 0;
            --state.bdje;

            if (staticTree != null)
                state.bdjf -= staticTree[n * 2 + 1];
        }

        MaxCode = k;
        for (i = state.bdjc / 2; i >= 1; i--)
            state.bdlm(tree, i);
        n = elements;
        // Each pass removes two nodes, logs them in bdja from index bdjd downward, and creates
        // node n, numbered from elements upward, whose frequency is their sum and whose depth is
        // one more than the deeper child's.
        do
        {
            i = state.bdja[1];
            state.bdja[1] = state.bdja[state.bdjc--];
            state.bdlm(tree, 1);
            j = state.bdja[1];
            state.bdja[--state.bdjd] = i;
            state.bdja[--state.bdjd] = j;
            tree[n * 2] = (short)(tree[i * 2] + tree[j * 2]);
            state.bdiz[n] = (sbyte)(Math.Max(state.bdiz[i], state.bdiz[j]) + 1);
            tree[j * 2 + 1] = (short)n;
            tree[i * 2 + 1] = (short)n;
            state.bdja[1] = n++;
            state.bdlm(tree, 1);
        } while (state.bdjc >= 2);

        state.bdja[--state.bdjd] = state.bdja[1];
        GenerateBitLengths(state);
        GenerateCodes(tree, k, state.bdjb);
    }

    private static int BitReverse(int code, int length)
    {
        // Reverses the low length bits, so code 3 with length 3 (011) gives 6 (110).
        int i = 0;
        int t = code;
        do
        {
            i |= t & 1;
            t >>= 1;
            i <<= 1;
        } while (--length > 0);

        return i >>= 1;
    }

    private static void GenerateCodes(short[] tree, int maxCode, short[] bitLengthCount)
    {
        int bits;
        short code = 0;
        int n;
        // nextCode[len] is the first code of each length, found from the counts of all shorter
        // lengths; with two codes of length 1, nextCode[1] is 0, so they get codes 0 and 1.
        short[] nextCode = new short[16];
        for (bits = 1; bits <= 15; ++bits)
        {
            code = (short)((code + bitLengthCount[bits - 1]) << 1);
            nextCode[bits] = code;
        }

        for (n = 0; n <= maxCode; ++n)
        {
            int len = tree[n * 2 + 1];
            if (len != 0)
            {
                tree[n * 2] = (short)BitReverse(nextCode[len]++, len);
            }
        }
    }

    private void GenerateBitLengths(fxf state)
    {
        int bits;
        short[] tree = DynamicTree;
        short[] staticTree = StaticDescriptor.codeTable;
        int extraBase;
        short frequency;
        int[] extraBits = StaticDescriptor.widthTable;
        extraBase = StaticDescriptor.flagCount;
        int maxLength = StaticDescriptor.offsetValue;
        int overflow = 0;

        for (bits = 0; bits <= 15; bits++)
            state.bdjb[bits] = 0;
        // The last node logged is the root, given length 0; walking bdja upward from bdjd reaches
        // parents before children, so each length is the parent's length plus one.
        tree[state.bdja[state.bdjd] * 2 + 1] = 0;
        int i;
        for (i = state.bdjd + 1; i < 573; i++)
        {
            int node = state.bdja[i];
            bits = tree[tree[node * 2 + 1] * 2 + 1] + 1;
            // Lengths above the descriptor's offsetValue are clamped and counted; only leaves
            // (node <= MaxCode) are counted in bdjb and added to bdje and bdjf.
            if (bits > maxLength)
            {
                bits = maxLength;
                ++overflow;
            }

            tree[node * 2 + 1] = (short)bits;
            if (node > MaxCode)
                continue;

            ++state.bdjb[bits];
            int extra = 0;
            if (node >= extraBase)
                extra = extraBits[node - extraBase];

            frequency = tree[node * 2];
            state.bdje += frequency * (bits + extra);

            if (staticTree != null)
                state.bdjf += frequency * (staticTree[node * 2 + 1] + extra);
        }

        if (overflow == 0)
            return;

        // Each pass takes one code from the deepest used level below the cap, moves it one level
        // down together with a new sibling, and drops one code from the cap level, which removes
        // two overflowing codes.
        do
        {
            bits = maxLength - 1;
            while (state.bdjb[bits] == 0)
                --bits;
            --state.bdjb[bits];
            state.bdjb[bits + 1] = (short)(state.bdjb[bits + 1] + 2);
            --state.bdjb[maxLength];
            overflow -= 2;
        } while (overflow > 0);

        // Lengths are then given out again from the longest level down, walking bdja backward past
        // internal nodes, and bdje is corrected by the length change times the frequency.
        bits = maxLength;
        while (bits != 0)
        {
            int count = state.bdjb[bits];
            while (count != 0)
            {
                int node = state.bdja[--i];
                if (node > MaxCode)
                    continue;

                if (tree[node * 2 + 1] != bits)
                {
                    state.bdje = (int)(state.bdje + ((long)bits - (tree[node * 2 + 1])) * tree[node * 2]);
                    tree[node * 2 + 1] = (short)bits;
                }

                --count;
            }

            --bits;
        }
    }
}
