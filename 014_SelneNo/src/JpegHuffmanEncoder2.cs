/*
 * Huffman-codes JPEG blocks in two passes that share this object's state. WriteTrailer allocates
 * missing frequency arrays for the scan's DC and AC tables, EncodeDcBlocks counts each block's
 * symbols through CountBlockSymbols, and GetEntropyTables builds one table per class and id from
 * those counts. Finish loads matching tables from the scan state, and then EncodeBlocks writes
 * each MCU's codes and restart markers. Both passes code DC values as differences from
 * lastDcValues, which are zeroed at restart points.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegHuffmanEncoder2 : JpegEncoderBase2
{
    private int restartIndex;
    private int restartCounter;
    private int maxDcBits;
    private int maxAcBits;
    /// <summary>
    /// Previous DC value per slot; each DC is coded as its difference from this entry, so zeroing
    /// it restarts prediction.
    /// </summary>
    private readonly int[] lastDcValues = new int[10];
    /// <summary>
    /// Frequencies per AC table id, indexed by run/size symbol; this and the other table arrays
    /// have four slots, so an id above 3 throws IndexOutOfRangeException.
    /// </summary>
    private readonly long[][] acCounts = new long[4][];
    private readonly EntropyTable[] acTables = new EntropyTable[4];
    private readonly long[][] dcCounts = new long[4][];
    private readonly EntropyTable[] dcTables = new EntropyTable[4];

    public JpegHuffmanEncoder2(JpegScanState2 frame, BitWriter3 writer) : base(frame, writer)
    {
      // Precision defaults to 8 bits when GetRestartInterval returns null; only 8 and 12 are
      // accepted, each with its own size limits for DC and AC values.
      int bits = 8;

      if (frame.GetRestartInterval() != null)
         bits = frame.GetRestartInterval().BitsPerChannel;
      
      if (bits == 8)
      {
        maxDcBits = HighPrecisionBits;
        maxAcBits = LowPrecisionBits;
      }
      else if (bits == 12)
      {
        maxDcBits = MaxCodeLength;
        maxAcBits = MaxCodeLengthMinusOne;
      }
      else
      {
        throw new NotSupportedException("only 8/12 bits per sample are supported");
      }
    }

    public override EntropyTable[] GetEntropyTables()
    {
        List<EntropyTable> tables = new List<EntropyTable>();
        EntropyTable entropyTable;
        bool[] dcDone = new bool[4];
        bool[] acDone = new bool[4];

        JpegScanHeader scan = GetImageData().GetCurrentScan();

        for (int index = 0; index < scan.componentIds.Length; index++)
        {
            byte dcTableId = GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].HighNibble();
            byte acTableId = GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].LowNibble();

            // Components sharing an id get one table: Y on DC0/AC0 with Cb and Cr on DC1/AC1
            // yields DC0, AC0, DC1, AC1; class 0 is DC and 1 is AC, as Finish expects.
            if (!dcDone[dcTableId])
            {
                entropyTable = BuildHuffmanTable(dcCounts[dcTableId]);
                entropyTable.SetTableClass(0);
                entropyTable.SetTableId(dcTableId);
                tables.Add(entropyTable);

                dcDone[dcTableId] = true;
            }

            if (!acDone[acTableId])
            {
                entropyTable = BuildHuffmanTable(acCounts[acTableId]);
                entropyTable.SetTableId(acTableId);
                entropyTable.SetTableClass(1);
                tables.Add(entropyTable);
                acDone[acTableId] = true;
            }
        }

        return tables.ToArray();
    }

    public override void EncodeBlocks(short[][] blocks)
    {
        JpegScanState2 state = GetImageData();
        int index;
        NibbleRecord component;
        int componentCount = state.GetPrecision();
        int[] scanComponents = state.GetCurrentScan().GetPredictors();
        NibbleRecord[] frameComponents = state.GetQuantizationTable().GetComponents();

        // A restart marker goes before this MCU once the counter has reached zero; a GetMcuCount
        // of 0 turns restarts off.
        if (state.GetMcuCount() != 0 && restartCounter == 0)
        {
            WriteRestartMarker(restartIndex);
        }

        for (index = 0; index < componentCount; index++)
        {
            int scanComponentId = scanComponents[index];
            component = frameComponents[scanComponentId];
            EncodeBlock(blocks[index], lastDcValues[component.ColorIndex()], dcTables[component.HighNibble()], acTables[component.LowNibble()]);
            lastDcValues[component.ColorIndex()] = blocks[index][0];
        }

        // The test decrements afterwards: with GetMcuCount 4, Finish sets 4, calls one to four
        // bring it to 0, and call five writes RST0 and reloads 3, so markers precede MCUs 5, 9 and
        // 13, with the index cycling from 0 to 7.
        if (state.GetMcuCount() == 0 || restartCounter-- != 0)
        {
            return;
        }

        restartCounter = state.GetMcuCount() - 1;
        restartIndex++;
        restartIndex = restartIndex & 7;
    }

    public override void Reset()
    {
        entropyWriter.Flush(); // flush bits
    }
    public override void EncodeDcBlocks(short[][] blocks)
    {
        JpegScanState2 state = GetImageData();
        int index;
        int componentId;
        NibbleRecord[] components;

        int componentCount = state.GetPrecision();
        int[] scanComponents = state.GetCurrentScan().GetPredictors();

        components = state.GetQuantizationTable().GetComponents();
        // Mirrors the restart schedule of EncodeBlocks: predictions are zeroed every GetMcuCount
        // calls, so counted DC differences follow the same resets.
        if (state.GetMcuCount() != 0)
        {
            if (restartCounter == 0)
            {
                Array.Clear(lastDcValues, 0, lastDcValues.Length);
                restartCounter = state.GetMcuCount();
            }
            restartCounter--;
        }
        for (index = 0; index < componentCount; index++)
        {
            componentId = scanComponents[index];
            // WriteTrailer must have allocated these frequency arrays, or the increments throw
            // NullReferenceException.
            CountBlockSymbols(blocks[index], lastDcValues[componentId], dcCounts[components[componentId].HighNibble()], acCounts[components[componentId].LowNibble()]);
            lastDcValues[componentId] = blocks[index][0];
        }
    }

    public override void Finish()
    {
        for (int index = 0; index < GetImageData().GetPrecision(); index++)
        {
            NibbleRecord component; // current component

            int componentId = GetImageData().GetCurrentScan().GetPredictors()[index];
            component = GetImageData().GetQuantizationTable().GetComponents()[componentId];

            // Picks from the scan state's tables the component's AC id under class 1 and its DC id
            // under class 0; when several match, the last one found wins.
            foreach (EntropyTable entropyTable in GetImageData().GetEntropyTables().Values)
            {
                if (entropyTable.GetTableClass() == 1)
                {
                    if (entropyTable.GetTableId() == component.LowNibble())
                    {
                        acTables[component.LowNibble()] = entropyTable;
                    }
                }
                else
                {
                    if (entropyTable.GetTableId() == component.HighNibble())
                    {
                        dcTables[component.HighNibble()] = entropyTable;
                    }
                }
            }
        }

        // Predictions and the restart counter start fresh for encoding, whatever the counting pass
        // left.
        Array.Clear(lastDcValues, 0, lastDcValues.Length);

        if (GetImageData().GetMcuCount() > 0)
        {
            restartCounter = GetImageData().GetMcuCount();
        }
    }
    public override void WriteTrailer()
    {
        JpegScanHeader scan = GetImageData().GetCurrentScan();

        for (int index = 0; index < scan.componentIds.Length; index++)
        {
            // Only missing arrays are created, with 257 entries each; existing ones keep their
            // counts, so a reused table id accumulates frequencies.
            if (dcCounts[GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].HighNibble()] == null)
            {
                dcCounts[GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].HighNibble()] = new long[256 + 1];
            }
            if (acCounts[GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].LowNibble()] == null)
            {
                acCounts[GetImageData().GetQuantizationTable().GetComponents()[scan.componentIds[index]].LowNibble()] = new long[256 + 1];
            }
            lastDcValues[scan.componentIds[index]] = 0;
        }

        SetFinished(true);
    }

    public void CountBlockSymbols(short[] block, int previousDc, long[] dcFrequencies, long[] acFrequencies)
    {
        // The DC symbol is the bit length of the difference's magnitude: DC 37 after 30 gives 7,
        // which needs three bits, so dcFrequencies[3] grows; a zero difference counts as symbol 0.
        int value = block[0] - previousDc; // get our +/-

        if (value < 0)
        {
            value = -value;
        }

        int bitCount = 0; // nbits
        while (value != 0)
        {
            bitCount++;
            value >>= 1;
        }

        if (bitCount > maxDcBits)
        {
            throw new JpegException("DC coefficient too large for baseline JPEG: " + maxDcBits.ToString());
        }

        dcFrequencies[bitCount]++;

        // count the other 63 AC-components
        int run = 0;

        for (int k = 1; k < 64; k++)
        {
            value = block[ZigZagTables.GetZigZagOrder()[k]];
            if (value == 0)
            {
                run++;
                continue;
            }

            // Each 16 zeros before a nonzero value count one 0xF0 symbol, and the rest of the run
            // forms the high nibble: 18 zeros then -5 give 0xF0, then 0x23, since 5 needs three
            // bits.
            while (run > 15)
            {
                acFrequencies[0xf0]++;

                run -= 16;
            }

            if (value < 0)
            {
                value = -value;
            }

            bitCount = 1;
            while ((value >>= 1) != 0)
            {
                bitCount++;
            }

            if (bitCount > maxAcBits)
            {
                throw new JpegException("AC coefficient too large for basic JPEG: " + maxAcBits.ToString());
            }

            acFrequencies[(run << 4) + bitCount]++;
            run = 0;
        }

        // End-of-block is counted only when zeros trail the last nonzero coefficient, and not at
        // all when the 63rd coefficient is nonzero.
        if (run > 0)
        {
            acFrequencies[0x00]++; // EOB-end of block
        }
    }

    private void WriteRestartMarker(int markerIndex)
    {
        entropyWriter.Flush(); // flush bits
        // 0xFF followed by 0xD0 plus the index forms the RSTn marker; predictions are cleared
        // because DC prediction restarts at each marker.
        entropyWriter.GetOutput().WriteByte(0xff);
        entropyWriter.GetOutput().WriteByte((byte)(0xd0 + markerIndex));
        Array.Clear(lastDcValues, 0, lastDcValues.Length);
    }

    private void EncodeBlock(short[] block, int previousDc, EntropyTable huffmanDC, EntropyTable huffmanAC)
    {
        int value = block[0] - previousDc; // get our +/-
        int bitCount;
        // For a negative difference, value - 1 holds the one's-complement form in its low bitCount
        // bits: -3 is category 2 with extra bits 00.
        int bits = value;
        if (value < 0)
        {
            value = -value;
            bits--; /* ~value */
        }

        bitCount = 0;
        while (value != 0)
        {
            bitCount++;
            value >>= 1;
        }

        if (bitCount > maxDcBits)
        {
            throw new JpegException("DC coefficient too large for baseline JPEG: " + maxDcBits.ToString());
        }

        // encode the DC coefficient difference
        entropyWriter.WriteBits(huffmanDC.GetCodes()[bitCount], huffmanDC.GetCodeLengths()[bitCount]);
        // A zero difference needs only its category code.
        if (bitCount != 0)
        {
            entropyWriter.WriteBits(bits, bitCount);
        }

        int[] codes = huffmanAC.GetCodes();
        int[] codeLengths = huffmanAC.GetCodeLengths();
        // encode the other 63 AC-components
        int run = 0;
        for (int k = 1; k < 64; k++)
        {
            value = block[ZigZagTables.GetZigZagOrder()[k]];
            if (value == 0)
            {
                run++;
                continue;
            }

            while (run > 15)
            {
                entropyWriter.WriteBits(codes[0xf0], codeLengths[0xf0]);
                run -= 16;
            }

            bits = value;
            if (value < 0)
            {
                value = -value;
                bits--;
            }

            bitCount = 1;
            while ((value >>= 1) != 0)
            {
                bitCount++;
            }

            if (bitCount > maxAcBits)
            {
                throw new JpegException("AC coefficient too large for basic JPEG: " + maxAcBits.ToString());
            }

            int huffCode = (run << 4) + bitCount;
            entropyWriter.WriteBits(codes[huffCode], codeLengths[huffCode]);
            entropyWriter.WriteBits(bits, bitCount);
            run = 0;
        }

        if (run > 0)
        {
            entropyWriter.WriteBits(codes[0x00], codeLengths[0x00]);
        }
    }
}
