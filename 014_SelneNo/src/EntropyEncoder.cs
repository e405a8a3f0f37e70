/*
 * Writes a block of pixels as entropy-coded output through a ProbabilityTable. EncodeBlock has
 * JpegEncoderBase.Encode turn the pixels into a BlockChain of tokens and records them into one
 * histogram. BuildTables builds five code tables from that histogram, WriteSymbol writes each
 * table's description, and WriteData then writes the tokens. Tables come in groups of five per
 * histogram: table 0 holds one literal byte plus length symbols from 0x100 and cache symbols from
 * 0x118, tables 1 to 3 hold the other literal bytes, and table 4 holds distance codes.
 */
using System;

internal static class EntropyEncoder
{
    /// <summary>
    /// A table with two or more nonzero lengths is left alone, and the scan stops at the second
    /// one. Otherwise every length and code is cleared, so a table with a single used symbol spends
    /// nothing per occurrence.
    /// </summary>
    public static void PruneUnusedSymbol(RunLengthEncoder2 code)
    {
        var used = 0;
        for (var i = 0; i < code.GetLength(); i++)
        {
            if (code.GetData()[i] != 0)
            {
                used++;
                if (used > 1)
                {
                    return;
                }
            }
        }

        for (var i = 0; i < code.GetLength(); i++)
        {
            code.GetData()[i] = 0;
            code.GetTable()[i] = 0;
        }
    }
    public static void EncodeBlock(
        int[] pixels,
        LzMatchFinder matchFinder,
        BlockChain[] chains,
        int width,
        int height,
        int flags,
        ProbabilityTable bitWriter,
        MemoryTracker memory)
    {
        var maxLength = 0;
        var huffmanTables = new RunLengthEncoder2[5];
        MathUtils.FillArray<RunLengthEncoder2>(huffmanTables, null, true);
        var histogramSymbols = new short[1];
        var tokenCount = 0;
        // 57 nodes is three per symbol of the 19-symbol code-length alphabet, matching the 3 *
        // maxLength sizing in BuildTables.
        var huffmanTree = new HuffmanNode[57];
        BlockChain chain = JpegEncoderBase.Encode(width, height, pixels, flags, false, ref tokenCount, matchFinder, chains, memory);
        var histograms = new PixelNodeSet(1, tokenCount);
        histograms.GetNodes()[0].RecordAll(chain);
        BuildTables(histograms, huffmanTables);
        bitWriter.ctvg(0, 1);
        for (var i = 0; i < 5; i++)
        {
            var table = huffmanTables[i];
            if (maxLength < table.GetLength())
            {
                maxLength = table.GetLength();
            }
        }

        // One token buffer, sized for the longest table, is shared by all five WriteSymbol calls.
        var tokens = new BytePair[maxLength];
        MathUtils.FillArray<BytePair>(tokens, default(BytePair));
        for (var i = 0; i < 5; i++)
        {
            var table = huffmanTables[i];
            WriteSymbol(huffmanTree, tokens, table, bitWriter);
            // Pruning runs after the description is written, so a lone symbol is still described
            // while WriteData later writes it with length 0.
            PruneUnusedSymbol(table);
        }

        WriteData(width, 0, chain, histogramSymbols, huffmanTables, bitWriter);
    }
    /// <summary>
    /// Sets each table's alphabet size: 40 for table 4, 256 for tables 1 to 3, and a value from the
    /// histogram's prefix bits for table 0. It then allocates each table's code and length arrays
    /// and builds the codes with HuffmanNode.EncodeTable from the matching counts. The scratch
    /// lengths and tree arrays are sized for the largest table and reused for every table. Returns
    /// true in every case.
    /// </summary>
    public static bool BuildTables(PixelNodeSet histograms, RunLengthEncoder2[] huffmanTables)
    {
        var count = histograms.GetCount();
        var maxLength = 0;
        for (var i = 0; i < count; i++)
        {
            var histogram = histograms.GetNodes()[i];
            var baseIndex = 5 * i;
            for (var k = 0; k < 5; k++)
            {
                int size;
                switch (k)
                {
                    case 4:
                        size = 40;
                        break;
                    case 0:
                        size = HistogramSet2.CommandAlphabetSize(histogram.GetPrefixBits());
                        break;
                    default:
                        size = 256;
                        break;
                }

                huffmanTables[baseIndex + k].SetLength(size);
            }
        }

        for (var i = 0; i < 5 * count; i++)
        {
            var length = huffmanTables[i].GetLength();
            huffmanTables[i].SetTable(new short[length]);
            huffmanTables[i].SetData(new byte[length]);
            if (maxLength < length)
            {
                maxLength = length;
            }
        }

        var lengths = new byte[maxLength];
        var tree = new HuffmanNode[3 * maxLength];
        MathUtils.FillArray<HuffmanNode>(tree, default(HuffmanNode), false);
        for (var i = 0; i < count; i++)
        {
            var baseIndex = 5 * i;
            var histogram = histograms.GetNodes()[i];
            HuffmanNode.EncodeTable(histogram.GetCommandCounts(), 15, lengths, tree, huffmanTables[baseIndex]);
            HuffmanNode.EncodeTable(histogram.GetLiteral2Counts(), 15, lengths, tree, huffmanTables[baseIndex + 1]);
            HuffmanNode.EncodeTable(histogram.GetLiteral0Counts(), 15, lengths, tree, huffmanTables[baseIndex + 2]);
            HuffmanNode.EncodeTable(histogram.GetLiteral3Counts(), 15, lengths, tree, huffmanTables[baseIndex + 3]);
            HuffmanNode.EncodeTable(histogram.GetDistanceCounts(), 15, lengths, tree, huffmanTables[baseIndex + 4]);
        }

        return true;
    }
    /// <summary>
    /// Counting stops at three used symbols, and only the first two positions are kept.
    /// </summary>
    public static void WriteSymbol(HuffmanNode[] huffmanTree, BytePair[] cl, RunLengthEncoder2 codes, ProbabilityTable bitWriter)
    {
        var num = 0;
        var array = new int[2];

        for (var i = 0; i < codes.GetLength() && num < 3; i++)
        {
            if (codes.GetData()[i] != 0)
            {
                if (num < 2)
                {
                    array[num] = i;
                }

                num++;
            }
        }

        // A table with no used symbol is described by the single pair (1, 4).
        if (num == 0)
        {
            bitWriter.ctvg(1, 4);
            return;
        }

        // Compact form for one or two used symbols below 256; with one symbol array[1] stays 0, so
        // the check passes. Symbols 5 and 200 give (1,1), (1,1), (1,1), (5,8), (200,8). A first
        // symbol of 0 or 1 instead gives (0,1) followed by the symbol with 1.
        if (num <= 2 && array[0] < 256 && array[1] < 256)
        {
            bitWriter.ctvg(1, 1);
            bitWriter.ctvg(num - 1, 1);
            if (array[0] <= 1)
            {
                bitWriter.ctvg(0, 1);
                bitWriter.ctvg(array[0], 1);
            }
            else
            {
                bitWriter.ctvg(1, 1);
                bitWriter.ctvg(array[0], 8);
            }

            if (num == 2)
            {
                bitWriter.ctvg(array[1], 8);
            }
        }
        else
        {
            // Three or more symbols, or any symbol at 256 or above, need the full code-length
            // description.
            WriteHuffmanCode(huffmanTree, cl, codes, bitWriter);
        }
    }
    /// <summary>
    /// Tracks the pixel position while walking the chain, so that with nonzero bits the histogram,
    /// and therefore the group of five tables, can change per tile. tileMask clears the low bits:
    /// bits 2 gives -4, so x values 0 to 3 share a tile. EncodeBlock passes 0, so every token uses
    /// histogramSymbols[0].
    /// </summary>
    public static void WriteData(int width, int bits, BlockChain chain, short[] histogramSymbols, RunLengthEncoder2[] codes, ProbabilityTable bitWriter)
    {
        var histogramXSize = bits != 0
            ? IndexTables.CeilShift(width, bits)
            : 1;
        var tileMask = bits == 0
            ? 0
            : -(1 << bits);
        var x = 0;
        var y = 0;
        var tileX = x & tileMask;
        var tileY = y & tileMask;
        int histogramIndex = histogramSymbols[0];
        var codeIndex = 5 * histogramIndex;
        var cursor = new ChainedListCursor(chain);
        while (cursor.MoveNext())
        {
            var current = cursor.GetCurrent();
            if (tileX != (x & tileMask) || tileY != (y & tileMask))
            {
                tileX = x & tileMask;
                tileY = y & tileMask;
                histogramIndex = histogramSymbols[(y >> bits) * histogramXSize + (x >> bits)];
                codeIndex = 5 * histogramIndex;
            }

            // Literal tokens write their four bytes in the order 1, 2, 0, 3, one per table 0 to 3,
            // matching the counts BuildTables used for those tables.
            if (current.IsKindZero())
            {
                var order = new[] {1, 2, 0, 3};
                for (var k = 0; k < 4; k++)
                {
                    var value = current.GetByteAt(order[k]);
                    WriteSymbolCode(codes[codeIndex + k], value, bitWriter);
                }
            }
            else if (current.IsKindOne())
            {
                // Cache references share table 0, above the length symbols, starting at 0x118.
                var cacheIndex = current.GetRawValue();
                var symbol = 0x118 + cacheIndex;
                WriteSymbolCode(codes[codeIndex], symbol, bitWriter);
            }
            else
            {
                // Back-references write the length as 0x100 plus its prefix code, with the extra
                // value packed into the same call. They then write the distance prefix from table
                // 4, followed by its extra value.
                var distance = current.GetStoredValue();
                int code, extraBits, extraValue;

                IndexTables.GetIndexParts(current.GetExtraShort(), out code, out extraBits, out extraValue);

                WriteSymbolWithExtraBits(codes[codeIndex], 0x100 + code, extraValue, extraBits, bitWriter);
                IndexTables.GetIndexParts(distance, out code, out extraBits, out extraValue);
                WriteSymbolCode(codes[codeIndex + 4], code, bitWriter);
                bitWriter.ctvg(extraValue, extraBits);
            }

            // Each token advances x by its length and wraps into the following rows: at width 10,
            // x 8 plus a length of 5 becomes x 3 on the next row.
            x += current.GetExtraShort();
            while (x >= width)
            {
                x -= width;
                y++;
            }

            cursor.Advance();
        }
    }
    /// <summary>
    /// value &amp; ~(value - 1) keeps only the lowest set bit, so powers of two return
    /// MathUtils.Log2(value) and others return one more: 8 gives Log2(8), 5 gives Log2(5) + 1.
    /// </summary>
    private static int CeilLog2(int value)
    {
        var log = MathUtils.Log2(value);
        if (value == (value & ~(value - 1)))
        {
            return log;
        }
        return log + 1;
    }

    /// <summary>
    /// Writes the dynamic huffman codes to bitwriter, write header rle codes.
    /// </summary>
    /// <param name="huffmanTree">The huffman tree array.</param>
    /// <param name="cl">The code length tokens.</param>
    /// <param name="codes">The codes.</param>
    /// <param name="bitWriter">The bitwriter.</param>
    private static void WriteHuffmanCode(HuffmanNode[] huffmanTree, BytePair[] cl, RunLengthEncoder2 codes, ProbabilityTable bitWriter)
    {
        // codes2 is a 19-symbol code built from a histogram of the token symbols that Encode
        // places in cl; its lengths are written before the tokens.
        var codeLengthBits = new byte[19];
        var codeLengthCodes = new short[19];
        var length = codes.GetLength();
        var codes2 = new RunLengthEncoder2();
        codes2.SetLength(19);
        codes2.SetData(codeLengthBits);
        codes2.SetTable(codeLengthCodes);
        bitWriter.ctvg(0, 1);
        var count = codes.Encode(cl, length);
        var histogram = new long[19];
        var buffer = new byte[19];
        for (var j = 0; j < count; j++)
        {
            histogram[cl[j].GetFirstByte()]++;
        }
        HuffmanNode.EncodeTable(histogram, 7, buffer, huffmanTree, codes2);
        WriteCodeLengthLengths(codeLengthBits, bitWriter);
        PruneUnusedSymbol(codes2);
        // Sums what the trailing tokens with symbols 0, 17 and 18 would cost: each one's code
        // length, plus 3 for 17 and 7 for 18. The lengths read here are the ones left after
        // pruning.
        var trailingBits = 0;
        var trimmedLength = count;
        var index = count;
        while (index-- > 0)
        {
            int symbol = cl[index].GetFirstByte();
            if (symbol != 0 && symbol != 17 && symbol != 18)
            {
                break;
            }

            trimmedLength--;
            trailingBits += codeLengthBits[symbol];
            if (symbol == 17)
            {
                trailingBits += 3;
            }
            else if (symbol == 18)
            {
                trailingBits += 7;
            }
        }
        // Trimming is used only when more than one token remains and the trailing tokens cost more
        // than 12.
        var writeTrimmed = Convert.ToInt32(trimmedLength > 1 && trailingBits > 12);
        var written = writeTrimmed != 0 ? trimmedLength : count;
        bitWriter.ctvg(writeTrimmed, 1);

        if (writeTrimmed != 0)
        {
            // If CeilLog2(trimmedLength - 1) is 4, bitPairs is 2, so (1, 3) is written, then
            // trimmedLength - 2 with 4; a result of 0 still uses one pair.
            var value = CeilLog2(trimmedLength - 1);
            var bitPairs = value == 0 ? 1 : ((value + 1) / 2);
            bitWriter.ctvg(bitPairs - 1, 3);
            bitWriter.ctvg(trimmedLength - 2, bitPairs * 2);
        }
        WriteCodeLengths(cl, written, codes2, bitWriter);
    }
    /// <summary>
    /// Visits entries in CodeTables.aaab order and drops trailing zero lengths in that order, but
    /// keeps at least 4. It writes the kept count minus 4, then each length paired with 3.
    /// </summary>
    private static void WriteCodeLengthLengths(byte[] lengths, ProbabilityTable bitWriter)
    {
        var count = 19;
        for (; count > 4; count--)
        {
            if (lengths[(int) CodeTables.aaab[count - 1]] != 0) break;
        }
        bitWriter.ctvg(count - 4, 4);

        for (var i = 0; i < count; i++)
        {
            bitWriter.ctvg(lengths[(int) CodeTables.aaab[i]], 3);
        }
    }
    /// <summary>
    /// Writes huffman codes except for header information codes(including distance/codelength code and repeat code).
    /// </summary>
    /// <param name="cl">The cl.</param>
    /// <param name="count">The count.</param>
    /// <param name="codes">The codes.</param>
    /// <param name="bitWriter">The bit writer.</param>
    private static void WriteCodeLengths(BytePair[] cl, int count, RunLengthEncoder2 codes, ProbabilityTable bitWriter)
    {
        // After each token's code, writes its repeat value with 2 for symbol 16, 3 for 17 and 7
        // for 18; plain lengths add nothing.
        for (var i = 0; i < count; i++)
        {
            int value = cl[i].GetFirstByte();
            int extra = cl[i].GetSecondByte();
            bitWriter.ctvg(codes.GetTable()[value], codes.GetData()[value]);
            switch (value)
            {
                case 16:
                    bitWriter.ctvg(extra, 2);
                    continue;

                case 17:
                    bitWriter.ctvg(extra, 3);
                    continue;

                case 18:
                    bitWriter.ctvg(extra, 7);
                    break;
            }
        }
    }
    /// <summary>
    /// The code comes from GetTable and its length from GetData; a pruned table yields length 0.
    /// </summary>
    private static void WriteSymbolCode(RunLengthEncoder2 huffman, int value, ProbabilityTable bitWriter)
    {
        int depth = huffman.GetData()[value];
        int code = huffman.GetTable()[value];
        bitWriter.ctvg(code, depth);
    }
    /// <summary>
    /// Packs the extra value above the code: depth 3, code 5 and extra value 2 with 1 extra bit
    /// give the pair (21, 4).
    /// </summary>
    private static void WriteSymbolWithExtraBits(RunLengthEncoder2 huffman, int symbol, int length, int numberOfExtraBits, ProbabilityTable bitWriter)
    {
        int depth = huffman.GetData()[symbol];
        int code = huffman.GetTable()[symbol];
        bitWriter.ctvg(length << depth | code, depth + numberOfExtraBits);
    }
}
