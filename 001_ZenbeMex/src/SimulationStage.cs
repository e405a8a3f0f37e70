/*
 * Decodes a segment that places previously decoded symbols into a region and passes the result to
 * FrameWriter2.brpc. Decode reads the flag words, an instance count and the symbols of the
 * referred segments, then builds the code tables. ReadFlags fills flags and, only when the huffman
 * flag is set, tableFlags. Decode then queries both by key. The finished region is either combined
 * onto an existing page or added as a new page, depending on the combine argument given to the
 * constructor. GetPrimaryChannel and GetSecondaryChannel hold decoded values only after Decode has
 * run.
 */
using System;
using System.Collections.Generic;

internal sealed class SimulationStage : EntropyProbeBase
{
    /// <summary>
    /// Fixed at construction. It decides whether Decode combines the region onto a page or adds it
    /// as its own page.
    /// </summary>
    bool combineWithPage;

    qep flags = new qep();

    BitFieldDecoder tableFlags = new BitFieldDecoder();

    /// <summary>
    /// Together with refinementOffsetsY, holds two offset pairs that ReadFlags reads only for
    /// refinement with template 0; otherwise both stay zero. Both arrays go to brpc unchanged.
    /// </summary>
    short[] refinementOffsetsX = new short[2];

    short[] refinementOffsetsY = new short[2];

    public SimulationStage(SegmentStreamReader reader, bool combine)
        : base(reader)
    {
        combineWithPage = combine;
    }

    public override void Decode()
    {
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine("GIF Decode");
        }

        // ReadFlags must run before any flag lookup below. The instance count words are read from
        // the stream right after the flag words.
        base.Decode();
        ReadFlags();

        // The instance count arrives as two 16-bit words that ByteOrderHelper combines into one
        // value.
        short[] countWords = new short[4];
        awje.ReadShorts(countWords);
        long instanceCount = ByteOrderHelper.ReadInt32FromShorts(countWords);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine("global color table bits:" + instanceCount);
        }

        int segmentCount = awja.dxdq();
        int[] segmentPositions = awja.dxdl();
        List<Prober> segments = new List<Prober>();
        long symbolCount = 0;

        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076525032) + segmentCount);
        }

        // Only referred segments whose dxdm() is 0 are kept. Their apbt() counts add up to
        // symbolCount, which sizes the symbol array.
        for (int segmentIndex = 0; segmentIndex < segmentCount; segmentIndex++)
        {
            Prober segment = awje.FindSegment(segmentPositions[segmentIndex]);
            if (segment.awjg().dxdm() == 0)
            {
                segments.Add(segment);
                symbolCount += ((SymbolSegment)(object)segment).apbt();
            }
        }

        // symbolBits is the ceiling of log2(symbolCount). For 5 symbols, size runs 1, 2, 4 and
        // stops at 8, giving 3. For 4 symbols it gives 2, and for 0 or 1 symbol it stays 0.
        long symbolBits = 0;
        for (int size = 1; size < symbolCount; size <<= 1)
        {
            symbolBits++;
        }

        int symbolIndex = 0;
        FrameWriter2[] symbols = new FrameWriter2[symbolCount];
        // Copies the symbols of each kept segment in order into one array. The length check stops
        // a segment from writing past the declared total.
        foreach (Prober segment in segments)
        {
            if (segment.awjg().dxdm() == 0)
            {
                FrameWriter2[] segmentSymbols = ((SymbolSegment)(object)segment).apbv();
                if (segmentSymbols.Length > symbols.Length - symbolIndex)
                {
                    throw new InvalidOperationException("Text region refers to more symbols than declared.");
                }

                for (int counter = 0; counter < segmentSymbols.Length; counter++)
                {
                    symbols[symbolIndex] = segmentSymbols[counter];
                    symbolIndex++;
                }
            }
        }

        // Each table stays null unless the huffman flag is set and its selector picks a fixed
        // table; a selector value with no branch also leaves it null.
        long[,] firstStripTable = null;
        long[,] deltaStripTable = null;
        long[,] deltaTTable = null;
        long[,] refinementWidthTable = null;
        long[,] refinementHeightTable = null;
        long[,] refinementXTable = null;
        long[,] refinementYTable = null;
        long[,] refinementSizeTable = null;

        bool huffman = flags.dmlg(StringTable2.Lookup(-2076525432)) != 0;
        if (huffman)
        {
            int selector = tableFlags.dmlg(StringTable2.Lookup(-2076524760));
            if (selector == 0)
                firstStripTable = DictionaryDecoder.dggi;
            else if (selector == 1)
                firstStripTable = DictionaryDecoder.dggj;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524705));
            if (selector == 0)
                deltaStripTable = DictionaryDecoder.dggk;
            else if (selector == 1)
                deltaStripTable = DictionaryDecoder.dggl;
            else if (selector == 2)
                deltaStripTable = DictionaryDecoder.dggm;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524722));
            if (selector == 0)
                deltaTTable = DictionaryDecoder.dggn;
            else if (selector == 1)
                deltaTTable = DictionaryDecoder.dggo;
            else if (selector == 2)
                deltaTTable = DictionaryDecoder.dggp;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524675));
            if (selector == 0)
                refinementWidthTable = DictionaryDecoder.dggq;
            else if (selector == 1)
                refinementWidthTable = DictionaryDecoder.dggr;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524701));
            if (selector == 0)
                refinementHeightTable = DictionaryDecoder.dggq;
            else if (selector == 1)
                refinementHeightTable = DictionaryDecoder.dggr;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524655));
            if (selector == 0)
                refinementXTable = DictionaryDecoder.dggq;
            else if (selector == 1)
                refinementXTable = DictionaryDecoder.dggr;

            selector = tableFlags.dmlg(StringTable2.Lookup(-2076524665));
            if (selector == 0)
                refinementYTable = DictionaryDecoder.dggq;
            else if (selector == 1)
                refinementYTable = DictionaryDecoder.dggr;

            // The size table is set only when its selector reads 0; otherwise it stays null.
            if (tableFlags.dmlg(StringTable2.Lookup(-2076524619)) == 0)
                refinementSizeTable = DictionaryDecoder.dggd;
        }

        long[][] runCodeTable = new long[36][];
        // One extra slot holds the terminating entry written after the per-symbol lengths.
        long[][] symbolCodeTable = new long[symbolCount + 1L][];
        if (huffman)
        {
            // Reading starts on a byte boundary. Each of the 35 run-code entries takes a 4-bit
            // length from the stream.
            awje.AlignToByte();
            // Entries 0 to 31 carry values 0 to 31 with a third field of 0. Entries 32 to 34 carry
            // 259, 515 and 523 with third fields 2, 3 and 7. Entry 35 terminates the table before
            // dggs processes it.
            for (int index = 0; index < 32; index++)
            {
                runCodeTable[index] = new long[] { index, awje.ReadBitsLong(4L), 0L, 0L };
            }

            runCodeTable[32] = new long[] { 259L, awje.ReadBitsLong(4L), 2L, 0L };
            runCodeTable[33] = new long[] { 515L, awje.ReadBitsLong(4L), 3L, 0L };
            runCodeTable[34] = new long[] { 523L, awje.ReadBitsLong(4L), 7L, 0L };
            runCodeTable[35] = new long[] { 0L, 0L, DictionaryDecoder.dggb };
            runCodeTable = DictionaryDecoder.dggs(runCodeTable, 35);

            for (int index = 0; index < symbolCount; index++)
            {
                symbolCodeTable[index] = new long[] { index, 0L, 0L, 0L };
            }

            int position = 0;
            // Each decoded run value fills one or more symbol lengths. Above 512, the value minus
            // 512 gives that many zeros; for example, 515 writes 3 zeros. From 257 to 512, the
            // value minus 256 repeats the previous length that many times. Anything lower is
            // stored as the length itself. Both loops also stop at symbolCount.
            while (position < symbolCount)
            {
                long runValue = awjb.dggs(runCodeTable).cmko();

                if (runValue > 512L)
                {
                    for (runValue -= 512L; runValue != 0L && position < symbolCount; runValue--)
                    {
                        symbolCodeTable[position++][1] = 0L;
                    }
                }
                else if (runValue > 256L)
                {
                    for (runValue -= 256L; runValue != 0L && position < symbolCount; position++, runValue--)
                    {
                        symbolCodeTable[position][1] = symbolCodeTable[position - 1][1];
                    }
                }
                else
                {
                    symbolCodeTable[position++][1] = runValue;
                }
            }

            // The terminating entry, whose third field is dggb, mirrors runCodeTable[35] before
            // dggs processes the table. The reader then realigns to a byte.
            symbolCodeTable[symbolCount] = new long[4];
            symbolCodeTable[symbolCount][1] = 0L;
            symbolCodeTable[symbolCount][2] = DictionaryDecoder.dggb;
            symbolCodeTable = DictionaryDecoder.dggs(symbolCodeTable, (int)symbolCount);
            awje.AlignToByte();
        }
        else
        {
            // Without the huffman flag there is no symbol code table, and awjc.eegj receives
            // symbolBits instead.
            symbolCodeTable = null;
            awjc.eegj((int)symbolBits);
            awjc.eegj();
        }

        bool refinement = flags.dmlg(StringTable2.Lookup(-2076525382)) != 0;
        long stripSize = flags.dmlg(StringTable2.Lookup(-2076525398));
        int referenceCorner = flags.dmlg(StringTable2.Lookup(-2076525342));
        int transposed = flags.dmlg(StringTable2.Lookup(-2076525325));
        bool combinationFlag = flags.dmlg(StringTable2.Lookup(-2076525364)) != 0;
        int defaultPixel = flags.dmlg(StringTable2.Lookup(-2076525347));
        int stripOffset = flags.dmlg(StringTable2.Lookup(-2076524777));
        int refinementTemplate = flags.dmlg(StringTable2.Lookup(-2076524796));
        // awjc.eegk is set up only when refinement is on, using the template read from the flags.
        if (refinement)
        {
            awjc.eegk(refinementTemplate, (wso)null);
        }

        FrameWriter2 region = new FrameWriter2(cvim, cvin, awjc, awjb, awjd);
        region.brpc(huffman, refinement, instanceCount, stripSize, symbolCount, symbolCodeTable, symbolBits, symbols, referenceCorner, transposed, combinationFlag, defaultPixel, stripOffset, firstStripTable, deltaStripTable, deltaTTable, refinementWidthTable, refinementHeightTable, refinementXTable, refinementYTable, refinementSizeTable, refinementTemplate, refinementOffsetsX, refinementOffsetsY, awje);

        // With combineWithPage, the region is combined onto the page found through awja.dxds(),
        // with cvio, cvip and the accumulator's combination value as arguments. Otherwise the
        // region gets brpd from awjg().dxdn() and is added as a new page.
        if (combineWithPage)
        {
            FrameWriter2 page = awje.FindPageInfo(awja.dxds()).eqfz();
            if (SegmentStreamReader.TraceEnabled)
            {
                Console.WriteLine(page?.ToString() + StringTable2.Lookup(-2076895500) + region?.ToString());
            }

            int combination = accumulator.dmlg(HeadingState.StateKey);
            page.brpc(region, (long)cvio, (long)cvip, (long)combination);
        }
        else
        {
            region.brpd(awjg().dxdn());
            awje.AddPage(region);
        }

        // Leaves the reader byte-aligned after the region data.
        awje.AlignToByte();
    }

    /// <summary>
    /// Reads the main flag word first. It reads the table-selection word only when the huffman flag
    /// is set, and the two offset pairs only for refinement with template 0. This read order
    /// decides which bytes each field gets.
    /// </summary>
    void ReadFlags()
    {
        short[] flagWords = new short[2];
        awje.ReadShorts(flagWords);
        int value = ByteOrderHelper.ReadInt16FromShorts(flagWords);
        flags.adus(value);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine("Width:" + value);
        }

        if (flags.dmlg(StringTable2.Lookup(-2076525432)) != 0)
        {
            short[] tableWords = new short[2];
            awje.ReadShorts(tableWords);
            value = ByteOrderHelper.ReadInt16FromShorts(tableWords);
            tableFlags.DecodeBitFields(value);
            if (SegmentStreamReader.TraceEnabled)
            {
                Console.WriteLine("Thumbnail Width:" + value);
            }
        }

        bool refinement = flags.dmlg(StringTable2.Lookup(-2076525382)) != 0;
        int refinementTemplate = flags.dmlg(StringTable2.Lookup(-2076524796));
        if (refinement && refinementTemplate == 0)
        {
            // The offsets are read alternating X and Y: first pair, then second pair.
            refinementOffsetsX[0] = awjf();
            refinementOffsetsY[0] = awjf();
            refinementOffsetsX[1] = awjf();
            refinementOffsetsY[1] = awjf();
        }
    }

    /// <summary>
    /// Both getters return the flag fields as ReadFlags left them. Before Decode they hold their
    /// initial state.
    /// </summary>
    public qep GetPrimaryChannel()
    {
        return flags;
    }

    public BitFieldDecoder GetSecondaryChannel()
    {
        return tableFlags;
    }
}
