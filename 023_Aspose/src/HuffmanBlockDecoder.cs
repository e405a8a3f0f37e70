/// <summary>
/// Decodes Huffman-coded 64-coefficient blocks in the baseline JPEG manner. ReadLeadByte picks each
/// scan component's DC and AC tables and resets the restart countdown. After that, each
/// DecodeSymbols call fills one block per component and returns the component count, or -1 when
/// bits run out.
/// </summary>
internal sealed class HuffmanBlockDecoder : DecoderBase2
{
    public HuffmanBlockDecoder(ByteSource source) : base(source)
    {
        stream = source;
        distTables = new HuffmanTable3[10];
        lenTables = new HuffmanTable3[10];
        baseOffset = stream.GetRestartInterval();
    }

    public override int DecodeSymbols(short[][] blocks)
    {
        // baseOffset counts the block groups left before a restart. At zero, with restarts
        // enabled, the state is reset before decoding.
        if (stream.GetRestartInterval() != 0 && baseOffset == 0)
        {
            ResetState();
        }

        int[] componentIndices = stream.GetScan().GetComponentIndices();
        int componentCount = stream.GetScan().GetComponentCount();
        int[] zigZag = ZigZagTables.GetZigZagOrder();

        for (int component = 0; component < componentCount; component++)
        {
            short[] block = blocks[component];
            int value;
            if (!TryDecode(distTables[component], out value))
            {
                return -1;
            }

            if (value != 0)
            {
                if (!EnsureBits(value))
                {
                    return -1;
                }
                // A nonzero DC symbol is a bit length; that many raw bits are read and turned into
                // a signed difference.
                value = ComputeDistance(ConsumeBits(value), value);
            }

            // The difference is added to the component's previous DC value, kept in positionSlots.
            // The sum becomes both the new predictor and block[0].
            int slot = componentIndices[component];
            value += positionSlots[slot];
            positionSlots[slot] = value;
            block[0] = (short)value;

            for (int index = 1; index < 64; index++)
            {
                if (!TryDecode(lenTables[component], out value))
                {
                    return -1;
                }

                // The high nibble is a zero run and the low nibble a bit size, so 0x23 skips two
                // positions and then reads three bits. Skipped positions are never written, so
                // blocks must arrive cleared.
                int run = value >> 4;
                value &= 15;
                if (value != 0)
                {
                    index += run;
                    if (!EnsureBits(value))
                    {
                        return -1;
                    }
                    run = ConsumeBits(value);
                    value = ComputeDistance(run, value);
                    block[zigZag[index]] = (short)value;
                }
                else
                {
                    // Size zero with run 15 skips sixteen positions (15 here plus the loop step).
                    // Any other zero-size symbol ends the block.
                    if (run != 15)
                    {
                        break;
                    }
                    index += 15;
                }
            }
        }

        baseOffset--;
        return componentCount;
    }

    public override void ReadLeadByte()
    {
        for (int i = 0; i < stream.GetScan().GetComponentCount(); i++)
        {
            int componentIndex = GetStream().GetScan().GetComponentIndices()[i];
            ComponentInfo2 component = stream.GetFrame().GetComponents()[componentIndex];
            // Class 1 tables fill the AC slots and all others the DC slots, matched by id for each
            // scan position. A later table with the same id overwrites an earlier one.
            foreach (HuffmanTable3 table in stream.GetHuffmanTables().Values)
            {
                if (table.GetTableClass() == 1)
                {
                    if (table.GetTableId() == component.GetAcTableId())
                    {
                        lenTables[i] = table;
                    }
                }
                else if (table.GetTableId() == component.GetDcTableId())
                {
                    distTables[i] = table;
                }
            }
        }

        baseOffset = stream.GetRestartInterval();
        ResetRange();
    }
}
