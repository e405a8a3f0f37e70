/*
 * Represents one JPEG Huffman table as carried in a DHT segment, and derives from it the arrays
 * used to encode and decode entropy-coded data. The 16 per-length code counts and the symbol
 * values are the source data. Prepare turns them, in a fixed order, into per-position code sizes,
 * canonical code words, decoding limits and offsets, per-symbol encoding entries and an 8-bit fast
 * lookup. ReadTables parses and prepares every table in a marker segment, and WriteTables
 * serialises tables back into one segment.
 */
using System;
using System.Collections.Generic;
using System.IO;


[Serializable]
internal sealed class HuffmanTable : ICloneable
{

    /// <summary>
    /// Table class (upper 4 bits) and table ID (lower 4 bits)
    /// </summary>
    public byte Header;
    /// <summary>
    /// Number of code words with each code length, 16 entries
    /// </summary>
    private byte[] tableCodeLength;
    /// <summary>
    /// Code word associated with each symbol position
    /// </summary>
    private int[] codes;

    /// <summary>
    /// Code length of each symbol position in code order, followed by a 0 terminator; GenerateSize
    /// fills it and GenerateCode reads it.
    /// </summary>
    private byte[] symbols;

    /// <summary>
    /// Number of symbols, equal to the sum of the 16 code counts.
    /// </summary>
    private int symbolCount;

    /// <summary>
    /// Largest code word of each length 1 to 16, or -1 where a length has no codes, with index 17
    /// holding int.MaxValue.
    /// </summary>
    private int[] maxCodes;

    private short[] lookupLengths;

    /// <summary>
    /// Set through SetPrepared or by WriteTables; Prepare itself does not change it.
    /// </summary>
    private bool prepared;

    /// <summary>
    /// Per code length, the value added to a code word to get that code's index in symbolValues.
    /// </summary>
    private int[] offsets;

    /// <summary>
    /// derived data constructed for encoding
    /// codes for each symbol
    /// </summary>
    private int[] codeBySymbol = new int[256];

    /// <summary>
    /// derived data constructed for encoding
    /// length of each symbol's code
    /// </summary>
    private int[] symbolByCode = new int[256];

    /// <summary>
    /// symbols ordered in increasing code length
    /// </summary>
    private byte[] symbolValues = new byte[256];

    /// <summary>
    /// derived data constructed for decoding
    /// </summary>
    private int[] fastLengths = new int[256];

    /// <summary>
    /// derived data constructed for decoding
    /// </summary>
    private int[] fastCodes = new int[256];

    /// <summary>
    /// Starts with a zeroed 17-entry count array and the 256-entry arrays from the field
    /// initializers; ReadTables fills these in place.
    /// </summary>
    public HuffmanTable()
    {
        SetCodeLengths(new byte[17]);
    }


    /// <summary>
    /// Keeps both arrays by reference and does not call Prepare, so the derived tables stay empty
    /// until Prepare runs.
    /// </summary>
    public HuffmanTable(byte[] bits, byte[] vals)
    {
        SetCodeLengths(bits);
        symbolValues = vals;

    }
    /// <summary>
    /// Unlike the two-array constructor, this one prepares the table at once; bits needs 17 entries
    /// because indices 1 to 16 are read.
    /// </summary>
    public HuffmanTable(byte tableClass, byte tableId, byte[] bits, byte[] vals)
    {
        SetLowNibble(tableId);
        SetHighNibble(tableClass);
        SetCodeLengths(bits);
        symbolValues = vals;
        Prepare();
    }


    /// <summary>
    /// Gets the table code length
    /// <para>Return 17 length array.0 field is not used. 1-16 filled is code count</para>
    /// </summary>
    public byte[] GetCodeLengths()
    {
        return tableCodeLength;
    }

    public void SetCodeLengths(byte[] p)
    {
        tableCodeLength = p;
    }


    /// <summary>
    /// Return Huffman table ID 4 bits is used
    /// </summary>
    public byte GetLowNibble()
    {
        return (byte)(Header & 0x0f);
    }

    /// <summary>
    /// Huffman table ID 4 bits is used
    /// </summary>
    public void SetLowNibble(byte id)
    {
        // Keeps the upper four bits and ORs in id; for example, Header 0x10 with id 1 becomes
        // 0x11.
        Header = (byte)((Header & 0xf0) | id);
    }

    public int[] GetCodeBySymbol()
    {
        return codeBySymbol;
    }

    public void SetCodeBySymbol(int[] p)
    {
        codeBySymbol = p;
    }

    public int[] GetSymbolByCode()
    {
        return symbolByCode;
    }

    public void SetSymbolByCode(int[] p)
    {
        symbolByCode = p;
    }

    public int[] GetCodes()
    {
        return codes;
    }

    public void SetCodes(int[] p)
    {
        codes = p;
    }

    public byte[] GetSymbols()
    {
        return symbols;
    }

    public void SetSymbols(byte[] p)
    {
        symbols = p;
    }

    public byte[] GetSymbolValues()
    {
        return symbolValues;
    }

    public void SetSymbolValues(byte[] p)
    {
        symbolValues = p;
    }

    public int GetSymbolCount()
    {
        return symbolCount;
    }

    public void SetSymbolCount(int p)
    {
        symbolCount = p;
    }

    public int[] GetFastLengths()
    {
        return fastLengths;
    }

    public void SetFastLengths(int[] p)
    {
        fastLengths = p;
    }

    public int[] GetFastCodes()
    {
        return fastCodes;
    }

    public void SetFastCodes(int[] p)
    {
        fastCodes = p;
    }

    public int[] GetMaxCodes()
    {
        return maxCodes;
    }

    public void SetMaxCodes(int[] p)
    {
        maxCodes = p;
    }

    public short[] GetLookupLengths()
    {
        return lookupLengths;
    }

    public void SetLookupLengths(short[] p)
    {
        lookupLengths = p;
    }

    public bool IsPrepared()
    {
        return prepared;
    }

    public void SetPrepared(bool p)
    {
        prepared = p;
    }


    public byte GetHighNibble()
    {
        // Shifts out the four ID bits, so a Header of 0x11 gives 1.
        return (byte)(Header >> 4);
    }


    public void SetHighNibble(byte p)
    {
        // ORs the shifted class into Header. In the four-argument constructor Header starts at 0,
        // so class 1 with ID 1 yields 0x11.
        Header = (byte)(Header | (p << 4));
    }

    public int[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(int[] p)
    {
        offsets = p;
    }



    /// <summary>
    /// Clone HuffmanTable instance
    /// </summary>
    /// <returns></returns>
    public HuffmanTable Duplicate()
    {
        return (HuffmanTable)Clone();
    }

    /// <summary>
    /// Deep copy
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
        // Builds a fresh table and replaces each of its arrays with copies; the arrays copied with
        // Array.Clone share no storage with this instance.
        HuffmanTable ht = new HuffmanTable();
        ht.Header = this.Header;

        ht.SetSymbolCount(GetSymbolCount());
        ht.SetPrepared(IsPrepared());

        ht.SetCodeLengths((this.GetCodeLengths().Clone() as byte[]));
        ht.SetCodeBySymbol((this.GetCodeBySymbol().Clone() as int[]));
        ht.SetSymbolByCode((this.GetSymbolByCode().Clone() as int[]));
        ht.SetCodes(ArrayHelpers.CloneInts(this.GetCodes()));

        ht.SetSymbols(ArrayHelpers.CloneBytes(this.GetSymbols()));
        ht.SetSymbolValues((this.GetSymbolValues().Clone() as byte[]));

        ht.SetFastLengths((this.GetFastLengths().Clone() as int[]));
        ht.SetFastCodes((this.GetFastCodes().Clone() as int[]));
        ht.SetMaxCodes(ArrayHelpers.CloneInts(this.GetMaxCodes()));
        ht.SetLookupLengths(ArrayHelpers.CloneShorts(this.GetLookupLengths()));

        ht.SetOffsets(ArrayHelpers.CloneInts(this.GetOffsets()));

        return ht;
    }

    /// <summary>
    /// The order is required. GenerateSize fills symbols and symbolCount, GenerateCode turns those
    /// sizes into codes, DecoderTables and EncoderTables read the codes, and OrderCodes reads the
    /// codes and code counts.
    /// </summary>
    public void Prepare()
    {
        GenerateSize();
        GenerateCode();
        DecoderTables();
        EncoderTables();
        OrderCodes();
    }


    /// <summary>
    /// Read huffman tables from stream
    /// </summary>
    /// <param name="reader">input stream provides huffman table data</param>
    /// <returns></returns>
    internal static HuffmanTable[] ReadTables(JpegMarkerReader reader)
    {
        int left;
        HuffmanTable ht;
        int count;
        int i, j;

        List<HuffmanTable> ret = new List<HuffmanTable>();
        // The two-byte length field counts itself, so consumption starts at 2. Each table then
        // adds 1 header byte, 16 count bytes and its symbols.
        left = 2;
        int length;
        reader.ReadMarkerLength(out length);

        // The loop runs while segment bytes remain, so one segment can carry several tables.
        while (left < length)
        {
            ht = new HuffmanTable();
            int il;
            if (!reader.ReadMarkerByte(out il))
            {
                throw new ProcessingException("Invalid Huffman table");
            }
            ht.Header = (byte)il;

            left++;
            count = 0;
            for (i = 1; i <= 16; i++)
            {
                int ix;
                if (!reader.ReadMarkerByte(out ix))
                {
                    throw new ProcessingException("Invalid Huffman table");
                }
                ht.GetCodeLengths()[i] = (byte)ix;
                count = count + ht.GetCodeLengths()[i];
            }
            left = left + 16;
            // Rejects a table listing more symbols than symbolValues can hold (256 for a new
            // table) before any symbol is read.
            if (count > ht.symbolValues.Length)
            {
                throw new ProcessingException("Invalid Huffman table");
            }
            for (j = 0; j < count; j++)
            {
                int ij;
                if (!reader.ReadMarkerByte(out ij))
                {
                    throw new ProcessingException("Invalid Huffman table");
                }
                ht.symbolValues[j] = (byte)ij;
            }
            left = left + count;
            // generate codes for encoding/decoding data
            // in image
            ht.Prepare();
            ret.Add(ht);
        }
        return ret.ToArray();

    }

    internal static void WriteTables(DataWriter cs, HuffmanTable[] tables)
    {
        MemoryStream ms = new MemoryStream(4096);
        try
        {
            // 0xFF 0xC4 is the JPEG DHT marker. The tables are buffered in a MemoryStream first
            // because the segment length has to be written before them.
            cs.WriteByte(0xff);
            cs.WriteByte(0xc4);
            int count;
            foreach (HuffmanTable ht in tables)
            {
                ms.WriteByte(ht.Header);
                int sum = 0;
                for (int i = 1; i <= 16; i++)
                {
                    ms.WriteByte(ht.GetCodeLengths()[i]);
                    sum = sum + ht.GetCodeLengths()[i];
                }

                for (count = 0; count < sum; count++)
                {
                    ms.WriteByte(ht.symbolValues[count]);
                }
                ht.SetPrepared(true);

            }
            // The length counts its own two bytes, so one table with 12 symbols gives 1 + 16 + 12
            // + 2 = 31. Only ms.Length bytes are copied, because GetBuffer can include spare
            // capacity.
            cs.WriteUInt16((ushort)(ms.Length + 2));
            ((ByteSource)cs).Write(ms.GetBuffer(), 0, (int)ms.Length);
        }
        finally
        {
            ms.Dispose();
        }

    }


    /// <summary>
    /// Generate codes from code sizes
    /// </summary>
    private void GenerateCode()
    {
        // Assigns canonical codes. Codes of one length are consecutive, and moving to the next
        // length doubles the next free code. For example, sizes 2,3,3,0 give codes 0, 2 and 3. The
        // loop stops at the 0 terminator, so an empty table yields no codes.
        SetCodes(new int[257]);
        int code = 0, si = GetSymbols()[0], k = 0;
        byte[] t1 = GetSymbols();
        int[] t2 = GetCodes();
        while (t1[k] != 0)
        {
            while (t1[k] == si)
            {
                t2[k] = code;
                k++;
                code++;
            }

            // After the codes of length si, code is one past the last one. A value above 2^si
            // means the counts overflow that length; for example, three 1-bit codes reach 3, which
            // is more than 2.
            if (code > (1 << si))
            {
                throw new ProcessingException("Invalid Huffman table");
            }

            code <<= 1;
            si++;
        }
    }

    /// <summary>
    /// Fills the 8-bit lookup tables used for fast decoding
    /// </summary>
    private void OrderCodes()
    {
        // Clearing first leaves length 0 for every byte value that does not start with a code of 8
        // bits or fewer.
        Array.Clear(GetFastLengths(), 0, GetFastLengths().Length);
        int p = 0;

        int j;
        int min_code, max_code;
        int[] t1 = GetCodes();
        int[] t2 = fastLengths;
        int[] t3 = GetFastCodes();
        byte[] t4 = symbolValues;

        // Each code of length j up to 8 owns every 8-bit value that starts with it, which is
        // 2^(8-j) entries from code << (8-j). For example, the 2-bit code 10 fills indices 128 to
        // 191 with length 2 and its symbol.
        for (j = 1; j <= 8; j++)
        {
            for (int i = 1; i <= GetCodeLengths()[j]; i++)
            {
                min_code = t1[p] << (8 - j);
                max_code = 1 << (8 - j);
                while (max_code > 0)
                {
                    t2[min_code] = j;             // how many bits in this run
                    t3[min_code] = t4[p];         // symbol
                    --max_code;
                    ++min_code;

                }
                // p follows symbol positions in code order, which matches the loop because both
                // are sorted by length.
                p++;
            }
        }

    }



    /// <summary>
    /// decoder tables - not all codes are defined. This ensures
    /// that illegal codes fail when scanned.
    /// </summary>
    private void DecoderTables()
    {
        // In the sizes 2,3,3 example, length 2 gets offset 0 and max code 0. Length 3 gets offset
        // 1 - 2 = -1 and max code 3, so code 3 of length 3 maps to index 3 + (-1) = 2. Lengths
        // with no codes get -1 so that nothing matches them, and entry 17 is int.MaxValue as a
        // stopping value.
        SetLookupLengths(new short[18]);
        int i, p;
        int[] maxcode = new int[18];
        int[] offsetTable = new int[18];
        int[] codeWord = GetCodes();
        byte[] codeLen = GetCodeLengths();
        p = 0;
        for (i = 1; i <= 16; i++)
        {
            if (codeLen[i] == 0)
            {
                maxcode[i] = -1;
                continue;
            }

            offsetTable[i] = p - codeWord[p];
            p = p + codeLen[i];

            // maximum code for this bit size
            maxcode[i] = codeWord[p - 1];

        }
        maxcode[17] = int.MaxValue;
        SetMaxCodes(maxcode);
        SetOffsets(offsetTable);
    }

    private void EncoderTables()
    {
        // Both arrays are indexed by symbol value. codeBySymbol receives the code word and
        // symbolByCode receives that code's length from symbols. Symbols not in the table keep 0.
        codeBySymbol = new int[257];
        symbolByCode = new int[257];
        for (int i = 0; i < GetSymbolCount(); i++)
        {
            int symbol = symbolValues[i];
            codeBySymbol[symbol] = GetCodes()[i];
            symbolByCode[symbol] = GetSymbols()[i];
        }
    }
    /// <summary>
    /// Generate sizes from code length table
    /// </summary>
    private void GenerateSize()
    {
        // Repeats each length by its count, so one 2-bit and two 3-bit codes give 2,3,3. A 0
        // terminator follows for GenerateCode to stop on, and 257 entries leave room for 256 sizes
        // plus that terminator.
        byte[] huffsize = new byte[257];
        int i, j;
        i = 0;
        for (byte l = 1; l <= 16; l++)
        {
            for (j = 1; j <= GetCodeLengths()[l]; j++)
            {
                huffsize[i] = l;
                i++;
            }
        }
        huffsize[i] = 0;
        SetSymbolCount(i);
        SetSymbols(huffsize);
    }
}
