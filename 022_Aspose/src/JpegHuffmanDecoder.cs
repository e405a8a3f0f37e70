/*
 * Decodes Huffman-coded JPEG blocks. For each scan component it reads a DC difference, adds it to
 * that component's running predictor, and then fills the AC coefficients in zig-zag order from
 * run/size symbols. The constructor leaves the table arrays empty, and Reset binds each scan
 * component to its DC and AC tables. With a restart interval, a counter of remaining blocks drops
 * once per successful call; at zero, ProcessRestart reads a marker and clears the predictors. When
 * bits run out, DecodeBlock saves the partial bit state and returns -1.
 */
using System;
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class JpegHuffmanDecoder : HuffmanDecoder2
{
    private readonly EntropyTable[] acTables;
    private readonly EntropyTable[] dcTables;
    private int restartsToGo;
    private HuffmanDecoder2.BitBuffer bitBuffer;

    public JpegHuffmanDecoder(FrameHeader2 frameHeader)
        : base(frameHeader)
    {
        this.frameHeader = frameHeader;
        // Ten slots per table kind. Reset fills one slot per scan component, indexed by the
        // component's position in the scan.
        this.dcTables = new EntropyTable[10];
        this.acTables = new EntropyTable[10];
        // Counts the blocks left before a restart marker is expected.
        this.restartsToGo = this.frameHeader.GetRestartInterval();
        this.bitBuffer = default(HuffmanDecoder2.BitBuffer);
    }

    public override int DecodeBlock(short[][] blocks)
    {
        // A zero interval disables restarts. Otherwise the marker is read before the first block
        // of the next interval: with interval 2, calls one and two decode normally and call three
        // reads the marker first.
        if (this.frameHeader.GetRestartInterval() != 0 && this.restartsToGo == 0)
        {
            this.ProcessRestart();
        }

        int value, k, componentIndex;
        HuffmanDecoder2.BitBuffer state;
        int run, componentCount;
        short[] block;
        int predictorIndex;
        int[] predictorIndices = this.frameHeader.GetScanHeader().GetDcPredictors();
        // The value from EobRun() is used as the number of component blocks decoded per call,
        // which bounds both blocks and the table arrays.
        componentCount = this.frameHeader.GetScanHeader().EobRun();
        int[] zigZag = ZigZagTables.ZigZagOrder();
        // Decoding works on a local copy of the bit state, which is written back on every return,
        // failures included, so bits already consumed stay consumed.
        state = this.bitBuffer;
        for (componentIndex = 0; componentIndex < componentCount; componentIndex++)
        {
            block = blocks[componentIndex];
            value = 0;
            // On failure, blocks decoded earlier in this call keep their values and the restart
            // counter is not decremented.
            if (!this.TryDecodeSymbol(this.dcTables[componentIndex], ref value, ref state))
            {
                this.bitBuffer = state;
                return -1;
            }
            if (value != 0)
            {
                if (!this.EnsureBits(value, ref state))
                {
                    this.bitBuffer = state;
                    return -1;
                }
                int bits = HuffmanDecoder2.ReceiveBits(value, ref state);
                value = HuffmanDecoder2.ExtendValue(bits, value);
            }
            predictorIndex = predictorIndices[componentIndex];
            // Example: if this predictor held 100 and the decoded difference is -3, the DC becomes
            // 97 and is stored for the next block that shares the predictor.
            value += this.previousDc[predictorIndex];
            this.previousDc[predictorIndex] = value;
            block[0] = (short)value;
            // Starts at 1 because position 0 holds the DC coefficient.
            for (k = 1; k < 64; k++)
            {
                if (!this.TryDecodeSymbol(this.acTables[componentIndex], ref value, ref state))
                {
                    this.bitBuffer = state;
                    return -1;
                }
                // The high nibble is the count of zeros to skip and the low nibble the bit size of
                // the coefficient; symbol 0x32 skips three zeros and reads a 2-bit value.
                run = value >> 4;
                value &= 15;
                if (value != 0)
                {
                    // Skipped positions are not written, so they keep whatever the block held
                    // before the call.
                    k += run;
                    if (!this.EnsureBits(value, ref state))
                    {
                        this.bitBuffer = state;
                        return -1;
                    }
                    run = HuffmanDecoder2.ReceiveBits(value, ref state);
                    value = HuffmanDecoder2.ExtendValue(run, value);
                    // A run that carries k past 63 ends the block after the bits are read, which
                    // keeps the bit stream aligned while the coefficient is dropped.
                    if (k > 63)
                    {
                        break;
                    }

                    block[zigZag[k]] = (short)value;
                }
                else
                {
                    // Size 0 with run 15 skips sixteen zeros (15 here plus the loop increment);
                    // size 0 with any other run ends the block.
                    if (run != 15)
                    {
                        break;
                    }

                    k += 15;
                }
            }
        }

        this.bitBuffer = state;
        // Reached only after every component decoded; the return value is the number of blocks
        // filled.
        this.restartsToGo--;
        return componentCount;
    }

    public override void Reset()
    {
        // For each scan component, class 1 tables whose id matches the component's low nibble
        // become its AC table, and other tables matching its high nibble become its DC table.
        for (int i = 0; i < this.frameHeader.GetScanHeader().EobRun(); i++)
        {
            LayerBlendHeader component;
            // Here the entry from GetDcPredictors() serves as the index into the frame's component
            // list.
            int componentId = this.GetSource().GetScanHeader().GetDcPredictors()[i];
            component = this.frameHeader.GetFrame().GetComponents()[componentId];
            // If several tables match, the last one in the dictionary's enumeration is kept.
            foreach (EntropyTable table in this.frameHeader.GetEntropyTables().Values)
            {
                if (table.GetClass() == 1)
                {
                    if (table.GetId() == component.GetLowNibble())
                    {
                        this.acTables[i] = table;
                    }
                }
                else if (table.GetId() == component.GetHighNibble())
                {
                    this.dcTables[i] = table;
                }
            }
        }

        // Also restarts the interval counter and clears buffered bits, so decoding after Reset
        // starts fresh.
        this.restartsToGo = this.frameHeader.GetRestartInterval();
        this.bitBuffer = default(HuffmanDecoder2.BitBuffer);
    }

    private void ProcessRestart()
    {
        // Buffered bits are dropped so that the next byte comes straight from the reader as the
        // marker.
        this.bitBuffer.bitsAvailable = 0;
        this.restartsToGo = this.frameHeader.GetRestartInterval();
        byte marker = (byte)this.bitReader.ReadByte();
        // Accepts 208 through 215 (0xD0–0xD7), the JPEG RST0–RST7 markers; any other byte throws.
        if (marker < 208 || marker > 215)
        {
            throw new Exception(StringTable.DecodeString(2109615003));
        }

        // Each predictor returns to zero, so the first DC after the marker is decoded as an
        // absolute value.
        for (int i = 0; i < this.previousDc.Length; i++)
        {
            this.previousDc[i] = 0;
        }
    }
}
