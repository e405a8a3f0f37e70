/// <summary>
/// Reads a block header of symbol frequencies and a stored byte block from a ByteReader, and hands
/// both to a FrequencyRangeDecoder sized from the bit count given to the constructor. DecodeSymbols
/// reads a symbol count and then a run-length packed frequency list, and builds the decoder's
/// tables from it. SkipStoredBlock reads a length, gives the decoder that byte range and moves the
/// reader past it. Whenever the reader's base offset is below 20, both counts are read as plain
/// fixed-width integers, and otherwise through U3dIntegerDecoder's compressed form. Each failure
/// returns through NumericHelpers.AlwaysFalse.
/// </summary>
internal sealed class CompressedBlockDecoder : Metrics
{
    private int bitCount;
    private int tableSize;
    private int scaledTableSize;
    private uint[] frequencies;
    private int symbolCount;
    private FrequencyRangeDecoder rangeDecoder;

    public CompressedBlockDecoder(int bits)
    {
        this.bitCount = bits;
        // For example, 11 bits give a table size of 2048, while the scaled size uses the bit count
        // after Metrics.ClampScaled.
        this.tableSize = 1 << bits;
        int scaledBits = Metrics.ClampScaled(bits);
        this.scaledTableSize = 1 << scaledBits;
        this.rangeDecoder = new FrequencyRangeDecoder(scaledBits);
    }

    public bool DecodeSymbols(ByteReader reader)
    {
        // A base offset of zero is rejected before anything is read.
        if (reader.GetBaseOffset() == 0)
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (reader.GetBaseOffset() < 20)
        {
            if (!reader.Read(out this.symbolCount))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        else
        {
            uint count;
            if (!U3dIntegerDecoder.ReadCompressedUInt(out count, reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
            this.symbolCount = (int)count;
        }
        // The upper bound holds because one header byte can describe a run of at most 64 zero
        // entries, so 10 remaining bytes allow at most 640 symbols. The long casts keep the
        // product from overflowing.
        if (this.symbolCount < 0 || (long)this.symbolCount > (long)reader.Remaining() * 64L)
        {
            return NumericHelpers.AlwaysFalse();
        }
        this.frequencies = new uint[this.symbolCount];
        // With zero symbols the array is left empty and no tables are built.
        if (this.symbolCount == 0)
        {
            return true;
        }
        for (int i = 0; i < this.symbolCount; i++)
        {
            uint value = 0U;
            byte header = 0;
            if (!reader.Read(out header))
            {
                return NumericHelpers.AlwaysFalse();
            }
            // When the low two bits are 3, this marks a run of (header >> 2) + 1 zero entries. For
            // example, header 0x0F zeroes four entries starting at i, and i then advances by 3 so
            // the loop's own increment moves past the run.
            if ((header & 3) == 3)
            {
                int zeroRun = header >> 2;
                // The whole run must fit inside the array, so a run reaching the last index or
                // beyond is rejected.
                if (i + zeroRun >= this.symbolCount)
                {
                    return NumericHelpers.AlwaysFalse();
                }
                int k = 0;
                while (k < zeroRun + 1)
                {
                    this.frequencies[i + k] = 0U;
                    k++;
                }
                i += zeroRun;
            }
            else
            {
                // Otherwise the low two bits give 0 to 2 extra bytes, and the header's upper six
                // bits form the value's low six bits. Each extra byte is shifted by 6 and then by
                // 14. For example, header 0x05 followed by 0x02 gives 1 | (2 << 6) = 129.
                int extraBytes = header & 3;
                value = (uint)(header >> 2);
                for (int j = 0; j < extraBytes; j++)
                {
                    byte next;
                    if (!reader.Read(out next))
                    {
                        return NumericHelpers.AlwaysFalse();
                    }
                    value |= (uint)next << 8 * (j + 1) - 2;
                }
            }
            this.frequencies[i] = value;
        }
        return this.rangeDecoder.BuildFrequencyTables(this.frequencies, this.symbolCount) || NumericHelpers.AlwaysFalse();
    }

    public bool SkipStoredBlock(ByteReader reader)
    {
        long length;
        if (reader.GetBaseOffset() < 20)
        {
            if (!reader.Read(out length))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        else
        {
            ulong compressedLength;
            if (!U3dIntegerDecoder.ReadCompressedUInt(out compressedLength, reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
            length = (long)compressedLength;
        }
        // The length must not be negative or run past the buffer.
        if (length < 0 || length > reader.Remaining())
        {
            return NumericHelpers.AlwaysFalse();
        }
        // The start is taken before Skip so that it points at the first byte of the stored block.
        ByteCursor start = reader.GetBuffer() + reader.Position();
        reader.Skip((int)length);
        // The decoder reports success by returning 0 from LoadInput.
        return this.rangeDecoder.LoadInput(start, (int)length) == 0 || NumericHelpers.AlwaysFalse();
    }

    public int GetSymbolCount()
    {
        return this.symbolCount;
    }

    public int GetChecksum()
    {
        // This returns whatever DecodeSymbol yields from the input loaded by SkipStoredBlock.
        return this.rangeDecoder.DecodeSymbol();
    }

    public void Reset()
    {
        this.rangeDecoder.IsAtLimit();
    }
}
