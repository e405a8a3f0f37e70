/*
 * Builds length-limited Huffman codes for a CodeLengthEncoder. GenerateCodeTable smooths the
 * caller's frequency array in place, builds a Huffman tree over the nonzero symbols to get
 * per-symbol code lengths, and then assigns canonical codes from those lengths. When the longest
 * code exceeds maxLength, the tree is rebuilt with small weights raised to a doubling floor until
 * it fits. HuffmanNode serves as both leaf and internal node, and nodes link to each other by
 * array index.
 */
using System;
using System.Collections;

internal struct HuffmanNode
{
    /// <summary>
    /// Left and Right are child positions counted from the offset where BuildLengths copies merged
    /// children, with -1 marking a leaf; a leaf's Symbol is its frequency index, while internal
    /// nodes carry -1.
    /// </summary>
    public int Left;
    public int Right;
    public long Weight;
    public int Symbol;

    public static void GenerateCodeTable(long[] frequencies, int maxLength, byte[] flags, HuffmanNode[] nodes, CodeLengthEncoder encoder)
    {
        int codeLength = encoder.GetCount();
        MathUtil3.FillArray<byte>(flags, (byte) 0);
        HuffmanNode.SmoothFrequencies(codeLength, flags, frequencies);
        HuffmanNode.BuildLengths(frequencies, codeLength, nodes, maxLength, encoder.GetLengths());
        HuffmanNode.AssignCodes(encoder);
    }

    /// <summary>
    /// Maps each 4-bit group of value through ByteTableC and places the results from bit 15
    /// downward, then shifts right by 16 - length so only the top length bits remain; length 0
    /// gives 0.
    /// </summary>
    public static long ReverseBits(int length, long value)
    {
        long num1 = 0;
        int num2 = 0;
        while (num2 < length)
        {
            num2 += 4;
            num1 |= (long) (ConstantTables.ByteTableC[(int) (value & 15)] << 16 - num2);
            value >>= 4;
        }
        long num3 = num1 >> 16 - length;
        return num3;
    }

    private static void AssignCodes(CodeLengthEncoder encoder)
    {
        int[] nextCodes = new int[16];
        int[] lengthCounts = new int[16];
        int count = encoder.GetCount();
        for (int index = 0; index < count; ++index)
        {
            int length = (int) encoder.GetLengths()[index];
            ++lengthCounts[length];
        }
        // The 16-entry arrays require lengths from 0 to 15. Unused symbols have length 0, and
        // their count is dropped so they don't push real codes apart.
        lengthCounts[0] = 0;
        nextCodes[0] = 0;
        int code = 0;
        for (int index = 1; index <= 15; ++index)
        {
            // The first code of each length is (first code of the previous length + count of that
            // length) << 1. For lengths {2,1,3,3} the first codes are 0, 2 and 6, so the four
            // symbols get 10, 0, 110 and 111 before reversal.
            code = code + lengthCounts[index - 1] << 1;
            nextCodes[index] = code;
        }
        for (int index = 0; index < count; ++index)
        {
            int length = (int) encoder.GetLengths()[index];
            encoder.GetCodes()[index] = (short) HuffmanNode.ReverseBits(length, nextCodes[length]++);
        }
    }

    private static void BuildLengths(long[] frequencies, int count, HuffmanNode[] nodes, int maxLength, byte[] lengths)
    {
        int used = 0;
        for (int index = 0; index < count; ++index)
        {
            if (frequencies[index] != 0L)
                ++used;
        }
        if (used == 0)
            return;
        // Leaves occupy nodes[0..used), and each merge copies two children from offset = used
        // onward, so nodes needs at least 3*used - 2 entries.
        int offset = used;
        // Each retry doubles the floor on small weights, which flattens the tree; the loop also
        // stops once the shift turns minWeight negative.
        for (long minWeight = 1; minWeight > 0L; minWeight <<= 1)
        {
            int length = used;
            int num5 = 0;
            for (int index = 0; index < count; ++index)
            {
                if (frequencies[index] != 0L)
                {
                    nodes[num5].Weight = frequencies[index] < minWeight ? minWeight : frequencies[index];
                    nodes[num5].Symbol = index;
                    nodes[num5].Left = -1;
                    nodes[num5].Right = -1;
                    ++num5;
                }
            }
            // The comparer orders by descending weight and then ascending symbol, and insertion
            // keeps that order, so the two lightest nodes are always last.
            Array.Sort((Array) nodes, 0, length, (IComparer) new HuffmanNode.WeightComparer());
            // With a single used symbol no tree is built, and that symbol gets length 1.
            if (length > 1)
            {
                int num6 = 0;
                // Each pass merges the two lightest nodes and inserts the sum before the first
                // node no heavier than it; the net change is one node fewer (-2 here, +1 from
                // ++length). Frequencies {5,1,1} first merge symbols 1 and 2 into 2, then that
                // node with symbol 0 into 7, which gives lengths {1,2,2}.
                for (; length > 1; ++length)
                {
                    nodes[offset + num6++] = nodes[length - 1];
                    nodes[offset + num6++] = nodes[length - 2];
                    long num7 = nodes[offset + num6 - 1].Weight + nodes[offset + num6 - 2].Weight;
                    length -= 2;
                    int index = 0;
                    while (index < length && nodes[index].Weight > num7)
                        ++index;
                    if (length - index > 0)
                        Array.Copy((Array) nodes, index, (Array) nodes, index + 1, length - index);
                    nodes[index].Weight = num7;
                    nodes[index].Symbol = -1;
                    nodes[index].Left = num6 - 1;
                    nodes[index].Right = num6 - 2;
                }
                HuffmanNode.AssignLengths(nodes[0], nodes, offset, lengths, 0);
            }
            else if (length == 1)
                lengths[nodes[0].Symbol] = (byte) 1;
            int num8 = (int) lengths[0];
            for (int index = 1; index < count; ++index)
            {
                if (num8 < (int) lengths[index])
                    num8 = (int) lengths[index];
            }
            if (num8 <= maxLength)
                break;
        }
    }

    private static void SmoothFrequencies(int count, byte[] flags, long[] frequencies)
    {
        // Trims trailing zeros from count; if every entry is zero, nothing is changed.
        for (; count >= 0; --count)
        {
            if (count == 0)
                return;
            if (frequencies[count - 1] != 0L)
                break;
        }
        long num1 = frequencies[0];
        int num2 = 0;
        // Flags runs of equal values (zeros at least 5 long, other values at least 7 long) so the
        // averaging below leaves them intact.
        for (int index = 0; index < count + 1; ++index)
        {
            if (index == count || frequencies[index] != num1)
            {
                if (num1 == 0L && num2 >= 5 || num1 != 0L && num2 >= 7)
                {
                    for (int index1 = 0; index1 < num2; ++index1)
                        flags[index - index1 - 1] = (byte) 1;
                }
                num2 = 1;
                if (index != count)
                    num1 = frequencies[index];
            }
            else
                ++num2;
        }
        int num3 = 0;
        long num4 = frequencies[0];
        long num5 = 0;
        for (int index = 0; index < count + 1; ++index)
        {
            // A group ends at the end of the data, at a flagged entry or just after one, or at a
            // value not within 3 of the target num4, so a flagged entry always forms a group of
            // one.
            if (index == count || (int) flags[index] != 0 || index != 0 && (int) flags[index - 1] != 0 || !HuffmanNode.IsClose((int) frequencies[index], (int) num4))
            {
                // A group of 4 or more, or of 3 summing to zero, is replaced by its rounded mean,
                // which stays at least 1 unless the group was all zero; {10,11,9,10,50} becomes
                // {10,10,10,10,50}.
                if (num3 >= 4 || num3 >= 3 && num5 == 0L)
                {
                    long num6 = (num5 + (long) (num3 / 2)) / (long) num3;
                    if (num6 < 1L)
                        num6 = 1L;
                    if (num5 == 0L)
                        num6 = 0L;
                    for (int index1 = 0; index1 < num3; ++index1)
                        frequencies[index - index1 - 1] = num6;
                }
                num3 = 0;
                num5 = 0L;
                // The next target is the rounded mean of the next four entries, or the entry
                // itself near the end.
                if (index < count - 3)
                    num4 = (frequencies[index] + frequencies[index + 1] + frequencies[index + 2] + frequencies[index + 3] + 2L) / 4L;
                else if (index < count)
                    num4 = frequencies[index];
                else
                    num4 = 0L;
            }
            ++num3;
            if (index != count)
            {
                num5 += frequencies[index];
                if (num3 >= 4)
                    num4 = (num5 + (long) (num3 / 2)) / (long) num3;
            }
        }
    }

    private static void AssignLengths(HuffmanNode node, HuffmanNode[] nodes, int offset, byte[] lengths, int depth)
    {
        if (node.Left >= 0)
        {
            HuffmanNode.AssignLengths(nodes[offset + node.Left], nodes, offset, lengths, depth + 1);
            HuffmanNode.AssignLengths(nodes[offset + node.Right], nodes, offset, lengths, depth + 1);
        }
        else
            lengths[node.Symbol] = (byte) depth;
    }

    private static bool IsClose(int a, int b) => Math.Abs(a - b) < 4;

    private sealed class WeightComparer : IComparer
    {
        public int Compare(object a, object b)
        {
            HuffmanNode node1 = (HuffmanNode) a;
            HuffmanNode node2 = (HuffmanNode) b;
            int num = (int) (node2.Weight - node1.Weight);
            if (num == 0)
                num = node1.Symbol - node2.Symbol;
            return num;
        }
    }
}
