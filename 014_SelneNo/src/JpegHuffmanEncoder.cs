/*
 * Entropy-codes JPEG blocks with Huffman tables in two passes. The statistics pass
 * (ApplyScanTables, through CountSymbols) tallies DC size categories and AC run/size symbols per
 * table selector, into count arrays that Finish allocates. GetHuffmanTables turns those counts
 * into one DC and one AC table for each selector the current scan uses. Flush then picks the
 * matching tables from the state's lookup table, and the odd-named block method writes each MCU
 * through EncodeCoefficients, inserting restart markers on a countdown. Both passes reset DC
 * prediction at restarts, and Reset ends the bit output.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class JpegHuffmanEncoder : HuffmanEncoderBase
{
    /// <summary>
    /// Marker number, cycling 0–7.
    /// </summary>
    private int restartIndex;
    /// <summary>
    /// MCUs left before the next restart. It reloads from GetChannelCount, which acts as the
    /// restart interval; zero turns restarts off.
    /// </summary>
    private int restartsToGo;
    private int maxDcCategory;
    private int maxAcCategory;
    /// <summary>
    /// Previous DC coefficient for each component, used as the base for the next DC difference.
    /// </summary>
    private readonly int[] lastDcValues = new int[10];
    private readonly long[][] acFrequencies = new long[4][];
    private readonly HuffmanTable[] acTables = new HuffmanTable[4];
    private readonly long[][] dcFrequencies = new long[4][];
    private readonly HuffmanTable[] dcTables = new HuffmanTable[4];

    public JpegHuffmanEncoder(EncoderState state, BitStreamWriter writer) : base(state, writer)
    {
        // Without a filter, 8-bit samples are assumed. Only 8 and 12 bits choose category limits;
        // any other depth throws.
        int bitsPerChannel = 8;
        if (state.GetFilter() != null)
            bitsPerChannel = state.GetFilter().BitsPerChannel;
        if (bitsPerChannel == 8)
        {
            this.maxDcCategory = HuffmanEncoderBase.DefaultWidth;
            this.maxAcCategory = HuffmanEncoderBase.MinWidth;
        }
        else
        {
            if (bitsPerChannel != 12)
                throw new NotSupportedException("Only 8 or 12 bits per channel are allowed");
            this.maxDcCategory = HuffmanEncoderBase.MaxWidth;
            this.maxAcCategory = HuffmanEncoderBase.MidWidth;
        }
    }

    public override HuffmanTable[] GetHuffmanTables()
    {
        List<HuffmanTable> tables = new List<HuffmanTable>();
        bool[] dcSeen = new bool[4];
        bool[] acSeen = new bool[4];
        JpegScan scan = this.GetImageSource().GetCurrentItem();
        for (int index = 0; index < scan.Components.Length; ++index)
        {
            byte dcSelector = this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].DCSelector;
            byte acSelector = this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].ACSelector;
            // Components can share a selector, so the seen flags make sure each selector's table
            // is built only once, with class 0 for DC and class 1 for AC.
            if (!dcSeen[dcSelector])
            {
                HuffmanTable tableOpt = HuffmanEncoderBase.BuildHuffmanTable(this.dcFrequencies[dcSelector]);
                tableOpt.TableClass = 0;
                tableOpt.Destination = dcSelector;
                tables.Add(tableOpt);
                dcSeen[dcSelector] = true;
            }
            if (!acSeen[acSelector])
            {
                HuffmanTable tableOpt = HuffmanEncoderBase.BuildHuffmanTable(this.acFrequencies[acSelector]);
                tableOpt.Destination = acSelector;
                tableOpt.TableClass = 1;
                tables.Add(tableOpt);
                acSeen[acSelector] = true;
            }
        }
        return tables.ToArray();
    }

    public override void __n00968fffe9fb310cd0bf478f(short[][] blocks)
    {
        EncoderState state = this.GetImageSource();
        // GetQuality gives the number of blocks in one MCU, and MCUMembership maps each of those
        // blocks to its component.
        int blockCount = state.GetQuality();
        int[] mcuMembership = state.GetCurrentItem().MCUMembership;
        ComponentInfo[] componentInfos = state.GetColorMap().ComponentInfos;
        if (state.GetChannelCount() != 0)
        {
            // A countdown of zero before the MCU means a restart marker is due first.
            if (this.restartsToGo == 0)
                this.WriteRestartMarker(this.restartIndex);
        }
        for (int index = 0; index < blockCount; ++index)
        {
            int componentIndex = mcuMembership[index];
            ComponentInfo info = componentInfos[componentIndex];
            this.EncodeCoefficients(blocks[index], this.lastDcValues[(int)info.Id], this.dcTables[info.DCSelector], this.acTables[info.ACSelector]);
            // This block's DC becomes the prediction for the component's next block.
            this.lastDcValues[(int)info.Id] = blocks[index][0];
        }
        // After the MCU the countdown drops by one. If it was already zero, it reloads to the
        // interval minus 1 and the marker number advances modulo 8. With an interval of 2 and
        // Flush's starting countdown of 2, markers 0, 1, 2 come before MCUs 3, 5 and 7.
        if (state.GetChannelCount() == 0 || this.restartsToGo-- != 0)
            return;
        this.restartsToGo = state.GetChannelCount() - 1;
        ++this.restartIndex;
        this.restartIndex &= 7;
    }

    public override void Reset() => this.Settings.WriteTerminator();

    public override void ApplyScanTables(short[][] blocks)
    {
        int blockCount = this.GetImageSource().GetQuality();
        int[] mcuMembership = this.GetImageSource().GetCurrentItem().MCUMembership;
        ComponentInfo[] componentInfos = this.GetImageSource().GetColorMap().ComponentInfos;
        if (this.GetImageSource().GetChannelCount() != 0)
        {
            // If the countdown also starts at the interval here, DC prediction resets before the
            // same MCUs as in encoding, so the counts match the symbols written later.
            if (this.restartsToGo == 0)
            {
                Array.Clear(this.lastDcValues, 0, this.lastDcValues.Length);
                this.restartsToGo = this.GetImageSource().GetChannelCount();
            }
            --this.restartsToGo;
        }
        for (int index = 0; index < blockCount; ++index)
        {
            int componentIndex = mcuMembership[index];
            this.CountSymbols(blocks[index], this.lastDcValues[componentIndex], this.dcFrequencies[componentInfos[componentIndex].DCSelector], this.acFrequencies[componentInfos[componentIndex].ACSelector]);
            this.lastDcValues[componentIndex] = blocks[index][0];
        }
    }

    public override void Flush()
    {
        // For each block of the MCU, scans every table in the lookup table and keeps the AC (class
        // 1) or DC table whose destination equals the component's selector.
        for (int blockIndex = 0; blockIndex < this.GetImageSource().GetQuality(); ++blockIndex)
        {
            JpegScan scan = this.GetImageSource().GetCurrentItem();
            int componentIndex = scan.MCUMembership[blockIndex];
            ComponentInfo info = this.GetImageSource().GetColorMap().ComponentInfos[componentIndex];
            foreach (HuffmanTable table in this.GetImageSource().GetLookupTable().Values)
            {
                if (table.TableClass == 1)
                {
                    if (table.Destination == info.ACSelector)
                        this.acTables[info.ACSelector] = table;
                }
                else if (table.Destination == info.DCSelector)
                    this.dcTables[info.DCSelector] = table;
            }
        }
        // A new scan starts with zero DC predictions and a full restart countdown; an interval of
        // zero or less leaves the countdown unchanged.
        Array.Clear(this.lastDcValues);
        if (this.GetImageSource().GetChannelCount() <= 0)
            return;
        this.restartsToGo = this.GetImageSource().GetChannelCount();
    }

    public override void Finish()
    {
        JpegScan scan = this.GetImageSource().GetCurrentItem();
        for (int index = 0; index < scan.Components.Length; ++index)
        {
            // Allocates a 257-entry count array for each DC and AC selector the scan uses; an
            // array that already exists is kept along with its counts.
            if (this.dcFrequencies[this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].DCSelector] == null)
                this.dcFrequencies[this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].DCSelector] = new long[257];
            if (this.acFrequencies[this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].ACSelector] == null)
                this.acFrequencies[this.GetImageSource().GetColorMap().ComponentInfos[scan.Components[index]].ACSelector] = new long[257];
            this.lastDcValues[scan.Components[index]] = 0;
        }
        this.SetInitialized(true);
    }

    public void CountSymbols(short[] block, int previousDc, long[] dcCounts, long[] acCounts)
    {
        // The DC category is the bit length of the absolute difference: a difference of -5 gives
        // category 3, and a category above maxDcCategory throws.
        int difference = block[0] - previousDc;
        if (difference < 0)
            difference = -difference;
        int category = 0;
        while (difference != 0)
        {
            ++category;
            difference >>= 1;
        }
        if (category > this.maxDcCategory)
            throw new JpegException("Coefficient of DC transform cannot be larger then " + this.maxDcCategory.ToString());
        ++dcCounts[category];
        int zeroRun = 0;
        for (int position = 1; position < 64; ++position)
        {
            int coefficient;
            // Positions 1–63 are read in the order the index table gives, and zeros add to the
            // current run until a non-zero coefficient appears.
            if ((coefficient = block[LookupTables2.GetIndexTable()[position]]) == 0)
                ++zeroRun;
            else
            {
                // Each full 16 zeros before a coefficient counts one symbol 240 (0xF0), which
                // leaves a run of 0–15.
                while (zeroRun > 15)
                {
                    ++acCounts[240];
                    zeroRun -= 16;
                }
                if (coefficient < 0)
                    coefficient = -coefficient;
                int bits = 1;
                while ((coefficient >>= 1) != 0)
                    ++bits;
                if (bits > this.maxAcCategory)
                    throw new JpegException("Coefficient of AC transform cannot be larger then " + this.maxAcCategory.ToString());
                // The run goes in the high nibble and the size in the low nibble: a run of 3
                // before a coefficient of 6 (3 bits) gives 0x33 = 51.
                ++acCounts[(zeroRun << 4) + bits];
                zeroRun = 0;
            }
        }
        // Trailing zeros end the block with symbol 0; a block whose last coefficient is non-zero
        // gets no end symbol.
        if (zeroRun <= 0)
            return;
        ++acCounts[0];
    }

    private void WriteRestartMarker(int index)
    {
        // Pending bits are ended before the bytes 0xFF and 0xD0 + index go straight to the stream,
        // and DC predictions restart from zero.
        this.Settings.WriteTerminator();
        this.Settings.GetStream().WriteByte(255);
        this.Settings.GetStream().WriteByte((byte)(208 + index));
        Array.Clear(this.lastDcValues, 0, this.lastDcValues.Length);
    }

    private void EncodeCoefficients(short[] block, int previousDc, HuffmanTable dcTable, HuffmanTable acTable)
    {
        int difference = block[0] - previousDc;
        int bitsValue = difference;
        // Negative values are written as value - 1 in category bits: -5 becomes -6, and its low 3
        // bits, 010, follow the DC code.
        if (difference < 0)
        {
            difference = -difference;
            --bitsValue;
        }
        int category = 0;
        while (difference != 0)
        {
            ++category;
            difference >>= 1;
        }
        if (category > this.maxDcCategory)
            throw new JpegException("Coefficient of DC transform cannot be larger then " + this.maxDcCategory.ToString());
        this.Settings.WriteBits(dcTable.Ehufco[category], dcTable.Ehufsi[category]);
        // Category 0 carries no extra bits.
        if (category != 0)
            this.Settings.WriteBits(bitsValue, category);
        int[] ehufco = acTable.Ehufco;
        int[] ehufsi = acTable.Ehufsi;
        int zeroRun = 0;
        for (int position = 1; position < 64; ++position)
        {
            int coefficient;
            if ((coefficient = block[LookupTables2.GetIndexTable()[position]]) == 0)
                ++zeroRun;
            else
            {
                while (zeroRun > 15)
                {
                    this.Settings.WriteBits(ehufco[240], ehufsi[240]);
                    zeroRun -= 16;
                }
                bitsValue = coefficient;
                if (coefficient < 0)
                {
                    coefficient = -coefficient;
                    --bitsValue;
                }
                int bits = 1;
                while ((coefficient >>= 1) != 0)
                    ++bits;
                if (bits > this.maxAcCategory)
                    throw new JpegException("Coefficient of AC transform cannot be larger then " + this.maxAcCategory.ToString());
                int symbol = (zeroRun << 4) + bits;
                this.Settings.WriteBits(ehufco[symbol], ehufsi[symbol]);
                this.Settings.WriteBits(bitsValue, bits);
                zeroRun = 0;
            }
        }
        if (zeroRun <= 0)
            return;
        this.Settings.WriteBits(ehufco[0], ehufsi[0]);
    }
}
