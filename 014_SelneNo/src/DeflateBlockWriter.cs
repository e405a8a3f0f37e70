/// <summary>
/// Entropy-codes an image's backward-reference token stream into a bit stream with prefix codes.
/// WriteBlock gets tokens from ScaleEncoderBase.Encode and gathers one histogram of them.
/// BuildFrequencies turns each histogram into five codes of at most 15 bits: green, red, blue,
/// alpha and distance, with slot 0 also carrying length prefixes and cache symbols. WriteMatch then
/// writes each code's description, either as a short list of one or two symbols or, through
/// WriteFullHuffmanCode, as run-length-coded code lengths that are themselves prefix coded. Last,
/// WriteSymbols emits every token with those codes, so the descriptions must be written first.
/// </summary>
internal static class DeflateBlockWriter
{
    /// <summary>
    /// Zeroes every code length and code word when at most one symbol has a nonzero length, so a
    /// single-symbol code writes zero bits per use. For example, lengths {0,3,0} are cleared, while
    /// {1,0,1} are kept because the scan returns at the second nonzero length.
    /// </summary>
    public static void ClearSingleSymbol( RunLengthEncoder3 code )
    {
        int count = 0;
        int index = 0;
        for ( ; index < code.GetSymbolCount() ; index++ )
        {
            if ( code.GetCodeLengths()[index] != 0 )
            {
                count++;
                if ( count > 1 )
                    return;
            }
        }

        index = 0;
        for ( ; index < code.GetSymbolCount() ; index++ )
        {
            code.GetCodeLengths()[index] = 0;
            code.GetSymbols()[index] = 0;
        }
    }

    /// <summary>
    /// Encodes argb (width by height pixels) into back references and writes them as one block
    /// using a single histogram. cacheBits is chosen by Encode and sizes the first alphabet.
    /// </summary>
    public static void WriteBlock( int[] argb, LongestMatchFinder matchFinder, BlockList2[] refs, int width, int height, int quality, BitWriter2 writer, BufferPool2 pool )
    {
        int index;
        RunLengthEncoder3[] codes;
        int maxSymbols = 0;
        BytePair3[] tokens = null;
        codes = new RunLengthEncoder3[5];
        MathUtil.Fill<RunLengthEncoder3>( codes, null, true );
        BlockList2 backwardRefs;
        // A single histogram index of zero, so WriteSymbols uses codes 0 to 4 for every token.
        short[] histogramSymbols = new short[1];
        int cacheBits = 0;
        // 57 entries is three per symbol of the 19-symbol code-length alphabet built in
        // WriteFullHuffmanCode.
        CodeEntry[] tree = new CodeEntry[57];
        backwardRefs = ScaleEncoderBase.Encode( width, height, argb, quality, false, ref cacheBits, matchFinder, refs, pool );
        ColorClusterSet histograms = new ColorClusterSet( 1, cacheBits );
        histograms.GetClusters()[0].CollectSymbols( backwardRefs );
        BuildFrequencies( histograms, codes );
        writer.WriteBits( 0, 1 );

        for ( index = 0; index < 5; index++ )
        {
            RunLengthEncoder3 code = codes[index];
            if ( maxSymbols < code.GetSymbolCount() )
                maxSymbols = code.GetSymbolCount();
        }

        // One token buffer, sized for the largest alphabet, is reused by every code's description.
        tokens = new BytePair3[maxSymbols];
        MathUtil.Fill<BytePair3>( tokens, default(BytePair3) );

        for ( index = 0; index < 5; index++ )
        {
            RunLengthEncoder3 code = codes[index];
            WriteMatch( tree, tokens, code, writer );
            // Cleared only after its description is written, so a lone symbol is still declared
            // but then costs no bits per token.
            ClearSingleSymbol( code );
        }

        WriteSymbols( width, 0, backwardRefs, histogramSymbols, codes, writer );
    }

    public static bool BuildFrequencies( ColorClusterSet histograms, RunLengthEncoder3[] codes )
    {
        int index;
        CodeEntry[] tree;
        EntropyHistogram histogram;
        int offset;
        byte[] buffer;
        int k, maxSize, size, count;
        count = histograms.GetCount();
        maxSize = 0;
        buffer = null;
        tree = null;

        for ( index = 0; index < count; index++ )
        {
            histogram = histograms.GetClusters()[index];
            // The codes for histogram i occupy slots 5*i to 5*i+4; with two histograms, the second
            // uses slots 5 to 9.
            offset = 5 * index;
            for ( k = 0; k < 5; k++ )
            {
                int alphabetSize;
                // Slot 0's size comes from CacheAlphabetSize of the cache bits and must cover what
                // WriteSymbols puts there (256 plus a length code, 280 plus a cache index). Slot 4
                // has 40 distance symbols, and slots 1 to 3 have 256 byte values.
                switch ( k )
                {
                    case 0:
                        alphabetSize = EntropyHistogram.CacheAlphabetSize( histogram.CacheBits() );
                        break;
                    case 4:
                        alphabetSize = 40;
                        break;
                    default:
                        alphabetSize = 256;
                        break;
                }

                codes[offset + k].SetSymbolCount( alphabetSize );
            }
        }

        for ( index = 0; index < 5 * count; index++ )
        {
            size = codes[index].GetSymbolCount();
            codes[index].SetSymbols( new short[size] );
            codes[index].SetCodeLengths( new byte[size] );

            if ( maxSize < size )
                maxSize = size;
        }

        // The scratch buffer and tree are shared by all CreateHuffmanCode calls, so they are sized
        // for the largest alphabet, with three tree entries per symbol.
        buffer = new byte[maxSize];
        tree = new CodeEntry[3 * maxSize];
        MathUtil.Fill<CodeEntry>( tree, default(CodeEntry), false );

        for ( index = 0; index < count; index++ )
        {
            offset = 5 * index;
            histogram = histograms.GetClusters()[index];

            // The slot order green, red, blue, alpha, distance must match WriteSymbols, which
            // writes token bytes 1, 2, 0 and 3 into slots 0 to 3. 15 is the maximum code length.
            CodeEntry.CreateHuffmanCode( histogram.GreenCounts(), 15, buffer, tree, codes[offset] );
            CodeEntry.CreateHuffmanCode( histogram.RedCounts(), 15, buffer, tree, codes[offset + 1] );
            CodeEntry.CreateHuffmanCode( histogram.BlueCounts(), 15, buffer, tree, codes[offset + 2] );
            CodeEntry.CreateHuffmanCode( histogram.AlphaCounts(), 15, buffer, tree, codes[offset + 3] );
            CodeEntry.CreateHuffmanCode( histogram.DistanceCounts(), 15, buffer, tree, codes[offset + 4] );
        }

        return true;
    }

    /// <summary>
    /// Writes one code's description, choosing the short form when at most two symbols are used and
    /// both are below 256, and the full code-length form otherwise.
    /// </summary>
    public static void WriteMatch( CodeEntry[] tree, BytePair3[] tokens, RunLengthEncoder3 code, BitWriter2 writer )
    {
        int count = 0;
        int[] symbols = new int[2];
        // Stops after a third used symbol, since three already rules out the short form; only the
        // first two indices are kept.
        for ( int index = 0; index < code.GetSymbolCount() && count < 3; index++ )
        {
            if ( code.GetCodeLengths()[index] != 0 )
            {
                if ( count < 2 )
                    symbols[count] = index;
                count++;
            }
        }

        // No used symbol: writes the value 1 in four bits.
        if ( count == 0 )
        {
            writer.WriteBits( 1, 4 );
            return;
        }

        // Short form: a 1 flag, one bit for count minus one, the first symbol as 1 bit after a 0
        // flag when it is 0 or 1 or as 8 bits after a 1 flag, then any second symbol in 8 bits.
        // For example, symbols 7 and 200 give 1, 1, 1, 7 in 8 bits, 200 in 8 bits. With one
        // symbol, symbols[1] stays 0 and passes the check.
        if ( count <= 2 && symbols[0] < 256 && symbols[1] < 256 )
        {
            writer.WriteBits( 1, 1 );
            writer.WriteBits( count - 1, 1 );

            if ( symbols[0] <= 1 )
            {
                writer.WriteBits( 0, 1 );
                writer.WriteBits( symbols[0], 1 );
            }
            else
            {
                writer.WriteBits( 1, 1 );
                writer.WriteBits( symbols[0], 8 );
            }

            if ( count == 2 )
                writer.WriteBits( symbols[1], 8 );
        }
        else
        {
            WriteFullHuffmanCode( tree, tokens, code, writer );
        }
    }

    /// <summary>
    /// Emits each token with the codes of the histogram that covers its start pixel. bits is the
    /// log2 tile size of the histogram map, and 0 means one histogram for the whole image.
    /// </summary>
    public static void WriteSymbols( int width, int bits, BlockList2 refs, short[] histogramSymbols, RunLengthEncoder3[] codes, BitWriter2 writer )
    {
        int x, y;
        int histogramIndex, codeOffset;
        int tileX, tileY;
        int histoXSize = bits != 0 ? Jpeg2000Helpers.CeilDivideByPowerOfTwo( width, bits ) : 1;
        // Clearing the low bits maps a coordinate to its tile start: with bits 2 the mask is -4,
        // so x 5 falls in tile 4. With bits 0 the mask is 0 and the tile never changes.
        int tileMask = bits == 0 ? 0 : -(1 << bits);
        x = 0;
        y = 0;
        tileX = x & tileMask;
        tileY = y & tileMask;
        histogramIndex = histogramSymbols[0];
        codeOffset = 5 * histogramIndex;
        LayerEnumerator enumerator = new LayerEnumerator( refs );

        while ( enumerator.TryAdvance() )
        {
            LzToken token = enumerator.GetCurrentItem();

            // The histogram is looked up again only when the token's start pixel enters a new
            // tile, at the row-major index (y >> bits) * histoXSize + (x >> bits).
            if ( tileX != (x & tileMask) || tileY != (y & tileMask) )
            {
                tileX = x & tileMask;
                tileY = y & tileMask;
                histogramIndex = histogramSymbols[(y >> bits) * histoXSize + (x >> bits)];
                codeOffset = 5 * histogramIndex;
            }

            // A direct value writes four symbols: bytes 1, 2, 0 and 3 of the token go into codes 0
            // to 3 in that order.
            if ( token.IsDirectValue() )
            {
                int[] order = new int[] { 1, 2, 0, 3 };
                for ( int k = 0; k < 4; k++ )
                {
                    int value = token.GetByte( order[k] );
                    WriteSymbol( codes[codeOffset + k], value, writer );
                }
            }
            else if ( token.IsLiteral() )
            {
                // A cache reference shares code 0 with literals and lengths, at symbol 280 plus
                // the cache index.
                int cacheIndex = token.GetRawValue();
                int symbol = 280 + cacheIndex;
                WriteSymbol( codes[codeOffset], symbol, writer );
            }
            else
            {
                // A copy writes its length as symbol 256 plus code in code 0, with extra bits
                // packed in, then its distance code in code 4 followed by the raw extra bits.
                int distance = token.GetOffset();
                int code, extraBitsCount, extraBitsValue;
                Jpeg2000Helpers.GetCodeParts( token.GetCount(), out code, out extraBitsCount, out extraBitsValue );
                WriteSymbolWithExtraBits( codes[codeOffset], 256 + code, extraBitsValue, extraBitsCount, writer );
                Jpeg2000Helpers.GetCodeParts( distance, out code, out extraBitsCount, out extraBitsValue );
                WriteSymbol( codes[codeOffset + 4], code, writer );
                writer.WriteBits( extraBitsValue, extraBitsCount );
            }

            // Advances by the pixels the token covers and wraps into the following rows; for
            // example, width 10, x 8 and count 5 give x 13, which becomes x 3 on the next row.
            x += token.GetCount();
            while ( x >= width )
            {
                x -= width;
                y++;
            }

            enumerator.Advance();
        }
    }

    /// <summary>
    /// Returns MathUtil.Log2(value) when value has exactly one set bit, since value &amp;
    /// ~(value-1) keeps only the lowest set bit; otherwise it returns one more.
    /// </summary>
    private static int Log2Ceiling( int value )
    {
        int log = MathUtil.Log2( value );
        if ( value == (value & ~(value - 1)) )
            return log;

        return log + 1;
    }

    /// <summary>
    /// Full form: the run-length tokens of the code lengths are themselves prefix coded with a
    /// 19-symbol code of depth at most 7, whose own lengths are written first.
    /// </summary>
    private static void WriteFullHuffmanCode( CodeEntry[] tree, BytePair3[] tokens, RunLengthEncoder3 code, BitWriter2 writer )
    {
        int lengthBits;
        RunLengthEncoder3 lengthCode;
        int trimmedLength, tokenValue, tokenCount, index;
        byte[] codeLengthBitDepth = new byte[19];
        int position;
        long[] histogram;
        int nbits, nbitpairs;
        short[] codeLengthSymbols = new short[19];
        int symbolCount = code.GetSymbolCount();

        lengthCode = new RunLengthEncoder3();
        lengthCode.SetSymbolCount( 19 );
        lengthCode.SetCodeLengths( codeLengthBitDepth );
        lengthCode.SetSymbols( codeLengthSymbols );

        // A 0 flag tells this form apart from the short form, which starts with a 1.
        writer.WriteBits( 0, 1 );
        tokenCount = code.EncodeLengths( tokens, symbolCount );
        histogram = new long[19];
        byte[] buffer = new byte[19];

        for ( index = 0; index < tokenCount; index++ )
            histogram[tokens[index].GetFirst()]++;

        CodeEntry.CreateHuffmanCode( histogram, 7, buffer, tree, lengthCode );
        WriteCodeLengthCodeLengths( codeLengthBitDepth, writer );
        // Cleared after its lengths are written, so a lone code-length symbol is declared in the
        // header but emits no bits per token.
        ClearSingleSymbol( lengthCode );

        // Scans back over trailing tokens 0, 17 and 18 and adds the bits they would cost,
        // including 3 extra bits for 17 and 7 for 18.
        lengthBits = 0;
        trimmedLength = tokenCount;
        position = tokenCount;
        while ( position-- > 0 )
        {
            tokenValue = tokens[position].GetFirst();
            if ( tokenValue != 0 && tokenValue != 17 && tokenValue != 18 )
                break;

            trimmedLength--;
            lengthBits += codeLengthBitDepth[tokenValue];
            if ( tokenValue == 17 )
                lengthBits += 3;
            else if ( tokenValue == 18 )
                lengthBits += 7;
        }

        // The shortened count is sent only when it keeps more than one token and saves over 12
        // bits. Otherwise a 0 flag is sent and all tokens are written.
        bool writeTrimmedLength = trimmedLength > 1 && lengthBits > 12;
        int length = writeTrimmedLength ? trimmedLength : tokenCount;
        writer.WriteBits( writeTrimmedLength ? 1 : 0, 1 );

        if ( writeTrimmedLength )
        {
            // The count minus 2 is stored in nbitpairs*2 bits, after nbitpairs minus 1 in a 3-bit
            // field; for example, nbits 4 gives 2 pairs, so the field holds 1 and the count takes
            // 4 bits.
            nbits = Log2Ceiling( trimmedLength - 1 );
            nbitpairs = nbits == 0 ? 1 : (nbits + 1) / 2;
            writer.WriteBits( nbitpairs - 1, 3 );
            writer.WriteBits( trimmedLength - 2, nbitpairs * 2 );
        }

        WriteCompressedCodeLengths( tokens, length, lengthCode, writer );
    }

    /// <summary>
    /// Writes how many code-length depths follow as count minus 4 in 4 bits (so at least 4), then
    /// each depth in 3 bits, in CodeLengthOrder.
    /// </summary>
    private static void WriteCodeLengthCodeLengths( byte[] depths, BitWriter2 writer )
    {
        int count = 19;
        // Drops trailing zero depths in that order; for example, if only the first 6 in order are
        // nonzero, count stops at 6 and 2 is written.
        for ( ; count > 4; count-- )
        {
            if ( depths[DeflateTables.CodeLengthOrder[count - 1]] != 0 )
                break;
        }

        writer.WriteBits( count - 4, 4 );
        for ( int index = 0; index < count; index++ )
            writer.WriteBits( depths[DeflateTables.CodeLengthOrder[index]], 3 );
    }

    private static void WriteCompressedCodeLengths( BytePair3[] tokens, int count, RunLengthEncoder3 code, BitWriter2 writer )
    {
        for ( int index = 0; index < count; index++ )
        {
            int symbol = tokens[index].GetFirst();
            int extraBits = tokens[index].GetSecond();
            writer.WriteBits( code.GetSymbols()[symbol], code.GetCodeLengths()[symbol] );

            // Repeat symbols 16, 17 and 18 carry 2, 3 and 7 extra bits after their code.
            switch ( symbol )
            {
                case 16:
                    writer.WriteBits( extraBits, 2 );
                    break;
                case 17:
                    writer.WriteBits( extraBits, 3 );
                    break;
                case 18:
                    writer.WriteBits( extraBits, 7 );
                    break;
            }
        }
    }

    private static void WriteSymbol( RunLengthEncoder3 code, int symbol, BitWriter2 writer )
    {
        int depth = code.GetCodeLengths()[symbol];
        int bits = code.GetSymbols()[symbol];
        writer.WriteBits( bits, depth );
    }

    /// <summary>
    /// Packs the extra bits above the depth bits of the code, so one WriteBits call carries both;
    /// for example, depth 3, code 5 and two extra bits of value 2 give (2 &lt;&lt; 3) | 5 = 21 in 5
    /// bits.
    /// </summary>
    private static void WriteSymbolWithExtraBits( RunLengthEncoder3 code, int symbol, int extraBits, int extraBitsCount, BitWriter2 writer )
    {
        int depth = code.GetCodeLengths()[symbol];
        int bits = code.GetSymbols()[symbol];
        writer.WriteBits( (extraBits << depth) | bits, depth + extraBitsCount );
    }
}
