/*
 * Decodes Huffman-coded sample values for the components of the current scan. It uses up to ten
 * tables, indexed by each component's GetPackedHigh value. Reset must run before reading, because
 * it fills those table slots from the chunk map and clears the bit buffer. Each value is decoded
 * in two steps: a bit count comes from the table, then that many extra bits are read and passed
 * through ApplyOffset. A count of zero gives zero. BuildTables is not supported.
 */
using System;

internal sealed class PixelValueReader : HuffmanDecoder
{
    private readonly HuffmanTable2[] tables;
    private HuffmanDecoder.BitBuffer bitBuffer;

    public PixelValueReader(DecoderState2 decoderState)
        : base(decoderState)
    {
        // There are ten slots, so a GetPackedHigh value of 10 or more falls outside the array.
        tables = new HuffmanTable2[10];
        bitBuffer = default(HuffmanDecoder.BitBuffer);
    }

    public override int BuildTables(short[][] codeTables)
    {
        throw new NotSupportedException();
    }

    public override void Reset()
    {
        for (int index = 0; index < DecoderContext2.GetPixelData().GetComponentCount(); index++)
        {
            int componentIndex = GetContext().GetPixelData().GetComponentIndices()[index];
            PngHeader3 component = DecoderContext2.GetHeader().GetComponents()[componentIndex];
            foreach (HuffmanTable2 table in DecoderContext2.GetChunkMap().Values)
            {
                // The first table in the map with a matching id wins. Slots are not cleared, so a
                // component with no match keeps whatever table an earlier Reset stored.
                if (table.GetTableId() == component.GetPackedHigh())
                {
                    tables[component.GetPackedHigh()] = table;
                    break;
                }
            }
        }

        bitBuffer = default(HuffmanDecoder.BitBuffer);
    }

    public bool ReadSample(ref short sample)
    {
        // Always decodes with the table of the header's first component.
        PngHeader3 component = DecoderContext2.GetHeader().GetComponents()[0];
        return DecodeValue(ref sample, tables[component.GetPackedHigh()]);
    }

    public bool ReadSampleRow(short[] samples)
    {
        ScanDescriptor scan = DecoderContext2.GetPixelData();
        for (int index = 0; index < scan.GetComponentCount(); index++)
        {
            int componentIndex = scan.GetComponentIndices()[index];
            PngHeader3 component = DecoderContext2.GetHeader().GetComponents()[componentIndex];
            short value = 0;
            // Stops at the first failing component; the samples before it have already been
            // written.
            if (!DecodeValue(ref value, tables[component.GetPackedHigh()]))
            {
                return false;
            }

            samples[index] = value;
        }

        return true;
    }

    private bool DecodeValue(ref short value, HuffmanTable2 table)
    {
        int bits = 0;
        if (!TryDecode(table, ref bits, ref bitBuffer))
        {
            return false;
        }

        // A bit count of zero means the value is zero and no extra bits are read.
        if (bits != 0)
        {
            if (!EnsureBits(bits, ref bitBuffer))
            {
                return false;
            }

            bits = ApplyOffset(ReadBits(bits, ref bitBuffer), bits);
        }

        value = (short)bits;
        return true;
    }
}
