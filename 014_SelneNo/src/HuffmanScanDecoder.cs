/// <summary>
/// Decodes one MCU of JPEG coefficients at a time into per-block arrays of 64 shorts. It keeps a
/// running value per component for the first coefficient, and a countdown of MCUs between restarts.
/// The table-filling method at the end fills the two per-block table arrays and resets the
/// countdown and bit buffer, so it must run before DecodeBlock in a scan.
/// </summary>
internal sealed class HuffmanScanDecoder : HuffmanDecoderBase
{
    public HuffmanScanDecoder(JpegDecodeState state) : base(state)
    {
        this.source = state;
        this.acTables = new HuffmanTable[10];
        this.dcTables = new HuffmanTable[10];
        // Counts down MCUs; when restarts are enabled and it reaches zero, DecodeBlock first calls
        // the helper above.
        this.bitCount = this.source.RestartsNumber;
    }

    public override int DecodeBlock(short[][] blocks)
    {
        if (this.source.RestartsNumber != 0 && this.bitCount == 0)
        {
            this.__n5be8999e628369dc456f3d16();
        }

        int value;
        int index;
        int run;
        int blockIndex;
        int blockCount;
        short[] block;
        int component;
        int[] membership = this.source.JpegScan.MCUMembership;
        blockCount = this.source.JpegScan.BlocksInMcu;
        int[] order = LookupTables2.GetIndexTable();

        for (blockIndex = 0; blockIndex < blockCount; blockIndex++)
        {
            block = blocks[blockIndex];

            // The first symbol comes from the acTables entry and gives a bit size; the extended
            // difference is added to the component's previous value kept in workspace.
            if (!this.TryDecodeSymbol(this.acTables[blockIndex], out value))
            {
                return -1;
            }

            if (value != 0)
            {
                if (!this.EnsureBits(value))
                {
                    return -1;
                }

                value = HuffmanDecoderBase.ExtendValue(this.ReadBits(value), value);
            }

            component = membership[blockIndex];
            value += this.workspace[component];
            this.workspace[component] = value;
            block[0] = (short)value;

            for (index = 1; index < 64; index++)
            {
                if (!this.TryDecodeSymbol(this.dcTables[blockIndex], out value))
                {
                    return -1;
                }

                // High nibble is a zero run and low nibble a bit size; 0x32 advances index by
                // three and reads a 2-bit value placed through the order table.
                run = value >> 4;
                value &= 15;

                if (value != 0)
                {
                    index += run;

                    if (!this.EnsureBits(value))
                    {
                        return -1;
                    }

                    run = this.ReadBits(value);
                    value = HuffmanDecoderBase.ExtendValue(run, value);
                    block[order[index]] = (short)value;
                }
                else
                {
                    // Size zero with run 15 skips sixteen positions (15 here plus the loop step);
                    // any other run ends the block, leaving later entries untouched.
                    if (run != 15)
                    {
                        break;
                    }

                    index += 15;
                }
            }
        }

        // The countdown drops once per MCU; any earlier exit returned -1 when a symbol or its bits
        // could not be read.
        this.bitCount--;
        return blockCount;
    }

    public override void __nc394430a63a1d7bccc57fadb()
    {
        for (int blockIndex = 0; blockIndex < this.source.JpegScan.BlocksInMcu; blockIndex++)
        {
            ComponentInfo component;
            int componentIndex = this.GetSource().JpegScan.MCUMembership[blockIndex];
            component = this.source.JpegFrame.ComponentInfos[componentIndex];
            // Class-1 tables matching ACSelector go into dcTables, other tables matching
            // DCSelector into acTables; a later table with the same destination overwrites an
            // earlier one.
            foreach (HuffmanTable table in this.source.EntropyTables.Values)
            {
                if (table.TableClass == 1)
                {
                    if (table.Destination == component.ACSelector)
                    {
                        this.dcTables[blockIndex] = table;
                    }
                }

                else if (table.Destination == component.DCSelector)
                {
                    this.acTables[blockIndex] = table;
                }
            }
        }

        this.bitCount = this.source.RestartsNumber;
        this.ClearBitBuffer();
    }
}
