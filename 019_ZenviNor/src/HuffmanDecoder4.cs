/*
 * Decodes Huffman-coded symbols from a BitStreamReader4. ReadHeader sets up a shortcut code of one
 * or two literal symbols. ReadCodeLengths reads code lengths through a nested decoder, and
 * BuildFromLengths turns those lengths into canonical codes. BuildTable then lays the codes into a
 * lookup table through FillTable, with an 8-bit root level and sub-tables for longer codes. State
 * 1 makes DecodeSymbol answer from symbols and depth; state 0 makes it look codes up in table, so
 * a build or ReadHeader is expected before any decode.
 */
using System;

using ZenviNor.CadExceptions;

/// <summary>
/// Huffman decoder
/// </summary>
internal sealed class HuffmanDecoder4
{
    /// <summary>
    /// The nested length decoder in ReadCodeLengths shares this reader, so its reads interleave
    /// with this decoder's reads in stream order.
    /// </summary>
    private readonly BitStreamReader4 reader;

    /// <summary>
    /// The root level is 256 entries indexed by 8 bits; FillTable appends sub-tables for longer
    /// codes after it in the same array.
    /// </summary>
    private ShortRegisters[] table;

    private int state;

    /// <summary>
    /// In shortcut mode this is the symbol count, 1 or 2; after BuildFromLengths it counts the
    /// symbols that have a nonzero length.
    /// </summary>
    private int depth;

    private short[] symbols;

    public HuffmanDecoder4(BitStreamReader4 decompressor)
    {
        reader = decompressor;
        SetSymbols(new short[2]);
    }

    public ShortRegisters[] GetTable()
    {
        return table;
    }

    public void SetTable(ShortRegisters[] value)
    {
        table = value;
    }

    public int GetState()
    {
        return state;
    }

    public void SetState(int value)
    {
        state = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public short[] GetSymbols()
    {
        return symbols;
    }

    public void SetSymbols(short[] value)
    {
        symbols = value;
    }

    /// <summary>
    /// Builds one item per symbol holding its length, its code aligned to the top of 32 bits, and
    /// the symbol. Codes longer than 8 bits come first and are sorted; codes of 1 to 8 bits follow
    /// in symbol order. FillTable receives only the filled items.
    /// </summary>
    public void BuildTable(short[] codes, int[] bitLen)
    {
        int num = default(int);
        ValueHolder7[] array;
        short num2, num3;
        int num4;
        int num5 = 8;
        array = new ValueHolder7[codes.Length];
        for (num4 = 0; num4 < codes.Length; num4++)
        {
            array[num4] = new ValueHolder7();
        }

        num = 0;
        for (num2 = 0; num2 < codes.Length; num2++)
        {
            array[num].SetByteValue((byte)bitLen[num2]);
            if (array[num].GetByteValue() > num5)
            {
                array[num].SetUintValue((uint)codes[num2]);
                // Left-aligning makes the code's top 8 bits the root index; e.g. a 10-bit code
                // 0x2A5 becomes 0xA9400000, which has root index 0xA9.
                array[num].SetUintValue(array[num].GetUintValue() << 32 - array[num].GetByteValue());
                array[num].SetShortValue(num2);
                num++;
            }
        }

        LengthComparer comparer = new LengthComparer();
        // Sorting in descending code order puts long codes that share the same top 8 bits next to
        // each other, and FillTable gathers sub-table groups from such consecutive runs.
        Array.Sort(array, 0, num, comparer);
        for (num3 = 0; num3 < codes.Length; num3++)
        {
            if (num >= array.Length)
            {
                break;
            }

            array[num].SetByteValue((byte)bitLen[num3]);
            // Symbols with length 0 are not part of the code and get no item.
            if (array[num].GetByteValue() != 0 && array[num].GetByteValue() <= num5)
            {
                array[num].SetUintValue((uint)codes[num3]);
                array[num].SetUintValue(array[num].GetUintValue() << 32 - array[num].GetByteValue());
                array[num].SetShortValue(num3);
                num++;
            }
        }

        int num6 = num;
        FillTable(array, num6, 0, num5, 0);
    }

    public int ReadCodeLengths(int alphabetSize)
    {
        int num, num2, i;
        int[] array;
        int j, k;
        HuffmanDecoder4 lengthDecoder = new HuffmanDecoder4(reader);
        array = null;
        int[] array2 = new int[19];
        // Between 4 and 19 code-length lengths are stored, 3 bits each, at positions given by
        // ConstantTables.ShortTable; positions that are not listed stay 0.
        int num3 = 4 + reader.ReadBitsAsInt(4);
        if (num3 > 19)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923760589));
        }

        for (j = 0; j < num3; j++)
        {
            array2[ConstantTables.ShortTable[j]] = reader.ReadBitsAsInt(3);
        }

        if (lengthDecoder.BuildFromLengths(array2, 19) < 0)
        {
            return 0;
        }

        array = new int[alphabetSize];
        int num4, num5;
        if (reader.ReadBool())
        {
            // An optional limit on how many length symbols are decoded. A 3-bit field n gives a
            // width of 2 + 2n bits, and the limit is 2 plus that many bits; e.g. n = 1 reads 4
            // bits, and a value of 5 gives a limit of 7.
            int num6 = 2 + 2 * reader.ReadBitsAsInt(3);
            k = 2 + reader.ReadBitsAsInt(num6);
            if (k > alphabetSize)
            {
                throw new CompressorException(ResourceStrings2.GetString(-923760153));
            }
        }
        else
        {
            k = alphabetSize;
        }

        // Code 16 repeats the last nonzero length, which starts at 8, so a 16 that comes before
        // any nonzero length repeats 8.
        num4 = 8;
        num = 0;
        while (num < alphabetSize)
        {
            // Each decoded symbol counts once against the limit, including repeat codes; lengths
            // not reached stay 0.
            if (k-- == 0)
            {
                break;
            }

            i = lengthDecoder.DecodeSymbol();
            if (i < 16)
            {
                array[num++] = i;
                if (i > 0)
                {
                    num4 = i;
                }
            }
            else
            {
                num2 = 0;
                num5 = 0;
                // Code 16 repeats the last nonzero length 3 to 6 times, 17 writes 3 to 10 zeros
                // and 18 writes 11 to 138 zeros; num5 stays 0 for 17 and 18.
                switch (i)
                {
                    case 16:
                        num2 = 3 + reader.ReadBitsAsInt(2);
                        num5 = num4;
                        break;
                    case 17:
                        num2 = 3 + reader.ReadBitsAsInt(3);
                        break;
                    case 18:
                        num2 = 11 + reader.ReadBitsAsInt(7);
                        break;
                }

                // A run past the end is rejected; e.g. at position 250 of 256, a run of 7 throws.
                if (num + num2 > alphabetSize)
                {
                    throw new CompressorException(ResourceStrings2.GetString(-923760171));
                }

                while (num2-- > 0)
                {
                    array[num++] = num5;
                }
            }
        }

        return BuildFromLengths(array, alphabetSize);
    }

    public void ReadHeader()
    {
        // One bit selects 1 or 2 symbols. A flag then chooses an 8-bit or a 1-bit first symbol,
        // and any second symbol is 8 bits.
        SetDepth(reader.ReadBitsAsInt(1) + 1);
        if (reader.ReadBool())
        {
            GetSymbols()[0] = (short)reader.ReadBitsAsInt(8);
        }
        else
        {
            GetSymbols()[0] = System.Convert.ToInt16(reader.ReadBitsAsInt(1));
        }

        if (GetDepth() == 2)
        {
            GetSymbols()[1] = System.Convert.ToInt16(reader.ReadBitsAsInt(8));
        }

        SetState(1);
    }

    public int DecodeSymbol()
    {
        if (GetState() == 0)
        {
            return DecodeFromTable();
        }

        // With two symbols, one bit picks between them; with a single symbol, no bits are
        // consumed.
        if (GetDepth() != 1)
        {
            return GetSymbols()[reader.ReadBitsAsInt(1)];
        }

        return GetSymbols()[0];
    }

    private int BuildFromLengths(int[] bitLen, int alphabetSize)
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        // The count stops at the second used symbol, so num == 1 means exactly one symbol, which
        // gets a zero-bit shortcut code.
        for (; num4 < alphabetSize; num4++)
        {
            if (bitLen[num4] > 0)
            {
                num++;
                num3 = num4;
                if (num > 1)
                {
                    break;
                }
            }
        }

        if (num == 1)
        {
            SetDepth(1);
            GetSymbols()[0] = System.Convert.ToInt16(num3);
            SetState(1);
            return 0;
        }

        num4 = 0;
        for (; num4 < alphabetSize; num4++)
        {
            num2 = MathUtil3.Max(num2, bitLen[num4]);
        }

        // All-zero lengths and any length above 15 are rejected.
        if (num2 == 0 || num2 > 15)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923760256));
        }

        short[] array = new short[alphabetSize];
        num3 = 0;
        SetDepth(0);
        // Canonical assignment: each length from 1 upward gives consecutive codes in symbol order,
        // then the next code doubles. E.g. lengths A:1, B:2, C:2 give A = 0, B = 10, C = 11.
        num = 1;
        for (; num <= num2; num++)
        {
            num4 = 0;
            for (; num4 < alphabetSize; num4++)
            {
                if (bitLen[num4] != num)
                {
                    continue;
                }

                array[num4] = (short)num3++;
                int num5 = GetDepth();
                SetDepth(num5 + 1);
            }

            num3 <<= 1;
        }

        if (GetDepth() == 0)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923760261));
        }

        BuildTable(array, bitLen);
        SetState(0);
        return 0;
    }

    private int DecodeFromTable()
    {
        // Takes 8 bits with the flag set and maps them through ConstantTables.ByteTableD to a root
        // index.
        long num = 0xFFFFFFFFL & reader.ReadBitsAsInt(8, true);
        num = ConstantTables.ByteTableD[num];
        int num2 = GetTable()[num].GetSymbol();
        int num3 = GetTable()[num].GetLength();
        // A negative length marks a sub-table link: the symbol field holds the sub-table start and
        // the negated length its index width. The 8 root bits are consumed, then the next bits
        // index the sub-table.
        if (num3 < 0)
        {
            reader.ReadBits(8);
            int num4 = -num3;
            num = 0xFFFFFFFFL & reader.ReadBitsAsInt(num4, true);
            num = 0xFFFFFFFFL & (ConstantTables.ByteTableD[num] >> 8 - num4) + num2;
            num2 = GetTable()[num].GetSymbol();
            num3 = GetTable()[num].GetLength();
        }

        // Consumes the length stored in the final entry; for a sub-table hit, that is the length
        // left beyond the root bits.
        reader.ReadBits(num3);
        return num2;
    }

    /// <summary>
    /// Builds one table level by appending 2^rootSize empty entries after the current end. Short
    /// codes fill slots by replication, and each group of longer codes sharing the top rootSize
    /// bits recurses into a sub-table. Returns the level's start offset, which the caller stores as
    /// the link.
    /// </summary>
    private int FillTable(ValueHolder7[] hufflist, int numActiveValues, int numProcessed, int rootSize, int numInVector)
    {
        int i;
        byte b;
        int num = GetTable()?.Length ?? 0;
        uint num2;
        byte b2;
        int num3;
        int num4 = (1 << rootSize) + num;
        if (GetTable() == null)
        {
            SetTable(new ShortRegisters[num4]);
        }
        else if (GetTable().Length < num4)
        {
            Array.Resize(ref table, num4);
        }

        uint num5;
        for (int j = num; j < num4; j++)
        {
            ShortRegisters[] obj = GetTable();
            int num6 = j;
            ShortRegisters obj2 = new ShortRegisters();
            // Length 0 marks an empty slot, so that overlapping codes can be detected.
            obj2.SetLength(0);
            obj2.SetSymbol(-1);
            obj[num6] = obj2;
        }

        for (i = 0; i < numActiveValues; i++)
        {
            b = hufflist[numInVector + i].GetByteValue();
            num2 = hufflist[numInVector + i].GetUintValue();
            int k;
            uint num7;
            uint value;
            int symbol = hufflist[numInVector + i].GetShortValue();
            if (b <= rootSize)
            {
                num5 = num2 >> 32 - rootSize;
                // A code of b bits fills 2^(rootSize - b) consecutive slots, one for each value of
                // the unused low bits; e.g. a 6-bit code in an 8-bit root fills 4 slots.
                int num8 = 1 << rootSize - b;
                for (k = 0; k < num8; k++)
                {
                    if (GetTable()[num + (long)(ulong)num5].GetLength() != 0)
                    {
                        // A slot that is already filled means two codes overlap, so the lengths do
                        // not form a prefix code.
                        throw new CompressorException(ResourceStrings2.GetString(-923760329));
                    }

                    GetTable()[num + (long)(ulong)num5].SetLength(b);
                    GetTable()[num + (long)(ulong)num5].SetSymbol(System.Convert.ToInt16(symbol));
                    num5++;
                }
            }
            else
            {
                // The root bits are stripped from a long code: its length drops by rootSize, and
                // the code shifts left so the next bits lead.
                b -= System.Convert.ToByte(rootSize);
                num7 = num2 >> 32 - rootSize;
                b2 = b;
                hufflist[numInVector + i].SetByteValue(b);
                hufflist[numInVector + i].SetUintValue(num2 << rootSize);
                num3 = i + 1;
                // Gathers the following items that have the same root prefix; b2 becomes their
                // longest remaining length, capped at rootSize so each sub-table has at most 256
                // entries.
                for (; num3 < numActiveValues; num3++)
                {
                    b = (byte)(hufflist[numInVector + num3].GetByteValue() - rootSize);
                    if (b <= 0)
                    {
                        break;
                    }

                    num2 = hufflist[numInVector + num3].GetUintValue();
                    if (num2 >> 32 - rootSize != num7)
                    {
                        break;
                    }

                    hufflist[numInVector + num3].SetByteValue(b);
                    hufflist[numInVector + num3].SetUintValue(num2 << rootSize);
                    b2 = (byte)MathUtil3.Max(b2, b);
                }

                b2 = (byte)MathUtil3.Min(b2, rootSize);
                value = num7;
                // The root slot stores the sub-table width as a negative length; its symbol field
                // is set to the sub-table start once the recursion returns.
                GetTable()[num + (long)(ulong)value].SetLength(System.Convert.ToInt16(-b2));
                int num9;
                num9 = FillTable(hufflist, num3 - i, num4 + i, b2, numInVector + i);
                if (num9 < 0)
                {
                    return num9;
                }

                GetTable()[num + (long)(ulong)value].SetSymbol(System.Convert.ToInt16(num9));
                // Skips the items that were just placed in the sub-table.
                i = num3 - 1;
            }
        }

        return num;
    }

    public sealed class LengthComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            ValueHolder7 obj = (ValueHolder7)x;
            // Halving both values before subtracting keeps the difference inside int range, so its
            // sign gives descending order.
            return (int)((((ValueHolder7)y).GetUintValue() >> 1) - (obj.GetUintValue() >> 1));
        }
    }
}
