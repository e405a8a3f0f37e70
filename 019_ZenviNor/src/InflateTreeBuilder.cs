/// <summary>
/// Builds Huffman decoding tables for DEFLATE-style inflation. BuildHuffman counts code lengths and
/// rejects over-subscribed sets with -3. It then sorts symbols by length and writes three-int
/// entries into the shared hufts array: an operation code, a bit count, and a value or base.
/// Sub-tables are linked under a root table, and the build fails with -3 past 1440 entries. An
/// incomplete set yields -5 unless the longest code is one bit. Prepare clears the scratch counters
/// before each build. BuildTrees appends the literal/length and then the distance tables to one
/// hufts array and reports failures through the stream's header text.
/// </summary>
internal sealed class InflateTreeBuilder
{
    internal static readonly int[] FixedLiteralTable;
    internal static readonly int[] FixedDistanceTable;
    internal static readonly int[] LengthBaseTable;
    internal static readonly int[] LengthExtraTable;
    internal static readonly int[] DistanceBaseTable;
    internal static readonly int[] DistanceExtraTable;
    internal int[] huftCount;
    internal int[] workSpace;
    internal int[] bitLengthCounts;
    internal int[] extraBits;
    internal int[] lengthOffsets;
    internal int[] codeOffsets;
    private int BuildHuffman(int[] codeLengths, int offset, int count, int simpleCount, int[] bases, int[] extras, int[] tableIndex, int[] rootBits, int[] hufts, int[] usedHufts, int[] values)
    {
        int pos = 0;
        int code = count;
        do
        {
            bitLengthCounts[codeLengths[offset + pos]]++;
            pos++;
            code--;
        }
        while (code != 0);
        if (bitLengthCounts[0] == count)
        {
            tableIndex[0] = -1;
            rootBits[0] = 0;
            return 0;
        }
        int tableBits = rootBits[0];
        int current = 1;
        for (; current <= 15; current++)
        {
            if (bitLengthCounts[current] != 0)
            {
                break;
            }
        }
        int length = current;
        if (tableBits < current)
        {
            tableBits = current;
        }
        code = 15;
        for (; code != 0; code--)
        {
            if (bitLengthCounts[code] != 0)
            {
                break;
            }
        }
        int maxLength = code;
        if (tableBits > code)
        {
            tableBits = code;
        }
        rootBits[0] = tableBits;
        int dummyCodes = 1 << current;
        while (current < code)
        {
            if ((dummyCodes = dummyCodes - bitLengthCounts[current]) < 0)
            {
                return -3;
            }
            current++;
            dummyCodes <<= 1;
        }
        if ((dummyCodes = dummyCodes - bitLengthCounts[code]) < 0)
        {
            return -3;
        }
        bitLengthCounts[code] += dummyCodes;
        codeOffsets[1] = current = 0;
        pos = 1;
        int slot = 2;
        while ((code = code - 1) != 0)
        {
            codeOffsets[slot] = current = current + bitLengthCounts[pos];
            slot++;
            pos++;
        }
        code = 0;
        pos = 0;
        int next;
        do
        {
            if ((current = codeLengths[offset + pos]) != 0)
            {
                values[codeOffsets[current]++] = code;
            }
            pos++;
            next = code + 1;
            code = next;
        }
        while (next < count);
        count = codeOffsets[maxLength];
        codeOffsets[0] = code = 0;
        pos = 0;
        int level = -1;
        int bitsBefore = -tableBits;
        lengthOffsets[0] = 0;
        int tableBase = 0;
        int tableSize = 0;
        for (; length <= maxLength; length++)
        {
            int remaining = bitLengthCounts[length];
            int fill;
            while (remaining-- != 0)
            {
                while (length > bitsBefore + tableBits)
                {
                    level++;
                    bitsBefore += tableBits;
                    tableSize = maxLength - bitsBefore;
                    tableSize = tableSize > tableBits ? tableBits : tableSize;
                    current = length - bitsBefore;
                    if ((fill = 1 << current) > remaining + 1)
                    {
                        fill -= remaining + 1;
                        slot = length;
                        if (current < tableSize)
                        {
                            while ((current = current + 1) < tableSize)
                            {
                                if ((fill = fill << 1) <= bitLengthCounts[slot = slot + 1])
                                {
                                    break;
                                }
                                fill -= bitLengthCounts[slot];
                            }
                        }
                    }
                    tableSize = 1 << current;
                    if (usedHufts[0] + tableSize > 1440)
                    {
                        return -3;
                    }
                    lengthOffsets[level] = tableBase = usedHufts[0];
                    usedHufts[0] += tableSize;
                    if (level != 0)
                    {
                        codeOffsets[level] = code;
                        extraBits[0] = (sbyte)current;
                        extraBits[1] = (sbyte)tableBits;
                        current = Utf8Helpers.ShiftRightUnsigned(code, bitsBefore - tableBits);
                        extraBits[2] = tableBase - lengthOffsets[level - 1] - current;
                        System.Array.Copy((System.Array)extraBits, 0, (System.Array)hufts, (lengthOffsets[level - 1] + current) * 3, 3);
                    }
                    else
                    {
                        tableIndex[0] = tableBase;
                    }
                }
                extraBits[1] = (sbyte)(length - bitsBefore);
                if (pos >= count)
                {
                    extraBits[0] = 192;
                }
                else if (values[pos] < simpleCount)
                {
                    extraBits[0] = (sbyte)(values[pos] < 256 ? 0 : 96);
                    extraBits[2] = values[pos++];
                }
                else
                {
                    extraBits[0] = (sbyte)(extras[values[pos] - simpleCount] + 16 + 64);
                    extraBits[2] = bases[values[pos++] - simpleCount];
                }
                fill = 1 << length - bitsBefore;
                current = Utf8Helpers.ShiftRightUnsigned(code, bitsBefore);
                while (current < tableSize)
                {
                    System.Array.Copy((System.Array)extraBits, 0, (System.Array)hufts, (tableBase + current) * 3, 3);
                    current += fill;
                }
                current = 1 << length - 1;
                while ((code & current) != 0)
                {
                    code ^= current;
                    current = Utf8Helpers.ShiftRightUnsigned(current, 1);
                }
                code ^= current;
                int mask = (1 << bitsBefore) - 1;
                while ((code & mask) != codeOffsets[level])
                {
                    level--;
                    bitsBefore -= tableBits;
                    mask = (1 << bitsBefore) - 1;
                }
            }
        }
        if (dummyCodes == 0 || maxLength == 1)
        {
            return 0;
        }
        return -5;
    }

    internal int BuildCodeLengthTree(int[] codeLengths, int[] bits, int[] tree, int[] hufts, ZlibStream stream)
    {
        Prepare(19);
        huftCount[0] = 0;
        int result = BuildHuffman(codeLengths, 0, 19, 19, null, null, tree, bits, hufts, huftCount, workSpace);
        if (result == -3)
        {
            stream.SetHeaderText(ResourceStrings2.GetString(-922975275));
        }
        else if (result == -5 || bits[0] == 0)
        {
            stream.SetHeaderText(ResourceStrings2.GetString(-922975353));
            result = -3;
        }
        return result;
    }
    internal int BuildTrees(int literalCount, int distanceCount, int[] codeLengths, int[] literalBits, int[] distanceBits, int[] literalTree, int[] distanceTree, int[] hufts, ZlibStream stream)
    {
        Prepare(288);
        huftCount[0] = 0;
        int result = BuildHuffman(codeLengths, 0, literalCount, 257, LengthBaseTable, LengthExtraTable, literalTree, literalBits, hufts, huftCount, workSpace);
        if (result != 0 || literalBits[0] == 0)
        {
            if (result == -3)
            {
                stream.SetHeaderText(ResourceStrings2.GetString(-922975379));
            }
            else if (result != -4)
            {
                stream.SetHeaderText(ResourceStrings2.GetString(-922975404));
                result = -3;
            }
            return result;
        }
        Prepare(288);
        result = BuildHuffman(codeLengths, literalCount, distanceCount, 0, DistanceBaseTable, DistanceExtraTable, distanceTree, distanceBits, hufts, huftCount, workSpace);
        if (result != 0 || distanceBits[0] == 0 && literalCount > 257)
        {
            if (result == -3)
            {
                stream.SetHeaderText(ResourceStrings2.GetString(-922975425));
            }
            else if (result == -5)
            {
                stream.SetHeaderText(ResourceStrings2.GetString(-922975460));
                result = -3;
            }
            else if (result != -4)
            {
                stream.SetHeaderText(ResourceStrings2.GetString(-922974979));
                result = -3;
            }
            return result;
        }
        return 0;
    }
    internal static int GetDefaultTables(int[] literalBits, int[] distanceBits, int[][] literalTree, int[][] distanceTree, ZlibStream stream)
    {
        literalBits[0] = 9;
        distanceBits[0] = 5;
        literalTree[0] = FixedLiteralTable;
        distanceTree[0] = FixedDistanceTable;
        return 0;
    }

    private void Prepare(int size)
    {
        if (huftCount == null)
        {
            huftCount = new int[1];
            workSpace = new int[size];
            bitLengthCounts = new int[16];
            extraBits = new int[3];
            lengthOffsets = new int[15];
            codeOffsets = new int[16];
        }
        if (workSpace.Length < size)
        {
            workSpace = new int[size];
        }
        for (int index = 0; index < size; index++)
        {
            workSpace[index] = 0;
        }
        for (int index = 0; index < 16; index++)
        {
            bitLengthCounts[index] = 0;
        }
        for (int index = 0; index < 3; index++)
        {
            extraBits[index] = 0;
        }
        System.Array.Copy((System.Array)bitLengthCounts, 0, (System.Array)lengthOffsets, 0, 15);
        System.Array.Copy((System.Array)bitLengthCounts, 0, (System.Array)codeOffsets, 0, 16);
    }
}
