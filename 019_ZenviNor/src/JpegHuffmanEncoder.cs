/*
 * Huffman-encodes JPEG blocks in two passes. ApplyTables tallies the DC size categories and AC
 * run/size symbols each block would use, into count arrays that Finish allocates for the current
 * scan. GetCodes builds one table per DC and AC table id from those counts. Reset loads the
 * owner's tables by class and id, and SetCodeTables writes blocks with them, inserting restart
 * markers and clearing DC predictors every GetChannels() calls.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class JpegHuffmanEncoder : HuffmanCodeBase
{
    /// <summary>
    /// restartIndex cycles from 0 to 7 and picks the marker byte; restartsLeft counts the calls
    /// left before the next marker or predictor reset.
    /// </summary>
    private int restartIndex;
    private int restartsLeft;
    private int maxDcBits;
    private int maxAcBits;
    /// <summary>
    /// Holds the last DC value per predictor slot, because each DC is coded as the difference from
    /// the previous one.
    /// </summary>
    private readonly int[] lastDcValues = new int[10];
    /// <summary>
    /// Symbol counts per table id 0 to 3, each 257 entries long once Finish allocates it and null
    /// until then.
    /// </summary>
    private readonly long[][] acCounts = new long[4][];
    private readonly HuffmanTable2[] acTables = new HuffmanTable2[4];
    private readonly long[][] dcCounts = new long[4][];
    private readonly HuffmanTable2[] dcTables = new HuffmanTable2[4];

    public JpegHuffmanEncoder(DecoderState3 state, BitWriter7 writer)
        : base(state, writer)
    {
        // The precision is 8 without a palette; only 8 and 12 are accepted, and each sets its own
        // limits on the DC and AC size categories.
        int bitLength = 8;
        if (state.GetPalette() != null)
            bitLength = state.GetPalette().dkjc();
        if (bitLength == 8)
        {
            this.maxDcBits = HuffmanCodeBase.InitialBitCount;
            this.maxAcBits = HuffmanCodeBase.MinBitCount;
        }
        else
        {
            if (bitLength != 12)
                throw new NotSupportedException("Unsupported jpeg jmaple bit length");
            this.maxDcBits = HuffmanCodeBase.MaxBitCount;
            this.maxAcBits = HuffmanCodeBase.SecondaryBitCount;
        }
    }

    public override HuffmanTable2[] GetCodes()
    {
        List<HuffmanTable2> tables = new List<HuffmanTable2>();
        bool[] dcDone = new bool[4];
        bool[] acDone = new bool[4];
        ScanDescriptor scan = this.GetOwner().GetCurrentItem();
        for (int index = 0; index < scan.buke.Length; ++index)
        {
            byte dcId = this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedHigh();
            byte acId = this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedLow();
            // Each table id is built only once, even when components share it, and DC tables get
            // class 0 and AC tables class 1; the counts must already exist, so Finish has to run
            // for this scan first.
            if (!dcDone[(int) dcId])
            {
                HuffmanTable2 table = HuffmanCodeBase.BuildCodeTable(this.dcCounts[(int) dcId]);
                table.SetTableClass(0);
                table.SetTableId(dcId);
                tables.Add(table);
                dcDone[(int) dcId] = true;
            }
            if (!acDone[(int) acId])
            {
                HuffmanTable2 table = HuffmanCodeBase.BuildCodeTable(this.acCounts[(int) acId]);
                table.SetTableId(acId);
                table.SetTableClass(1);
                tables.Add(table);
                acDone[(int) acId] = true;
            }
        }
        return tables.ToArray();
    }

    public override void SetCodeTables(short[][] blocks)
    {
        DecoderState3 owner = this.GetOwner();
        int count = owner.GetPhase();
        int[] componentIndices = owner.GetCurrentItem().bukp();
        PngHeader3[] components = owner.GetHeader().biiq();
        // After Reset sets restartsLeft to N, a marker opens every call that follows N calls; for
        // N = 2, calls 3, 5 and 7 get marker indexes 0, 1 and 2, and the index wraps after 7.
        if (owner.GetChannels() != 0 && this.restartsLeft == 0)
            this.WriteRestartMarker(this.restartIndex);
        for (int index = 0; index < count; ++index)
        {
            int componentIndex = componentIndices[index];
            PngHeader3 component = components[componentIndex];
            // In this pass predictors are indexed by the component's GetBitDepth(), and tables by
            // its packed high (DC) and low (AC) ids.
            this.EncodeBlock(blocks[index], this.lastDcValues[(int) component.GetBitDepth()], this.dcTables[(int) component.GetPackedHigh()],
                this.acTables[(int) component.GetPackedLow()]);
            this.lastDcValues[(int) component.GetBitDepth()] = blocks[index][0];
        }
        // This is a post-decrement, so the counter reloads to N - 1 only on the call that wrote a
        // marker, because that call already used one slot of the new interval.
        if (owner.GetChannels() == 0 || this.restartsLeft-- != 0)
            return;
        this.restartsLeft = owner.GetChannels() - 1;
        ++this.restartIndex;
        this.restartIndex &= 7;
    }

    public override void Initialize() => this.dataSource.Flush();

    public override void ApplyTables(short[][] blocks)
    {
        DecoderState3 owner = this.GetOwner();
        int count = owner.GetPhase();
        int[] componentIndices = owner.GetCurrentItem().bukp();
        PngHeader3[] components = owner.GetHeader().biiq();
        if (owner.GetChannels() != 0)
        {
            // When restartsLeft is 0, predictors are cleared and the counter reloads to N;
            // starting from 0 with N = 2, calls 1, 3 and 5 count from zero predictors.
            if (this.restartsLeft == 0)
            {
                Array.Clear(this.lastDcValues, 0, this.lastDcValues.Length);
                this.restartsLeft = owner.GetChannels();
            }
            --this.restartsLeft;
        }
        for (int index = 0; index < count; ++index)
        {
            int componentIndex = componentIndices[index];
            this.CountBlockSymbols(blocks[index], this.lastDcValues[componentIndex], this.dcCounts[(int) components[componentIndex].GetPackedHigh()],
                this.acCounts[(int) components[componentIndex].GetPackedLow()]);
            this.lastDcValues[componentIndex] = blocks[index][0];
        }
    }

    public override void Reset()
    {
        // For each block of the current call, takes from the owner's tables the class 1 table
        // whose id matches the component's low id, or the other-class table whose id matches its
        // high id.
        for (int index = 0; index < this.GetOwner().GetPhase(); ++index)
        {
            PngHeader3 component = this.GetOwner().GetHeader().biiq()[this.GetOwner().GetCurrentItem().bukp()[index]];
            foreach (HuffmanTable2 table in this.GetOwner().GetCodes().Values)
            {
                if (table.GetTableClass() == 1)
                {
                    if ((int) table.GetTableId() == (int) component.GetPackedLow())
                        this.acTables[(int) component.GetPackedLow()] = table;
                }
                else if ((int) table.GetTableId() == (int) component.GetPackedHigh())
                    this.dcTables[(int) component.GetPackedHigh()] = table;
            }
        }
        Array.Clear(this.lastDcValues, 0, this.lastDcValues.Length);
        // restartIndex is left as is, so marker numbering continues across resets.
        if (this.GetOwner().GetChannels() > 0)
            this.restartsLeft = this.GetOwner().GetChannels();
    }

    public override void Finish()
    {
        ScanDescriptor scan = this.GetOwner().GetCurrentItem();
        for (int index = 0; index < scan.buke.Length; ++index)
        {
            // Count arrays that already exist are kept, so counts for a table id shared with an
            // earlier scan accumulate.
            if (this.dcCounts[(int) this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedHigh()] == null)
                this.dcCounts[(int) this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedHigh()] = new long[257];
            if (this.acCounts[(int) this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedLow()] == null)
                this.acCounts[(int) this.GetOwner().GetHeader().biiq()[scan.buke[index]].GetPackedLow()] = new long[257];
            this.lastDcValues[scan.buke[index]] = 0;
        }
        this.SetInitialized(true);
    }

    public void CountBlockSymbols(short[] block, int lastDc, long[] dcCount, long[] acCount)
    {
        // The DC size category is the bit length of the absolute difference: a difference of -5
        // gives 3 and increments dcCount[3], and 0 gives category 0.
        int bits1 = block[0] - lastDc;
        if (bits1 < 0)
            bits1 = -bits1;
        int num1 = 0;
        while (bits1 != 0)
        {
            ++num1;
            bits1 >>= 1;
        }
        if (num1 > this.maxDcBits)
            throw new JpegException("DC coefficient too large: " + this.maxDcBits.ToString());
        ++dcCount[num1];
        int num2 = 0;
        for (int index = 1; index < 64; ++index)
        {
            int bits2;
            // Coefficients 1 to 63 are visited in the order of LookupTables4's table, and each
            // zero only lengthens the current run.
            if ((bits2 = block[LookupTables4.GetIntTable()[index]]) == 0)
            {
                ++num2;
            }
            else
            {
                // Every full 16 zeros before a nonzero value counts symbol 240; the value then
                // counts (run << 4) + size, so a run of 2 before -3 gives 34.
                for (; num2 > 15; num2 -= 16)
                    ++acCount[240];
                if (bits2 < 0)
                    bits2 = -bits2;
                int num3 = 1;
                while ((bits2 >>= 1) != 0)
                    ++num3;
                if (num3 > this.maxAcBits)
                    throw new JpegException("AC coefficient too large: " + this.maxAcBits.ToString());
                ++acCount[(num2 << 4) + num3];
                num2 = 0;
            }
        }
        // Any number of trailing zeros counts symbol 0 once.
        if (num2 <= 0)
            return;
        ++acCount[0];
    }

    private void WriteRestartMarker(int index)
    {
        this.dataSource.Flush();
        this.dataSource.WriteRawByte(byte.MaxValue);
        // Writes 0xFF and then 208 + index, and clears the predictors so the next DC difference
        // starts from 0.
        this.dataSource.WriteRawByte((byte) (208 + index));
        Array.Clear(this.lastDcValues, 0, this.lastDcValues.Length);
    }

    private void EncodeBlock(short[] block, int lastDc, HuffmanTable2 dcTable, HuffmanTable2 acTable)
    {
        int bits1 = block[0] - lastDc;
        int bits2 = bits1;
        // For negative values the written bits come from value - 1: a difference of -5 has size 3
        // and writes the low three bits of -6, which are 010.
        if (bits1 < 0)
        {
            bits1 = -bits1;
            --bits2;
        }
        int num1 = 0;
        while (bits1 != 0)
        {
            ++num1;
            bits1 >>= 1;
        }
        if (num1 > this.maxDcBits)
            throw new JpegException("DC coefficient too large: " + this.maxDcBits.ToString());
        // The size category's code is always written; the extra bits follow only when the size is
        // nonzero.
        this.dataSource.WriteBits(dcTable.GetFastCodes()[num1], dcTable.GetFastCodeSizes()[num1]);
        if (num1 != 0)
            this.dataSource.WriteBits(bits2, num1);
        int[] codes = acTable.GetFastCodes();
        int[] codeSizes = acTable.GetFastCodeSizes();
        int num2 = 0;
        // Uses the same run, 240 and end-of-block rules as CountBlockSymbols, but writes each
        // symbol's code followed by its value bits.
        for (int index = 1; index < 64; ++index)
        {
            int bits3;
            if ((bits3 = block[LookupTables4.GetIntTable()[index]]) == 0)
            {
                ++num2;
            }
            else
            {
                while (num2 > 15)
                {
                    this.dataSource.WriteBits(codes[240], codeSizes[240]);
                    num2 -= 16;
                }
                bits2 = bits3;
                if (bits3 < 0)
                {
                    bits3 = -bits3;
                    --bits2;
                }
                int num3 = 1;
                while ((bits3 >>= 1) != 0)
                    ++num3;
                if (num3 > this.maxAcBits)
                    throw new JpegException("AC coefficient too large: " + this.maxAcBits.ToString());
                int index1 = (num2 << 4) + num3;
                this.dataSource.WriteBits(codes[index1], codeSizes[index1]);
                this.dataSource.WriteBits(bits2, num3);
                num2 = 0;
            }
        }
        if (num2 <= 0)
            return;
        this.dataSource.WriteBits(codes[0], codeSizes[0]);
    }
}
