using System;
using System.Collections.Generic;
using System.IO;

#if !SILVERLIGHT && !WINDOWS_PHONE
[Serializable]
#endif
internal sealed class HuffmanTable2
{
    #region Fields

    public byte ClassAndId;
    private byte[] codeLengths = new byte[17];
    private int[] huffCodes;
    private byte[] huffSizes;
    private int codeCount;
    private int[] maxCode;
    private short[] fastLookup;
    private bool written;
    private int[] valOffset;
    private int[] fastCodes = new int[256];
    private int[] fastCodeSizes = new int[256];
    private byte[] symbols = new byte[256];
    private int[] fastLengths = new int[256];
    private int[] fastSymbols = new int[256];
    #endregion

    #region Properties

    /// <summary>
    /// Gets the count of Huffman codes of each length.
    /// </summary>
    /// <value>
    /// The count of Huffman codes.
    /// </value>
    public byte[] GetCodeLengths()
    {
        return this.codeLengths;
    }

    /// <summary>
    /// Sets the count of Huffman codes of each length.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetCodeLengths(byte[] value)
    {
        this.codeLengths = value;
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <value>
    /// The identifier.
    /// </value>
    public byte GetTableId()
    {
        return (byte)(ClassAndId & 0x0f);
    }

    /// <summary>
    /// Sets the identifier.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetTableId(byte value)
    {
        this.ClassAndId = (byte)(this.ClassAndId & 0xf0 | value);
    }

    /// <summary>
    /// Gets the Huffman code of each symbol.
    /// </summary>
    /// <value>
    /// The codes by symbol.
    /// </value>
    public int[] GetFastCodes()
    {
        return this.fastCodes;
    }

    /// <summary>
    /// Sets the Huffman code of each symbol.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetFastCodes(int[] value)
    {
        this.fastCodes = value;
    }

    /// <summary>
    /// Gets the Huffman code size of each symbol.
    /// </summary>
    /// <value>
    /// The code sizes by symbol.
    /// </value>
    public int[] GetFastCodeSizes()
    {
        return this.fastCodeSizes;
    }

    /// <summary>
    /// Sets the Huffman code size of each symbol.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetFastCodeSizes(int[] value)
    {
        this.fastCodeSizes = value;
    }

    /// <summary>
    /// Gets the Huffman codes associated with bit-sizes.
    /// </summary>
    /// <value>
    /// The Huffman codes.
    /// </value>
    public int[] GetMaxCodes()
    {
        return this.huffCodes;
    }

    /// <summary>
    /// Sets the Huffman codes associated with bit-sizes.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetMaxCodes(int[] value)
    {
        this.huffCodes = value;
    }

    /// <summary>
    /// Gets the bit-sizes of the codes.
    /// </summary>
    /// <value>
    /// The bit-sizes.
    /// </value>
    public byte[] GetHuffSizes()
    {
        return this.huffSizes;
    }

    /// <summary>
    /// Sets the bit-sizes of the codes.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetHuffSizes(byte[] value)
    {
        this.huffSizes = value;
    }

    /// <summary>
    /// Gets the symbol values of the bit-size table.
    /// </summary>
    /// <value>
    /// The symbol values.
    /// </value>
    public byte[] GetSymbols()
    {
        return this.symbols;
    }

    /// <summary>
    /// Sets the symbol values of the bit-size table.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetSymbols(byte[] value)
    {
        this.symbols = value;
    }

    /// <summary>
    /// Gets the count of codes.
    /// </summary>
    /// <value>
    /// The count of codes.
    /// </value>
    public int GetCodeCount()
    {
        return this.codeCount;
    }

    /// <summary>
    /// Sets the count of codes.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetCodeCount(int value)
    {
        this.codeCount = value;
    }

    /// <summary>
    /// Gets the look up table of bits values to its corresponding bit length. 
    /// </summary>
    /// <value>
    /// The bit lengths.
    /// </value>
    public int[] GetFastLengths()
    {
        return this.fastLengths;
    }

    /// <summary>
    /// Sets the look up table of bits values to its corresponding bit length. 
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetFastLengths(int[] value)
    {
        this.fastLengths = value;
    }

    /// <summary>
    /// Gets the look up table of bits values to its corresponding symbol. 
    /// </summary>
    /// <value>
    /// The symbols.
    /// </value>
    public int[] GetFastSymbols()
    {
        return this.fastSymbols;
    }

    /// <summary>
    /// Sets the look up table of bits values to its corresponding symbol. 
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetFastSymbols(int[] value)
    {
        this.fastSymbols = value;
    }

    /// <summary>
    /// Gets the maximum code value for each bit-size, which means e from 1 to 16.
    /// </summary>
    /// <value>
    /// The max code.
    /// </value>
    public int[] GetMaxCode()
    {
        return this.maxCode;
    }

    /// <summary>
    /// Sets the maximum code value for each bit-size, which means e from 1 to 16.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetMaxCode(int[] value)
    {
        this.maxCode = value;
    }

    /// <summary>
    /// Gets the lookup table.
    /// </summary>
    /// <value>
    /// The lookup table.
    /// </value>
    public short[] GetFastLookup()
    {
        return this.fastLookup;
    }

    /// <summary>
    /// Sets the lookup table.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetFastLookup(short[] value)
    {
        this.fastLookup = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance has been written.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has been written; otherwise, <c>false</c>.
    /// </value>
    public bool IsWritten()
    {
        return this.written;
    }

    /// <summary>
    /// Sets a value indicating whether this instance has been written.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetWritten(bool value)
    {
        this.written = value;
    }

    /// <summary>
    /// Gets the class.
    /// </summary>
    /// <value>
    /// The class.
    /// </value>
    public byte GetTableClass()
    {
        return (byte)(this.ClassAndId >> 4);
    }

    /// <summary>
    /// Sets the class.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetTableClass(byte value)
    {
        this.ClassAndId = (byte)(this.ClassAndId | (value << 4));
    }

    /// <summary>
    /// Gets the value offsets of each bit-size.
    /// </summary>
    /// <value>
    /// The value offsets.
    /// </value>
    public int[] GetValOffset()
    {
        return this.valOffset;
    }

    /// <summary>
    /// Sets the value offsets of each bit-size.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetValOffset(int[] value)
    {
        this.valOffset = value;
    }
    #endregion

    #region Constructors and destructor
    public HuffmanTable2()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HuffmanTable2"/> class.
    /// </summary>
    /// <param name="codeLengths">The count of codes of each length.</param>
    /// <param name="symbols">The symbol values.</param>
    public HuffmanTable2(byte[] codeLengths, byte[] symbols)
    {
        this.codeLengths = codeLengths;
        this.symbols = symbols;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HuffmanTable2"/> class.
    /// </summary>
    /// <param name="tableClass">The table class.</param>
    /// <param name="tableId">The table identifier.</param>
    /// <param name="codeLengths">The count of codes of each length.</param>
    /// <param name="symbols">The symbol values.</param>
    public HuffmanTable2(byte tableClass, byte tableId, byte[] codeLengths, byte[] symbols)
    {
        SetTableId(tableId);
        SetTableClass(tableClass);
        this.codeLengths = codeLengths;
        this.symbols = symbols;
        BuildTables();
    }
    #endregion

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
        var codeLengthsCopy = new byte[GetCodeLengths().Length];
        Array.Copy(GetCodeLengths(), 0, codeLengthsCopy, 0, codeLengthsCopy.Length);
        var fastCodesCopy = new int[GetFastCodes().Length];
        Array.Copy(GetFastCodes(), 0, fastCodesCopy, 0, fastCodesCopy.Length);
        var fastCodeSizesCopy = new int[GetFastCodeSizes().Length];
        Array.Copy(GetFastCodeSizes(), 0, fastCodeSizesCopy, 0, fastCodeSizesCopy.Length);
        var huffCodesCopy = new int[GetMaxCodes().Length];
        Array.Copy(GetMaxCodes(), 0, huffCodesCopy, 0, huffCodesCopy.Length);
        var huffSizesCopy = new byte[GetHuffSizes().Length];
        Array.Copy(GetHuffSizes(), 0, huffSizesCopy, 0, huffSizesCopy.Length);
        var symbolsCopy = new byte[GetSymbols().Length];
        Array.Copy(GetSymbols(), 0, symbolsCopy, 0, symbolsCopy.Length);
        var fastLengthsCopy = new int[GetFastLengths().Length];
        Array.Copy(GetFastLengths(), 0, fastLengthsCopy, 0, fastLengthsCopy.Length);
        var fastSymbolsCopy = new int[GetFastSymbols().Length];
        Array.Copy(GetFastSymbols(), 0, fastSymbolsCopy, 0, fastSymbolsCopy.Length);
        var maxCodeCopy = new int[GetMaxCode().Length];
        Array.Copy(GetMaxCode(), 0, maxCodeCopy, 0, maxCodeCopy.Length);
        var fastLookupCopy = new short[GetFastLookup().Length];
        Array.Copy(GetFastLookup(), 0, fastLookupCopy, 0, fastLookupCopy.Length);
        var valOffsetCopy = new int[GetValOffset().Length];
        Array.Copy(GetValOffset(), 0, valOffsetCopy, 0, valOffsetCopy.Length);
        var clone = new HuffmanTable2
                        {
                            ClassAndId = this.ClassAndId
                        };
        clone.SetCodeCount(this.GetCodeCount());
        clone.SetWritten(this.IsWritten());
        clone.SetCodeLengths(codeLengthsCopy);
        clone.SetFastCodes(fastCodesCopy);
        clone.SetFastCodeSizes(fastCodeSizesCopy);
        clone.SetMaxCodes(huffCodesCopy);
        clone.SetHuffSizes(huffSizesCopy);
        clone.SetSymbols(symbolsCopy);
        clone.SetFastLengths(fastLengthsCopy);
        clone.SetFastSymbols(fastSymbolsCopy);
        clone.SetMaxCode(maxCodeCopy);
        clone.SetFastLookup(fastLookupCopy);
        clone.SetValOffset(valOffsetCopy);
        return clone;
    }

    /// <summary>
    /// initial configurations.
    /// </summary>
    public void BuildTables()
    {
        this.BuildHuffSizes();
        this.BuildHuffCodes();
        this.BuildDecodeLimits();
        this.BuildSymbolTables();
        this.BuildFastTables();
    }

    /// <summary>
    /// Reads the Huffman tables of the segment.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static HuffmanTable2[] ReadTables(JpegSegmentReader reader)
    {
        int position;
        HuffmanTable2 table;

        List<HuffmanTable2> tables = new List<HuffmanTable2>();

        int length;
        reader.ReadWord(out length);

        for (position = 2; position < length; )
        {
            table = new HuffmanTable2();
            int value;
            if (!reader.ReadByte(out value))
            {
                throw new InvalidDataException("Invalid Huffman table.");
            }
            table.ClassAndId = (byte)value;
            position++;
            int total = 0;
            int available = 1;
            for (int index = 1; index <= 16; index++)
            {
                if (!reader.ReadByte(out value))
                {
                    throw new InvalidDataException("Invalid Huffman table.");
                }
                table.codeLengths[index] = (byte)value;
                total += table.codeLengths[index];
                available = (available << 1) - table.codeLengths[index];
            }

            if (available < 0 || total > table.symbols.Length)
            {
                throw new InvalidDataException("Invalid Huffman table.");
            }

            position += 16;

            for (int index = 0; index < total; index++)
            {
                if (!reader.ReadByte(out value))
                {
                    throw new InvalidDataException("Invalid Huffman table.");
                }
                table.symbols[index] = (byte)value;
            }

            position += total;
            table.BuildTables();
            tables.Add(table);
        }

        return tables.ToArray();
    }

    /// <summary>
    /// Writes the huffman tables.
    /// </summary>
    /// <param name="sink">The sink.</param>
    /// <param name="tables">The tables.</param>
    internal static void WriteTables(ByteSink sink, HuffmanTable2[] tables)
    {
        // DHT
        sink.WriteByte(255); 
        sink.WriteByte(196); 

        using (MemoryStream marker = new MemoryStream())
        {
            foreach (var unit in tables)
            {
                marker.WriteByte(unit.ClassAndId);
                int total = 0;
                for (int i = 1; i <= 16; i++)
                {
                    marker.WriteByte(unit.codeLengths[i]);
                    total += unit.codeLengths[i];
                }

                for (int i = 0; i < total; i++)
                {
                    marker.WriteByte(unit.symbols[i]);
                }

                unit.written = true;
            }

            sink.fewr((ushort)(marker.Length + 2)); 
            sink.Write(marker.ToArray());
        }
    }

    private void BuildHuffCodes()
    {
        // build a list of codes for the bit-sizes
        this.huffCodes = new int[257];
        int k = 0;
        int j = this.huffSizes[0];
        int p = 0;
        byte[] huffSizeList = this.huffSizes;
        int[] huffCodeList = this.GetMaxCodes();

        while (huffSizeList[p] != 0)
        {
            while (huffSizeList[p] == j)
            {
                huffCodeList[p++] = k;
                ++k;
            }

            k = k << 1;
            ++j;
        }
    }

    private void BuildFastTables()
    {
        // Build the lookup of lengths and symbols for codes up to 8 bits
        Array.Clear(this.GetFastLengths(), 0, this.GetFastLengths().Length);

        int length, index, count, fill;
        int p = 0;
        int[] huffCodeList = this.huffCodes;
        int[] exBits = this.GetFastLengths();
        int[] exBitLength = this.GetFastSymbols();
        byte[] symbolList = this.symbols;

        for (length = 1; length <= 8; length++)
        {
            for (count = 1; count <= this.codeLengths[length]; )
            {
                index = huffCodeList[p] << (8 - length);

                for (fill = 1 << (8 - length); fill > 0; fill--)
                {
                    exBits[index] = length;
                    exBitLength[index] = symbolList[p];
                    ++index;
                }

                ++count;
                ++p;
            }
        }
    }

    private void BuildHuffSizes()
    {
        byte[] huffSizeList = new byte[257];
        int p = 0;
        int w;
        byte k;
        for (k = 1; k <= 16; k++)
        {
            w = 1;
            while (w <= this.codeLengths[k])
            {
                huffSizeList[p++] = k;
                ++w;
            }
        }

        // put a 0 as terminator for code length array.
        huffSizeList[p] = 0;
        this.codeCount = p;
        this.huffSizes = huffSizeList;
    }

    private void BuildDecodeLimits()
    {
        this.fastLookup = new short[18];

        int[] maxCodeList = new int[18];
        int length, p;
        int[] offsets = new int[18];

        p = 0;

        int[] huffCodeList = this.huffCodes;
        byte[] codeLengthList = this.codeLengths;

        for (length = 1; length <= 16; length++)
        {
            if (codeLengthList[length] != 0)
            {
                offsets[length] = p - (huffCodeList[p]);
                p = p + codeLengthList[length];
                maxCodeList[length] = (huffCodeList[p - 1]);
            }
            else
            {
                maxCodeList[length] = (-1);
            }
        }

        maxCodeList[17] = (int.MaxValue);
        
        this.maxCode = maxCodeList;
        this.valOffset = offsets;
    }

    /// <summary>
    /// Builds the code and code size of each symbol.
    /// </summary>
    private void BuildSymbolTables()
    {
        this.fastCodes = new int[256 + 1];
        this.fastCodeSizes = new int[256 + 1];

        for (int i = 0; i < this.codeCount; i++)
        {
            var index = this.symbols[i];
            this.fastCodes[index] = this.huffCodes[i];
            this.fastCodeSizes[index] = this.huffSizes[i];
        }
    }
}
