/*
 * Decodes one Huffman-coded value per scan component instead of whole blocks, which is why
 * DecodeBlock throws. Reset must run before decoding, because it fills the table slots that
 * DecodeValue and DecodeValues read. Reset picks, for each component in the scan, the stream's
 * Huffman table whose id equals the component's high nibble. The bit buffer in cachedState is
 * shared by all decode calls, so bits left over from one value carry into the next until Reset
 * clears it.
 */
using System;
using Aspose.PSD.FileFormats.Jpeg;

/// 
/// A specialized huffman decoder that decodes single values per component
/// 
internal sealed class HuffmanDecoder3 : HuffmanDecoder2
{
    /// <summary>
    /// Slots are indexed by a component's high nibble, so that nibble must be below 10; a slot
    /// stays null until Reset finds a matching table.
    /// </summary>
    private readonly EntropyTable[] entropyTables = new EntropyTable[10];
    private HuffmanDecoder2.BitBuffer cachedState;

    public HuffmanDecoder3(FrameHeader2 stream)
        : base(stream)
    {
        this.cachedState = default(HuffmanDecoder2.BitBuffer);
    }

    public override int DecodeBlock(short[][] data)
    {
        throw new NotSupportedException();
    }

    public override void Reset()
    {
        // Choose the correct entropy table per component
        for (int i = 0; i < this.Stream.GetScanHeader().EobRun(); i++)
        {
            var id = this.GetSource().GetScanHeader().GetDcPredictors()[i];
            var component = this.Stream.GetFrameInfo().GetFrames()[id];

            // The first table with a matching id wins; if none matches, the slot keeps whatever an
            // earlier Reset stored there.
            foreach (var table in this.Stream.GetHuffmanTables().Values)
            {
                if (table.GetId() == component.GetHighNibble())
                {
                    this.entropyTables[component.GetHighNibble()] = table;
                    break;
                }
            }
        }

        // Clearing the bit buffer keeps bits from a previous scan out of the first value of the
        // next one.
        this.cachedState = default(HuffmanDecoder2.BitBuffer);
    }

    public bool DecodeValue(ref short r)
    {
        // We only get data from the first component
        LayerBlendHeader cmp = this.Stream.GetFrameInfo().GetFrames()[0];
        // Always uses the table chosen for frame 0, whatever components the current scan lists.
        return this.DecodeValue(ref r, this.entropyTables[cmp.GetHighNibble()]);
    }

    public bool DecodeValues(short[] data)
    {
        ScanHeader scan = this.Stream.GetScanHeader();
        // Writes one value per scan component, in scan order, so data needs at least EobRun()
        // entries.
        for (int i = 0; i < scan.EobRun(); i++)
        {
            var id = scan.GetDcPredictors()[i];
            var cmp = this.Stream.GetFrameInfo().GetFrames()[id];
            short r = 0;
            if (!this.DecodeValue(ref r, this.entropyTables[cmp.GetHighNibble()]))
            {
                // Values already stored at lower indices stay in data when a later one fails.
                return false;
            }
            else
            {
                data[i] = r;
            }
        }

        return true;
    }

    private bool DecodeValue(ref short r, EntropyTable table)
    {
        int rs = 0;

        // Decode a Huffman symbol from the stream
        if (!this.TryDecodeSymbol(table, ref rs, ref this.cachedState))
        {
            return false;
        }

        // The decoded symbol is the bit length of the value; zero means the value is 0 and no
        // further bits are read.
        if (rs != 0)
        {
            if (!EnsureBits(rs, ref this.cachedState))
            {
                return false;
            }

            // Receive the remaining bits of the coded value
            int k = HuffmanDecoder2.ReceiveBits(rs, ref this.cachedState);

            // Convert the value to its original signed value
            rs = HuffmanDecoder2.ExtendValue(k, rs);
        }

        // The extended value is narrowed to short for the caller.
        r = (short)rs;

        return true;
    }
}
