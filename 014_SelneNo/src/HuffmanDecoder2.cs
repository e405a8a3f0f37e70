/*
 * Decodes prefix-coded symbols from a bit stream in one of two modes, chosen by phase. ReadHeader
 * sets up a simple code of one or two literal symbols (phase 1). ReadCodeLengths reads
 * run-length-coded code lengths through a nested decoder; BuildCodes turns them into canonical
 * codes, AssignCodes orders them and BuildTable fills a two-level lookup table (phase 0).
 * ReadSymbol then either returns a stored literal or walks the table through DecodeFromTable. The
 * table, phase, symbol count and symbol array belong to each instance, while the reader is shared
 * with any nested decoder.
 */
using System;
using System.Collections;
using SelneNo.CoreExceptions;

internal sealed class HuffmanDecoder2
{
    /// <summary>
    /// Orders entries by their left-aligned codes, largest first, so long codes that share their
    /// top eight bits sit together for BuildTable. Shifting right by one before the int cast keeps
    /// both values below 2^31, so the subtraction cannot overflow.
    /// </summary>
    public sealed class DescendingCodeComparer : IComparer
    {
        public DescendingCodeComparer()
        {
        }

        public int Compare(object x, object y)
        {
            PackedValues first = (PackedValues)x;
            return (int)(((PackedValues)y).GetLargeValue() >> 1) - (int)(first.GetLargeValue() >> 1);
        }
    }

    private readonly BitStreamReader3 reader;

    /// <summary>
    /// Flat lookup table: the first BuildTable call lays down a 256-slot root indexed by eight
    /// stream bits, and subtables for longer codes are appended after it. In each slot, first holds
    /// a symbol and second a code length. A negative second marks a link: its first is the
    /// subtable's start and its magnitude is the subtable's bit width.
    /// </summary>
    private ShortTriplet3[] table;

    /// <summary>
    /// Nonzero means simple mode (from ReadHeader or a single-symbol code); zero means table
    /// lookup.
    /// </summary>
    private int phase;

    /// <summary>
    /// In simple mode this is 1 or 2; after a table build it is the number of symbols with a
    /// nonzero length.
    /// </summary>
    private int symbolCount;

    private short[] symbolValues;

    public HuffmanDecoder2(BitStreamReader3 input)
    {
        reader = input;
        // Two slots are enough, because simple mode holds at most two symbols.
        SetSymbolValues(new short[2]);
    }

    public ShortTriplet3[] Table()
    {
        return table;
    }

    public void SetTable(ShortTriplet3[] value)
    {
        table = value;
    }

    public int Phase()
    {
        return phase;
    }

    public void SetPhase(int value)
    {
        phase = value;
    }

    public int SymbolCount()
    {
        return symbolCount;
    }

    public void SetSymbolCount(int value)
    {
        symbolCount = value;
    }

    public short[] SymbolValues()
    {
        return symbolValues;
    }

    public void SetSymbolValues(short[] value)
    {
        symbolValues = value;
    }

    /// <summary>
    /// Packs each coded symbol as its length, its code shifted to the top of 32 bits and its symbol
    /// index. Codes longer than eight bits come first, sorted by code in descending order, followed
    /// by codes of one to eight bits in symbol order. Symbols with length 0 are left out. Example:
    /// code 110 of length 3 becomes 110 followed by 29 zero bits.
    /// </summary>
    public void AssignCodes(short[] codes, int[] lengths)
    {
        int limit = 8;
        PackedValues[] entries = new PackedValues[codes.Length];
        for (int i = 0; i < codes.Length; i++)
        {
            entries[i] = new PackedValues();
        }

        int count = 0;
        for (short i = 0; i < codes.Length; i++)
        {
            // The slot is written before the length test; a slot that is not taken is overwritten
            // by the next symbol.
            entries[count].SetFlagByte((byte)lengths[i]);
            if (entries[count].GetFlagByte() > limit)
            {
                entries[count].SetLargeValue((uint)codes[i]);
                PackedValues entry = entries[count];
                entry.SetLargeValue(entry.GetLargeValue() << 32 - entries[count].GetFlagByte());
                entries[count].SetSmallValue(i);

                count++;
            }
        }

        DescendingCodeComparer comparer = new DescendingCodeComparer();
        // Only the long entries in [0, count) are sorted, so the short entries appended below keep
        // their symbol order.
        Array.Sort((Array)entries, 0, count, (IComparer)comparer);

        for (short i = 0; i < codes.Length; i++)
        {
            // Stops once every slot is used, so the array is never overrun.
            if (count >= entries.Length)
            {
                break;
            }

            entries[count].SetFlagByte((byte)lengths[i]);
            if (entries[count].GetFlagByte() != 0 && entries[count].GetFlagByte() <= limit)
            {
                entries[count].SetLargeValue((uint)codes[i]);
                PackedValues entry = entries[count];
                entry.SetLargeValue(entry.GetLargeValue() << 32 - entries[count].GetFlagByte());
                entries[count].SetSmallValue(i);

                count++;
            }
        }

        int entryCount = count;
        // The root table is eight bits wide, matching limit.
        BuildTable(entries, entryCount, 0, limit, 0);
    }

    /// <summary>
    /// Reads lengths for count symbols. First, up to 19 three-bit lengths for the length alphabet
    /// are stored in the order given by CodeTables.CodeLengthOrder, with the rest left at 0, and
    /// they build the nested decoder. Symbols from that decoder then give the lengths, which
    /// BuildCodes turns into this decoder's code. Returns 0 when the nested build reports failure.
    /// </summary>
    public int ReadCodeLengths(int count)
    {
        int remaining;
        int[] lengths = null;
        HuffmanDecoder2 lengthDecoder = new HuffmanDecoder2(reader);
        int[] codeLengthLengths = new int[19];
        // Four bits give 0 to 15, so between 4 and 19 entries are read.
        int codeLengthCount = 4 + reader.ReadBits(4);
        if (codeLengthCount > 19)
        {
            throw new CompressorException(StringTable.GetString(1522768481));
        }

        for (int i = 0; i < codeLengthCount; i++)
        {
            codeLengthLengths[(int)CodeTables.CodeLengthOrder[i]] = reader.ReadBits(3);
        }

        if (lengthDecoder.BuildCodes(codeLengthLengths, 19) < 0)
        {
            return 0;
        }

        lengths = new int[count];
        int fill = 0;
        int previous;
        // Optional cap on the number of decoded symbols. Example: a three-bit value of 1 gives
        // bits = 4, so remaining = 2 + a four-bit value, which is 2 to 17. Lengths not reached
        // stay 0.
        if (reader.ReadBit())
        {
            int bits = 2 + 2 * reader.ReadBits(3);
            remaining = 2 + reader.ReadBits(bits);

            if (remaining > count)
            {
                throw new CompressorException(StringTable.GetString(1522768437));
            }
        }
        else
        {
            remaining = count;
        }

        // A repeat code 16 that comes before any nonzero length repeats 8.
        previous = 8;
        int position = 0;
        int symbol;
        while (position < count)
        {
            // Each decoded symbol, whether a literal or a repeat code, uses up one from remaining.
            if (remaining-- == 0)
            {
                break;
            }

            symbol = lengthDecoder.ReadSymbol();

            // Symbols 0 to 15 are literal lengths; a zero length does not change previous.
            if (symbol < 16)
            {
                lengths[position++] = symbol;
                if (symbol > 0)
                {
                    previous = symbol;
                }

                continue;
            }

            int repeat = 0;
            // Reset so that codes 17 and 18 fill zeros.
            fill = 0;
            // Code 16 repeats the last nonzero length 3 to 6 times, 17 writes 3 to 10 zeros, and
            // 18 writes 11 to 138 zeros.
            switch (symbol)
            {
                case 16:
                    repeat = 3 + reader.ReadBits(2);
                    fill = previous;
                    break;
                case 17:
                    repeat = 3 + reader.ReadBits(3);
                    break;
                case 18:
                    repeat = 11 + reader.ReadBits(7);
                    break;
            }

            // A run may not pass the end of the array.
            if (position + repeat > count)
            {
                throw new CompressorException(StringTable.GetString(1522768391));
            }

            while (repeat-- > 0)
            {
                lengths[position++] = fill;
            }
        }

        return BuildCodes(lengths, count);
    }

    /// <summary>
    /// Reads a simple code. One bit gives one or two symbols, and a flag bit decides whether the
    /// first symbol takes eight bits or one; the second symbol always takes eight. Example: a count
    /// bit of 1 and a flag of 0 give a first symbol of 0 or 1 followed by an eight-bit second
    /// symbol.
    /// </summary>
    public void ReadHeader()
    {
        SetSymbolCount(reader.ReadBits(1) + 1);

        if (reader.ReadBit())
        {
            SymbolValues()[0] = (short)reader.ReadBits(8);
        }
        else
        {
            SymbolValues()[0] = (short)reader.ReadBits(1);
        }

        if (SymbolCount() == 2)
        {
            SymbolValues()[1] = (short)reader.ReadBits(8);
        }

        SetPhase(1);
    }

    /// <summary>
    /// In simple mode a single symbol costs no bits, and two symbols are chosen by one bit.
    /// </summary>
    public int ReadSymbol()
    {
        if (Phase() != 0)
        {
            if (SymbolCount() == 1)
            {
                return SymbolValues()[0];
            }

            return SymbolValues()[reader.ReadBits(1)];
        }

        return DecodeFromTable();
    }

    /// <summary>
    /// Assigns canonical codes. Lengths are visited from 1 upward, symbols of the same length take
    /// consecutive codes in index order, and the code is doubled after each length. Example:
    /// lengths {2, 1, 3, 3} give symbol 1 code 0, symbol 0 code 10, and symbols 2 and 3 codes 110
    /// and 111. Returns 0; invalid lengths throw.
    /// </summary>
    private int BuildCodes(int[] lengths, int count)
    {
        int used = 0;
        int maxLength = 0;
        int lastIndex = 0;
        // Counts nonzero lengths only up to two, since exactly one means a zero-bit code.
        for (int i = 0; i < count; i++)
        {
            if (lengths[i] > 0)
            {
                used++;
                lastIndex = i;

                if (used > 1)
                {
                    break;
                }
            }
        }

        // The lone symbol is then returned by ReadSymbol without reading any bit.
        if (used == 1)
        {
            SetSymbolCount(1);
            SymbolValues()[0] = Convert.ToInt16(lastIndex);
            SetPhase(1);

            return 0;
        }

        for (int i = 0; i < count; i++)
        {
            maxLength = MathUtils.Max(maxLength, lengths[i]);
        }

        // All lengths zero, or any length above 15, is rejected.
        if (maxLength == 0 || maxLength > 15)
        {
            throw new CompressorException(StringTable.GetString(1522768594));
        }

        short[] codes = new short[count];
        int code = 0;
        SetSymbolCount(0);

        for (int length = 1; length <= maxLength; length++)
        {
            for (int j = 0; j < count; j++)
            {
                if (lengths[j] == length)
                {
                    codes[j] = (short)code++;
                    int symbols = SymbolCount();
                    SetSymbolCount(symbols + 1);
                }
            }
            code <<= 1;
        }

        if (SymbolCount() == 0)
        {
            throw new CompressorException(StringTable.GetString(1522768554));
        }

        // The table is built before phase 0 is set, so a throw from BuildTable leaves the phase
        // unchanged.
        AssignCodes(codes, lengths);
        SetPhase(0);

        return 0;
    }

    /// <summary>
    /// Maps eight stream bits through CodeTables.ReverseBits and looks the result up in the root
    /// table. A plain slot gives the symbol and its length. A link slot instead makes the decoder
    /// consume the eight root bits and take extraBits more. Those bits are mapped the same way,
    /// shifted right by 8 - extraBits, and the subtable start from the slot's first is added.
    /// </summary>
    private int DecodeFromTable()
    {
        long index = uint.MaxValue & reader.ReadBits(8, true);
        index = CodeTables.ReverseBits[index];

        int symbol = Table()[index].GetFirst();

        int length = Table()[index].GetSecond();
        if (length < 0)
        {
            reader.ReadBitArray(8);
            int extraBits = -length;
            index = uint.MaxValue & reader.ReadBits(extraBits, true);
            index = uint.MaxValue & (CodeTables.ReverseBits[index] >> 8 - extraBits) + symbol;
            symbol = Table()[index].GetFirst();
            length = Table()[index].GetSecond();
        }

        // Consumes only the bits the code used; in the link case, the subtable slot's length
        // counts only the bits after the first eight.
        reader.ReadBitArray(length);

        return symbol;
    }

    /// <summary>
    /// Appends a table of 2^bits slots after any existing ones and fills it from count entries
    /// beginning at start. Returns the index of the new table's first slot. An entry no longer than
    /// bits fills 2^(bits - length) consecutive slots. Longer entries with the same top bits share
    /// one link slot to a recursively built subtable. Entries are changed in place.
    /// </summary>
    private int BuildTable(PackedValues[] entries, int count, int tablePosition, int bits, int start)
    {
        // A root build starts at 0, and each subtable starts at the table's current end.
        int tableStart = Table() != null ? Table().Length : 0;
        int tableEnd = (1 << bits) + tableStart;

        if (Table() == null)
        {
            SetTable(new ShortTriplet3[tableEnd]);
        }
        else if (Table().Length < tableEnd)
        {
            Array.Resize(ref table, tableEnd);
        }

        // Cleared slots get length 0, which marks them as free, and symbol -1.
        for (int i = tableStart; i < tableEnd; i++)
        {
            ShortTriplet3 slot = new ShortTriplet3();
            slot.SetSecond(0);
            slot.SetFirst(-1);
            Table()[i] = slot;
        }

        for (int j = 0; j < count; j++)
        {
            byte length = entries[start + j].GetFlagByte();
            uint code = entries[start + j].GetLargeValue();
            int symbol = entries[start + j].GetSmallValue();

            if (length <= bits)
            {
                // The top bits of the left-aligned code pick the first slot. Example: with bits 8,
                // code 10 of length 2 starts at slot 128 and fills 64 slots, 128 to 191.
                uint slotIndex = code >> 32 - bits;
                int fillCount = 1 << bits - length;

                for (int k = 0; k < fillCount; k++)
                {
                    // A used slot means two codes overlap, so the lengths do not form a valid
                    // prefix code.
                    if (Table()[tableStart + slotIndex].GetSecond() != 0)
                    {
                        throw new CompressorException(StringTable.GetString(1522767203));
                    }

                    Table()[tableStart + slotIndex].SetSecond(length);
                    Table()[tableStart + slotIndex].SetFirst(Convert.ToInt16(symbol));
                    slotIndex++;
                }

                continue;
            }

            // Strips the root bits: the entry keeps its remaining length, and its code moves up by
            // bits, ready for the subtable.
            length -= Convert.ToByte(bits);

            uint prefix = code >> 32 - bits;
            byte subBits = length;
            entries[start + j].SetFlagByte(length);
            entries[start + j].SetLargeValue(code << bits);

            int next = j + 1;

            // Gathers the following entries with the same prefix, which the descending sort has
            // placed together, and tracks the longest remaining length.
            for (; next < count; next++)
            {
                length = (byte)(entries[start + next].GetFlagByte() - bits);
                if (length <= 0)
                {
                    break;
                }

                code = entries[start + next].GetLargeValue();
                if (code >> 32 - bits != prefix)
                {
                    break;
                }

                entries[start + next].SetFlagByte(length);
                entries[start + next].SetLargeValue(code << bits);

                subBits = (byte)MathUtils.Max(subBits, length);
            }

            // Lengths are capped at 15 and the root takes eight bits, so remaining lengths are at
            // most 7 and this cap leaves them whole.
            subBits = (byte)MathUtils.Min(subBits, bits);

            uint prefixIndex = prefix;
            // Marks the slot as a link: the negative length is the subtable width, and first is
            // set once the subtable's start is known.
            Table()[tableStart + prefixIndex].SetSecond(Convert.ToInt16(-subBits));

            int subTable = BuildTable(entries, next - j, tableEnd + j, subBits, start + j);
            if (subTable < 0)
            {
                return subTable;
            }

            Table()[tableStart + prefixIndex].SetFirst(Convert.ToInt16(subTable));

            // Skips past the entries the subtable has consumed.
            j = next - 1;
        }

        return tableStart;
    }
}
