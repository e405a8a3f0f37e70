/*
 * Builds DEFLATE Huffman codes for one alphabet. BuildTree turns the symbol frequencies in
 * dynamicTree into a tree. GenBitLength assigns code lengths capped at the descriptor's MaxLength
 * and totals the compressed sizes in the DeflaterState. GenCodes then turns those lengths into
 * canonical, bit-reversed codes. dynamicTree holds two shorts per node: n*2 is the frequency,
 * later replaced by the code, and n*2+1 is the parent index, later replaced by the code length.
 */
using System;

internal sealed class HuffmanEncoder2
{
    internal static readonly int[] extraLengthBits;
    internal static readonly int[] extraDistanceBits;
    internal static readonly int[] extraBitLengthBits;
    internal static readonly sbyte[] lengthCode;
    private static readonly sbyte[] distanceCode;
    internal static readonly sbyte[] bitLengthOrder;
    internal static readonly int[] staticLengthCodes;
    internal static readonly int[] staticDistanceCodes;
    internal short[] dynamicTree;
    internal int maxCode;
    internal DecodeTable treeDescriptor;

    internal static int DistanceToCode(int distance)
    {
        // Distances below 256 index the table directly; larger ones use 256 + (distance >>> 7), so
        // 1000 maps to 256 + 7 = 263.
        if (distance < 256)
        {
            return distanceCode[distance];
        }

        return distanceCode[256 + BitMath4.UnsignedShiftRight(distance, 7)];
    }

    internal void GenBitLength(DeflaterState state)
    {
        int bits, node;
        short[] tree = dynamicTree;
        int overflow, heapIndex, maxLength, member, extra;
        short[] staticTree = treeDescriptor.StaticTree;
        int extraBase;
        short frequency;
        int[] extraBits = treeDescriptor.ExtraBits;
        extraBase = treeDescriptor.BitCount;
        maxLength = treeDescriptor.MaxLength;
        overflow = 0;
        for (bits = 0; bits <= 15; bits++)
        {
            state.BitLengthCount[bits] = 0;
        }

        // The root, taken from Heap[HeapMax], gets length 0. Walking the heap outward from the
        // root means each node's parent already has its length, which is read through the parent
        // index still stored in the length slot.
        tree[state.Heap[state.HeapMax] * 2 + 1] = 0;
        for (heapIndex = state.HeapMax + 1; heapIndex < 573; heapIndex++)
        {
            node = state.Heap[heapIndex];
            bits = tree[tree[node * 2 + 1] * 2 + 1] + 1;
            // Over-long codes are clamped and counted; the loop below repairs the resulting code
            // set.
            if (bits > maxLength)
            {
                bits = maxLength;
                overflow++;
            }
            tree[node * 2 + 1] = (short)bits;
            if (node <= maxCode)
            {
                state.BitLengthCount[bits]++;
                extra = 0;
                if (node >= extraBase)
                {
                    extra = extraBits[node - extraBase];
                }

                frequency = tree[node * 2];
                state.OptimalLength += frequency * (bits + extra);
                if (staticTree != null)
                {
                    state.StaticLength += frequency * (staticTree[node * 2 + 1] + extra);
                }
            }
        }

        if (overflow == 0)
        {
            return;
        }

        // Each pass moves one leaf from the deepest level below maxLength down one level, where it
        // pairs with an overflowed leaf. That level loses one, the next gains two, maxLength loses
        // one, and overflow drops by two.
        do
        {
            bits = maxLength - 1;
            while (state.BitLengthCount[bits] == 0)
            {
                bits--;
            }

            state.BitLengthCount[bits]--;
            state.BitLengthCount[bits + 1] = (short)(state.BitLengthCount[bits + 1] + 2);
            state.BitLengthCount[maxLength]--;
            overflow -= 2;
        }
        while (overflow > 0);

        // Lengths are then reassigned walking back from the heap's end, where the least frequent
        // leaves sit, so those leaves get the longest codes. OptimalLength changes by the length
        // difference times the frequency.
        for (bits = maxLength; bits != 0; bits--)
        {
            node = state.BitLengthCount[bits];
            while (node != 0)
            {
                member = state.Heap[--heapIndex];
                if (member <= maxCode)
                {
                    if (tree[member * 2 + 1] != bits)
                    {
                        state.OptimalLength = (int)(state.OptimalLength + ((long)bits - (long)tree[member * 2 + 1]) * tree[member * 2]);
                        tree[member * 2 + 1] = (short)bits;
                    }

                    node--;
                }
            }
        }
    }

    internal void BuildTree(DeflaterState state)
    {
        int n;
        short[] tree = dynamicTree;
        int node, largest, m;
        short[] staticTree = treeDescriptor.StaticTree;
        int elements = treeDescriptor.MaxCode;
        largest = -1;
        state.HeapLength = 0;
        state.HeapMax = 573;
        for (n = 0; n < elements; n++)
        {
            if (tree[n * 2] != 0)
            {
                state.HeapLength++;
                state.Heap[state.HeapLength] = largest = n;
                state.Depth[n] = 0;
            }
            else
            {
                tree[n * 2 + 1] = 0;
            }
        }

        // At least two codes are forced, each with frequency 1, so a tree exists even with zero or
        // one used symbol; with none, symbols 0 and 1 are added. The totals are lowered to offset
        // the cost of these dummy frequencies.
        while (state.HeapLength < 2)
        {
            state.HeapLength++;
            node = largest < 2 ? ++largest : 0;
            state.Heap[state.HeapLength] = node;
            tree[node * 2] = 1;
            state.Depth[node] = 0;
            state.OptimalLength--;
            if (staticTree != null)
            {
                state.StaticLength -= staticTree[node * 2 + 1];
            }
        }

        maxCode = largest;
        for (n = state.HeapLength / 2; n >= 1; n--)
        {
            state.SiftDown(tree, n);
        }

        // Internal nodes are numbered from elements upward. Each pass merges the two least
        // frequent nodes and stores both below HeapMax, in the order GenBitLength later walks.
        node = elements;
        do
        {
            n = state.Heap[1];
            state.Heap[1] = state.Heap[state.HeapLength--];
            state.SiftDown(tree, 1);
            m = state.Heap[1];
            state.Heap[--state.HeapMax] = n;
            state.Heap[--state.HeapMax] = m;
            tree[node * 2] = (short)(tree[n * 2] + tree[m * 2]);
            state.Depth[node] = (sbyte)(Math.Max((byte)state.Depth[n], (byte)state.Depth[m]) + 1);
            tree[n * 2 + 1] = tree[m * 2 + 1] = (short)node;
            state.Heap[1] = node++;
            state.SiftDown(tree, 1);
        }
        while (state.HeapLength >= 2);

        state.Heap[--state.HeapMax] = state.Heap[1];
        GenBitLength(state);
        GenCodes(tree, largest, state.BitLengthCount);
    }

    internal static void GenCodes(short[] tree, int lastCode, short[] bitLengthCount)
    {
        int bits, n, length;
        short[] nextCode = new short[16];
        short code = 0;
        for (bits = 1; bits <= 15; bits++)
        {
            // Shift binds looser than addition, so this is (code + count) << 1. One length-1 code
            // and two length-2 codes therefore get 0, 10 and 11.
            nextCode[bits] = code = (short)(code + bitLengthCount[bits - 1] << 1);
        }

        for (n = 0; n <= lastCode; n++)
        {
            length = tree[n * 2 + 1];
            if (length != 0)
            {
                // Reversal lets the code be sent least significant bit first; the result
                // overwrites the frequency slot.
                tree[n * 2] = (short)BitReverse(nextCode[length]++, length);
            }
        }
    }

    internal static int BitReverse(int code, int length)
    {
        // Reverses the low length bits: 6 (110) with length 3 gives 3 (011).
        int result = 0;
        do
        {
            result |= code & 1;
            code = BitMath4.UnsignedShiftRight(code, 1);
            result <<= 1;
        }
        while (--length > 0);

        return BitMath4.UnsignedShiftRight(result, 1);
    }
}
