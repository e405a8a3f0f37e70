/// <summary>
/// Huffman decoder that reads one value at a time. ResetDecoder fills acTables, indexed by each
/// scan component's high nibble, with the first entropy table whose dmwa matches that nibble, and
/// then resets the bit state. The decode methods read through those tables, so ResetDecoder must
/// run first.
/// </summary>
internal sealed class JpegHuffmanDecoder2 : HuffmanDecoderBase
{
    public JpegHuffmanDecoder2(JpegDecodingContext context) : base(context)
    {
        acTables = new SelneNo.FileFormats.Jpeg.EntropyTable[ 10];
    }

    public override int DecodeBlock(short[][] blocks)
    {
        throw new System.NotSupportedException();
    }

    public override void ResetDecoder()
    {
        for (int i = 0; i < source.GetFrame().GetSpectralEnd(); i++)
        {
            int componentIndex = GetSource().GetFrame().GetPredictors()[i];
            var component = source.GetScanHeader().btcp()[componentIndex];
            foreach (var table in source.GetEntropyTables().Values)
            {
                if (table.dmwa() == component.HighNibble())
                {
                    acTables[component.HighNibble()] = table;
                    break;
                }
            }
        }

        ResetBitState();
    }

    public bool DecodeBlock(ref short value)
    {
        var component = source.GetScanHeader().btcp()[0];
        return DecodeValue(ref value, acTables[component.HighNibble()]);
    }

    public bool DecodeCoefficients(short[] coefficients)
    {
        var frame = source.GetFrame();
        // Fills coefficients from index 0 up to the frame's spectral end, one value per
        // predictor-selected component; a failed read returns false with the earlier entries
        // already written.
        for (int i = 0; i < frame.GetSpectralEnd(); i++)
        {
            int componentIndex = frame.GetPredictors()[i];
            var component = source.GetScanHeader().btcp()[componentIndex];
            short value = 0;
            if (!DecodeValue(ref value, acTables[component.HighNibble()]))
                return false;

            coefficients[i] = value;
        }

        return true;
    }

    private bool DecodeValue(ref short value, SelneNo.FileFormats.Jpeg.EntropyTable table)
    {
        int symbol;
        if (!TryDecodeSymbol(table, out symbol))
            return false;

        int bits = 0;
        // Symbols 0 and 16 read no extra bits. Any other symbol is the number of bits to read, so
        // symbol 3 reads three bits, and ExtendMagnitude turns the bits and the symbol into the
        // value.
        switch (symbol)
        {
            case 0:
            case 16:
                break;
            default:
                if (!EnsureBits(symbol))
                    return false;

                bits = ReadBits(symbol);
                break;
        }

        value = (short)ExtendMagnitude(bits, symbol);
        return true;
    }

    public void Reset()
    {
        this.chtf();
    }
}
