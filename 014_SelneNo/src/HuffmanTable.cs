using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Holds one JPEG Huffman table: the per-length code counts and symbols from a DHT segment, plus
/// the decoding, encoding and 8-bit lookahead tables built from them.
/// </summary>
[Serializable]
internal sealed class HuffmanTable : ICloneable
{
    #region Fields

    /// <summary>
    /// These are indexed by symbol value. CompressorTables replaces them with 257-entry arrays.
    /// </summary>
    private int[] ehufco = new int[256];
    private int[] ehufsi = new int[256];

    /// <summary>
    /// Table destination, class and storing bits
    /// </summary>
    public byte Ti;

    /// <summary>
    /// Huffman table
    /// </summary>
    private byte[] bits;

    /// <summary>
    /// Huffman code
    /// </summary>
    private int[] huffCode;

    /// <summary>
    /// Huffman size
    /// </summary>
    private byte[] huffSize;

    /// <summary>
    /// Huffman value
    /// </summary>
    private byte[] huffVal = new byte[256];

    /// <summary>
    /// Number of values
    /// </summary>
    private int lastK;

    /// <summary>
    /// Lookahead Huffman table bits
    /// </summary>
    private int[] lookup_bits = new int[256];

    /// <summary>
    /// Lookahead Huffman table symbol
    /// </summary>
    private int[] lookup_sym = new int[256];

    /// <summary>
    /// Huffan decoder table
    /// </summary>
    private int[] maxcode;

    /// <summary>
    /// Huffman decoder table
    /// </summary>
    private short[] mincode;

    /// <summary>
    /// Whether sent
    /// </summary>
    private bool sent;

    /// <summary>
    /// Huffman decoder table 
    /// </summary>
    private int[] valptr;

    #endregion

    #region Constructors

    public HuffmanTable()
    {
        // Bits has 17 entries. Index 0 is unused, and entries 1 to 16 count the codes of each bit
        // length.
        this.Bits = new byte[17];
    }

    /// <summary>
    /// This constructor does not build the derived tables, so BuildTables must run before this
    /// table is decoded with or encoded with.
    /// </summary>
    public HuffmanTable(byte[] bits, byte[] huffVal)
    {
        this.Bits = bits;
        this.huffVal = huffVal;
    }

    public HuffmanTable(byte tableClass, byte destination, byte[] bits, byte[] huffval)
    {
        this.Destination = destination;
        this.TableClass = tableClass;
        this.Bits = bits;
        this.huffVal = huffval;

        this.BuildTables();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns and sets Huffman bits
    ///</summary>
    public byte[] Bits
    {
        get => this.bits;
        set => this.bits = value;
    }

    /// <summary>
    /// Gets the destination.
    /// </summary>
    public byte Destination {
        get => (byte)(this.Ti & 0xf);
        // The low nibble of Ti is the destination and the high nibble is the class. Values must be
        // 0 to 15, or they spill into the class bits.
        set => this.Ti = (byte)(this.Ti & 0xf0 | value);
    }

    /// <summary>
    /// Extended Huffman codes
    ///</summary>
    public int[] Ehufco
    {
        get => this.ehufco;
        set => this.ehufco = value;
    }

    /// <summary>
    /// Extended Huffman bits
    ///</summary>
    public int[] Ehufsi
    {
        get => this.ehufsi;
        set => this.ehufsi = value;
    }

    /// <summary>
    /// Gets or sets the huffman codes
    /// </summary>
    public int[] HuffCode
    {
        get => this.huffCode;
        set => this.huffCode = value;
    }

    /// <summary>
    /// Gets or sets the huffman sizes
    /// </summary>
    public byte[] HuffSize
    {
        get => this.huffSize;
        set => this.huffSize = value;
    }

    /// <summary>
    /// Gets or sets the Huffman values
    /// </summary>
    public byte[] HuffVal
    {
        get => this.huffVal;
        set => this.huffVal = value;
    }

    /// <summary>
    /// Returns and sets Last K
    /// </summary>
    public int LastK
    {
        get => this.lastK;
        set => this.lastK = value;
    }

    /// <summary>
    /// Lookups the N bits.
    /// </summary>
    /// <returns></returns>
    public int[] LookNbits
    {
        get => this.lookup_bits;
        set => this.lookup_bits = value;
    }

    /// <summary>
    /// Lookups the symbols.
    /// </summary>
    /// <returns></returns>
    public int[] LookSym
    {
        get => this.lookup_sym;
        set => this.lookup_sym = value;
    }

    /// <summary>
    /// Decoders the tables for maximum code.
    /// </summary>
    /// <returns></returns>
    public int[] MaxCode
    {
        get => this.maxcode;
        set => this.maxcode = value;
    }

    /// <summary>
    /// Decoders the tables for min code
    /// </summary>
    /// <returns></returns>
    public short[] MinCode
    {
        get => this.mincode;
        set => this.mincode = value;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="HuffmanTable"/> is sent.
    /// </summary>
    public bool Sent
    {
        get => this.sent;
        set => this.sent = value;
    }

    /// <summary>
    /// Gets the type of the table.
    /// </summary>
    public byte TableClass
    {
        get => (byte)(this.Ti >> 4);
        // The class is ORed into the high nibble without clearing it, so it gives the intended
        // class only when the high nibble is still zero.
        set => this.Ti = (byte)(this.Ti | value << 4);
    }

    /// <summary>
    /// Decoders the tables for val pointer.
    /// </summary>
    /// <returns></returns>
    public int[] ValPtr
    {
        get => this.valptr;
        set => this.valptr = value;
    }

    #endregion

    public object Clone()
    {
        var clone = new HuffmanTable();
        clone.Ti = this.Ti;

        clone.LastK = this.LastK;
        clone.Sent = this.Sent;

        // Every array is copied so that rebuilding tables on the clone leaves this table
        // untouched. Arrays that BuildTables has not made yet stay null.
        clone.Bits = this.Bits.Clone() as byte[];
        clone.Ehufco = this.Ehufco.Clone() as int[];
        clone.Ehufsi = this.Ehufsi.Clone() as int[];

        clone.HuffCode = this.HuffCode == null ? null : this.HuffCode.Clone() as int[];
        clone.HuffSize = this.HuffSize == null ? null : this.HuffSize.Clone() as byte[];
        clone.HuffVal = this.HuffVal.Clone() as byte[];

        clone.LookNbits = this.LookNbits.Clone() as int[];
        clone.LookSym = this.LookSym.Clone() as int[];
        clone.MaxCode = this.MaxCode == null ? null : this.MaxCode.Clone() as int[];
        clone.MinCode = this.MinCode == null ? null : this.MinCode.Clone() as short[];

        clone.ValPtr = this.ValPtr == null ? null : this.ValPtr.Clone() as int[];

        return clone;
    }

    /// <summary>
    /// Generates the size, code, decoder, compressor and lookup tables.
    /// </summary>
    public void BuildTables()
    {
        this.GenerateSize();
        this.CalculateHuffmanCodes();
        this.DecoderTables();
        this.CompressorTables();
        this.LookupTables();
    }

    /// <summary>
    /// Reads every table in one DHT segment. Each table takes 1 + 16 + sum bytes, so a table with
    /// 12 symbols takes 29.
    /// </summary>
    internal static HuffmanTable[] ReadTables(JpegStreamReader streamer)
    {
        int len;
        List<HuffmanTable> tables = new List<HuffmanTable>();

        // The segment length counts its own two bytes, so the consumed count starts at 2.
        len = 2;
        int segmentLength;
        streamer.TryReadMarker(out segmentLength);

        while (len < segmentLength)
        {
            HuffmanTable table = new HuffmanTable();

            int ti;
            if (!streamer.TryReadByte(out ti))
            {
                throw new InvalidDataException("Invalid Huffman table.");
            }
            table.Ti = (byte)ti;
            len++;

            // Count number of values
            int sum = 0;
            for (int i = 1; i <= 16; i++)
            {
                int b;
                if (!streamer.TryReadByte(out b))
                {
                    throw new InvalidDataException("Invalid Huffman table.");
                }
                table.Bits[i] = (byte)b;
                sum += table.Bits[i];
            }

            len += 16;

            // The symbol count may not exceed the 256-entry HuffVal array.
            if (sum > table.HuffVal.Length)
            {
                throw new InvalidDataException("Invalid Huffman table.");
            }

            // Read values
            for (int i = 0; i < sum; i++)
            {
                int huffVal;
                if (!streamer.TryReadByte(out huffVal))
                {
                    throw new InvalidDataException("Invalid Huffman table.");
                }
                table.HuffVal[i] = (byte)huffVal;
            }

            len += sum;

            // Generate decoding tables
            table.BuildTables();

            tables.Add(table);
        }

        return tables.ToArray();
    }

    /// <summary>
    /// The segment body is buffered first, so its length is known before it is written after the
    /// marker.
    /// </summary>
    internal static void WriteDefineHuffmanTable(BigEndianStreamWriter streamer, HuffmanTable[] tables)
    {
        using (MemoryStream memory = new MemoryStream(4096))
        {
            streamer.WriteByte(0xFF);
            streamer.WriteByte(0xC4);

            foreach (HuffmanTable table in tables)
            {
                memory.WriteByte(table.Ti);

                int sum = 0;
                for (int i = 1; i <= 16; i++)
                {
                    memory.WriteByte(table.Bits[i]);
                    sum += (int) table.Bits[i];
                }

                for (int i = 0; i < sum; i++)
                {
                    memory.WriteByte(table.HuffVal[i]);
                }

                // Marks the table as already emitted.
                table.Sent = true;
            }
            // The length field counts its own 2 bytes plus the body.
            streamer.WriteUInt16BigEndian((ushort)(memory.Length + 2));
            // GetBuffer can return an array longer than the content, so only Length bytes are
            // written.
            streamer.Write(memory.GetBuffer(), 0, (int)memory.Length);
        }
    }

    /// <summary>
    /// Decoders the tables.
    /// </summary>
    private void DecoderTables()
    {
        this.MinCode = new short[18];

        this.maxcode = new int[18];

        // Get index for val.
        this.valptr = new int[18];

        int k = 0;
        for (int i = 1; i <= 16; i++)
        {
            if (this.Bits[i] != 0)
            {
                // valptr[i] is the index of the first symbol of length i minus its code, so a
                // symbol's index is its code plus valptr[i].
                this.valptr[i] = k - this.HuffCode[k];
                k += this.Bits[i];

                // MaxCode[I];
                this.maxcode[i] = this.HuffCode[k - 1];
            }
            else
            {
                // MaxCode[I] = -1..
                this.maxcode[i] = -1;
            }
        }

        // for overrun sequence .
        this.maxcode[17] = int.MaxValue;
    }

    /// <summary>
    /// Assigns canonical codes: consecutive codes within one length, shifted left by one per added
    /// bit. For sizes 2, 3, 3 this gives 00, 010 and 011.
    /// </summary>
    private void CalculateHuffmanCodes()
    {
        this.HuffCode = new int[256 + 1];

        // Generate Code table
        int huffcodeTemp = 0;

        int sizeIndex = 0;
        int hs = this.HuffSize[0];

        byte[] huffSizeLocal = this.HuffSize;
        int[] huffCodeLocal = this.HuffCode;
        // The size table ends with the 0 written by GenerateSize. An all-zero Bits array produces
        // no codes.
        while (huffSizeLocal[sizeIndex] != 0)
        {
            while (huffSizeLocal[sizeIndex] == hs)
            {
                huffCodeLocal[sizeIndex++] = huffcodeTemp;
                huffcodeTemp++;
            }

            // More codes than hs bits can hold means the counts over-fill the code space.
            if (huffcodeTemp > (1 << hs))
            {
                throw new InvalidDataException("Invalid Huffman table.");
            }

            huffcodeTemp <<= 1;
            hs++;
        }
    }

    /// <summary>
    /// Compressors the tables.
    /// </summary>
    private void CompressorTables()
    {
        this.Ehufco = new int[256 + 1];
        this.Ehufsi = new int[256 + 1];

        // Symbols that do not appear in the table keep code 0 and size 0.
        for (int k = 0; k < this.lastK; k++)
        {
            int i = this.HuffVal[k];
            this.Ehufco[i] = this.HuffCode[k];
            this.Ehufsi[i] = this.HuffSize[k];
        }
    }

    /// <summary>
    /// Lookups the tables.
    /// </summary>
    private void LookupTables()
    {
        // Any 8-bit prefix left at 0 here means the code is longer than 8 bits.
        Array.Clear(this.LookNbits, 0, this.LookNbits.Length);

        int length = 0;

        int[] huffcodeLocal = this.HuffCode;
        int[] lookNbitsLocal = this.LookNbits;
        int[] lookSymLocal = this.LookSym;
        byte[] huffValLocal = this.HuffVal;

        for (int i = 1; i <= 8; i++)
        {
            for (int j = 1; j <= this.Bits[i]; j++)
            {
                // Every 8-bit value that starts with this code maps to the same symbol. For
                // example, the 3-bit code 010 fills entries 64 to 95.
                int code = huffcodeLocal[length] << (8 - i);
                for (int _i = 1 << (8 - i); _i > 0; _i--)
                {
                    lookNbitsLocal[code] = (short)i;
                    lookSymLocal[code] = huffValLocal[length];
                    code++;
                }

                length++;
            }
        }
    }

    /// <summary>
    /// Generates the huffman size from bit pattern
    /// JFIF 1.02 Spec fig.C.1
    /// </summary>
    private void GenerateSize()
    {
        byte[] sizeTable = new byte[256 + 1];

        int k = 0;
        for (byte i = 1; i <= 16; i++)
        {
            for (int j = 1; j <= this.Bits[i]; j++)
            {
                // At most 256 codes are allowed, because the last slot is kept for the 0
                // terminator.
                if (k >= sizeTable.Length - 1)
                {
                    throw new InvalidDataException("Invalid Huffman table.");
                }

                sizeTable[k++] = i;
            }
        }

        sizeTable[k] = 0;
        // lastK is the number of symbols, which bounds the loop in CompressorTables.
        this.lastK = k;
        this.HuffSize = sizeTable;
    }
}
