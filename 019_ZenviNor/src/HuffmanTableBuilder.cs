/*
 * Gathers statistics, then writes entropy-coded values for the current scan of a shared
 * DecoderState3. Each component maps through its PngHeader3 to a table id (GetPackedHigh) that
 * indexes four histograms and four tables, so ids must lie in 0-3. The counting pass calls
 * AllocateHistograms, then CountCoefficients or CountDcCoefficient for each value, then BuildCodes
 * to turn each histogram into a class 0 table. The writing pass calls AssignCodes, then
 * WriteCoefficients or WriteDcCoefficient, then FlushBits. Each value is written as the code for
 * its bit count followed by that many raw bits.
 */
using System;
using System.Collections.Generic;

internal sealed class HuffmanTableBuilder
{
    private DecoderState3 state;
    private BitWriter7 writer;
    /// <summary>
    /// Slot n of a histogram counts values whose magnitude needs n bits. Only low slots are
    /// reached, since a short's magnitude needs at most 16 bits (-32768).
    /// </summary>
    private readonly long[][] histograms = new long[4][];
    private readonly HuffmanTable2[] tables = new HuffmanTable2[4];

    public HuffmanTableBuilder(DecoderState3 state, BitWriter7 writer)
    {
        if (state == null)
        {
            throw new ArgumentNullException(nameof(state));
        }

        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923680638));
        }

        this.state = state;
        this.writer = writer;
    }

    public void AllocateHistograms()
    {
        ScanDescriptor scan = this.state.GetCurrentItem();
        for (int i = 0; i < scan.ComponentIds.Length; i++)
        {
            int tableId = this.state.GetHeader().DataTypes()[scan.ComponentIds[i]].GetPackedHigh();
            // An existing histogram is reused and not cleared, so counts for components that share
            // a table id add up.
            if (this.histograms[tableId] == null)
            {
                this.histograms[tableId] = new long[257];
            }
        }
    }

    public void CountCoefficients(short[] buf)
    {
        ScanDescriptor scan = this.state.GetCurrentItem();
        // Only the first GetPhase() entries of buf are counted, taken in the scan's component
        // order.
        for (int x = 0; x < this.state.GetPhase(); x++)
        {
            int component = scan.GetComponentOrder()[x];
            PngHeader3 info = this.state.GetHeader().DataTypes()[component];
            CountMagnitude(buf[x], this.histograms[info.GetPackedHigh()]);
        }
    }

    public void CountDcCoefficient(short value)
    {
        // The single value is always counted against the table of component 0.
        PngHeader3 info = this.state.GetHeader().DataTypes()[0];
        CountMagnitude(value, this.histograms[info.GetPackedHigh()]);
    }

    public HuffmanTable2[] BuildCodes()
    {
        List<HuffmanTable2> result = new List<HuffmanTable2>();
        // Stops a second table from being built when two scan components share an id. The result
        // keeps first-seen order.
        bool[] built = new bool[4];
        ScanDescriptor scan = this.state.GetCurrentItem();
        for (int i = 0; i < scan.ComponentIds.Length; i++)
        {
            int component = scan.ComponentIds[i];
            byte tableId = this.state.GetHeader().DataTypes()[component].GetPackedHigh();
            if (!built[tableId])
            {
                HuffmanTable2 table = HuffmanCodeBase.BuildCodeTable(this.histograms[tableId]);
                table.SetTableClass(0);
                table.SetTableId(tableId);
                result.Add(table);
                built[tableId] = true;
            }
        }

        return result.ToArray();
    }

    public void AssignCodes()
    {
        for (int y = 0; y < this.state.GetPhase(); y++)
        {
            int component = this.state.GetCurrentItem().GetComponentOrder()[y];
            PngHeader3 info = this.state.GetHeader().DataTypes()[component];
            // Takes the first non-null table in the state's codes whose id matches. If none
            // matches, the slot keeps whatever it held before, possibly null.
            foreach (HuffmanTable2 table in this.state.GetCodes().Values)
            {
                if (table != null && table.GetTableId() == info.GetPackedHigh())
                {
                    this.tables[info.GetPackedHigh()] = table;
                    break;
                }
            }
        }
    }

    public void FlushBits()
    {
        this.writer.Flush();
    }

    public void WriteCoefficients(short[] buf, int count)
    {
        ScanDescriptor scan = this.state.GetCurrentItem();
        for (int x = 0; x < count; x++)
        {
            int component = scan.GetComponentOrder()[x];
            PngHeader3 info = this.state.GetHeader().DataTypes()[component];
            EncodeValue(buf[x], this.tables[info.GetPackedHigh()]);
        }
    }

    public void WriteDcCoefficient(short value)
    {
        PngHeader3 info = this.state.GetHeader().DataTypes()[0];
        EncodeValue(value, this.tables[info.GetPackedHigh()]);
    }

    /// <summary>
    /// Counts the bits needed for the absolute value. Zero lands in slot 0, and both 5 (binary 101)
    /// and -5 land in slot 3.
    /// </summary>
    private static void CountMagnitude(short value, long[] histogram)
    {
        int magnitude = value;
        if (magnitude < 0)
        {
            magnitude = -magnitude;
        }

        int numBits = 0;
        while (magnitude != 0)
        {
            numBits++;
            magnitude >>= 1;
        }

        histogram[numBits]++;
    }

    private void EncodeValue(short value, HuffmanTable2 table)
    {
        int magnitude = value;
        int bits = magnitude;
        if (magnitude < 0)
        {
            magnitude = -magnitude;
            // For negatives, bits becomes value - 1, and its low numBits bits are the complement
            // of the magnitude. For -5, numBits is 3 and bits is -6, whose low three bits are 010.
            bits--;
        }

        int numBits = 0;
        while (magnitude != 0)
        {
            numBits++;
            magnitude >>= 1;
        }

        // The category code and its length come from the table's fast arrays indexed by numBits. A
        // value of 0 writes only this code.
        this.writer.WriteBits(table.GetFastCodes()[numBits], table.GetFastCodeSizes()[numBits]);
        if (numBits != 0)
        {
            this.writer.WriteBits(bits, numBits);
        }
    }
}
