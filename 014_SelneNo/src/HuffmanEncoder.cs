/*
 * Entropy-codes the current JPEG scan's coefficients in two passes, using the shared scan state.
 * CountFrequencies must run first to allocate a histogram per table index; the Collect methods
 * then add each value's bit-length category to it, and BuildEntropyTables turns each distinct
 * histogram into one table. AssignTables must run before EncodeBlocks or EncodeDcCoefficient,
 * which write codes and value bits through the writer; Flush pushes out what the writer holds.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg;
internal sealed class HuffmanEncoder
{ private readonly long[][] frequencies = new long[4][]; 
  private readonly SelneNo.FileFormats.Jpeg.EntropyTable[] tables = new SelneNo.FileFormats.Jpeg.EntropyTable[4]; 
  private JpegScanState2 scanState; 
  private BitWriter3 writer; 
    public HuffmanEncoder(JpegScanState2 scanState, BitWriter3 writer)
    {
        if (scanState == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522711275));
        }

        if (writer == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522711260));
        }

        this.scanState = scanState;
        this.writer = writer;
    }
    public void CountFrequencies()
    {
        var scan = this.scanState.GetCurrentScan();
        for (var i = 0; i < scan.componentIds.Length; i++)
        {
            var tableIndex = this.scanState.GetQuantizationTable().btcp()[scan.componentIds[i]].HighNibble();
            if (frequencies[tableIndex] == null)
            {
                frequencies[tableIndex] = new long[257];
            }
        }
    }

    public void CollectFrequencies(short[] coefficients)
    {
        var scan = this.scanState.GetCurrentScan();
        // Walks GetPrecision() entries, so coefficients must hold at least that many values and
        // each predictor's table slot must already be allocated.
        for (var i = 0; i < this.scanState.GetPrecision(); i++)
        {
            var predictor = scan.GetPredictors()[i];
            var record = this.scanState.GetQuantizationTable().btcp()[predictor];
            CountCoefficient(coefficients[i], frequencies[record.HighNibble()]);
        }
    }
    public void CollectDcFrequency(short coefficient)
    {
        var record = this.scanState.GetQuantizationTable().btcp()[0];
        CountCoefficient(coefficient, frequencies[record.HighNibble()]);
    }
    public SelneNo.FileFormats.Jpeg.EntropyTable[] BuildEntropyTables()
    {
        var result = new global::System.Collections.Generic.List<global::SelneNo.FileFormats.Jpeg.EntropyTable>();
        // Stops a second table being built when components share an index; for example, three
        // components on indices 0, 1 and 1 yield two tables.
        var added = new bool[4];
        var scan = this.scanState.GetCurrentScan();
        for (var i = 0; i < scan.componentIds.Length; i++)
        {
            var componentId = scan.componentIds[i];
            var tableIndex = this.scanState.GetQuantizationTable().btcp()[componentId].HighNibble();
            if (!added[tableIndex])
            {
                var table = JpegEncoderBase2.BuildHuffmanTable(this.frequencies[tableIndex]);
                table.dmwz(0);
                table.dmwb(tableIndex);
                result.Add(table);
                added[tableIndex] = true;
            }
        }
        return result.ToArray();
    }
    public void AssignTables()
    {
        for (var i = 0; i < this.scanState.GetPrecision(); i++)
        {
            var predictor = this.scanState.GetCurrentScan().GetPredictors()[i];
            var record = this.scanState.GetQuantizationTable().btcp()[predictor];
            // Takes the first non-null table whose dmwa() matches; if none matches, the slot keeps
            // its previous value.
            foreach (var table in this.scanState.GetEntropyTables().Values)
            {
                if (table != null && table.dmwa() == record.HighNibble())
                {
                    this.tables[record.HighNibble()] = table;
                    break;
                }
            }
        }
    }
    public void Flush()
    {
        this.writer.Flush();
    }
    public void EncodeBlocks(short[] coefficients, int count)
    {
        var scan = this.scanState.GetCurrentScan();
        for (var i = 0; i < count; i++)
        {
            var predictor = scan.GetPredictors()[i];
            var record = this.scanState.GetQuantizationTable().btcp()[predictor];
            this.EncodeCoefficient(coefficients[i], this.tables[record.HighNibble()]);
        }
    }
    public void EncodeDcCoefficient(short coefficient)
    {
        var record = this.scanState.GetQuantizationTable().btcp()[0];
        this.EncodeCoefficient(coefficient, this.tables[record.HighNibble()]);
    }
    private static void CountCoefficient(short coefficient, long[] histogram)
    {
        var magnitude = (int)coefficient;
        if (magnitude < 0)
        {
            magnitude = -magnitude;
        }

        var bitCount = 0;
        while (magnitude != 0)
        {
            bitCount++;
            magnitude >>= 1;
        }

        // bitCount is the category: 0 for zero, 3 for 5 or -5, and at most 16 for a short, reached
        // by -32768.
        histogram[bitCount]++;
    }
    private void EncodeCoefficient(short coefficient, SelneNo.FileFormats.Jpeg.EntropyTable table)
    {
        var magnitude = (int)coefficient;
        var bits = magnitude;
        if (magnitude < 0)
        {
            magnitude = -magnitude;
            // Negative values are stored decremented, so their low bits are the one's complement
            // of the magnitude: -3 gives bitCount 2 and bits -4, whose low two bits are 00, while
            // 3 sends 11.
            bits--;
        }

        var bitCount = 0;
        while (magnitude != 0)
        {
            bitCount++;
            magnitude >>= 1;
        }

        // Both table arrays are indexed by category; for a zero coefficient only this entry is
        // written.
        writer.WriteBits(table.dmwc()[bitCount], table.dmwe()[bitCount]);
        if (bitCount != 0)
        {
            writer.WriteBits(bits, bitCount);
        }
    } }
