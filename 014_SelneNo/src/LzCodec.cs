/*
 * Builds and costs different encodings of an integer sequence as chains of literals and backward
 * copies, each copy stored as a distance and a length. TryEncodeBlockRow runs a hashed match
 * search with one step of lazy matching. TryEncodeColumns only tries copies from the previous
 * value or from one Width back. TryEncodeSecondary rewrites literals already seen into cache
 * references. MeasureCost replays a finished chain against a value cache to fill histograms and
 * returns an estimated cost, so alternative chains can be compared. Every encoder resets or walks
 * the chain it is given and returns true.
 */
using System.Collections.Generic;

internal sealed class LzCodec : JpegEncoderBase
{
    protected override bool TryEncodeBlockRow(JpegEncoderBase.EncodingState compressor, int windowBits, bool raw, BlockChain chain)
    {
        // A positive windowBits turns on a value cache sized by it; literals and copied values go
        // into it, and it is reset before returning.
        bool flag = windowBits > 0;
        bool release = false;
        int mask = EstimateHeaderSize(compressor.Quality, raw);
        int hashHeadTableMask = ClampScale(compressor.Quality, compressor.Width);
        var zlibAvgHashSize = 32;
        IntHashSet prevBuf = null;
        if (flag)
        {
            release = true;
            prevBuf = new IntHashSet(windowBits);
        }
        else
        {
            prevBuf = new IntHashSet(0);
        }

        chain.Reset();
        compressor.Output.CreateHash();
        int num = 0;
        // The search stops two values short of the end; whatever is left is written as literals by
        // the loop after this one.
        while (num < compressor.Count - 2)
        {
            int windowsPos = 0;
            int match3Len = 0;
            int maxWindowSize = ClampLimit(compressor.Count - num);
            compressor.Output.FindMax3(num, compressor.SpectralTable, maxWindowSize, hashHeadTableMask, mask, out windowsPos, out match3Len);
            // A match is taken when it is three or more values long, or exactly two long at a
            // distance of 512 or less; taking one resets the literal counter to 8.
            if ((match3Len > 2) || (match3Len == 2 && windowsPos <= 512))
            {
                zlibAvgHashSize = 8;
                compressor.Output.Lookup(compressor.SpectralTable, num);

                // Lazy matching, only for short matches outside raw mode: the match starting one
                // value later wins if it is at least two longer. For example, 4 here and 6 at
                // num+1 writes the current value as a literal and then copies 6.
                if (match3Len < maxWindowSize >> 2 && !raw)
                {
                    var matchPos1 = 0;
                    var matchLen1 = 0;
                    compressor.Output.FindMax3(num + 1, compressor.SpectralTable, maxWindowSize - 1, hashHeadTableMask, mask, out matchPos1, out matchLen1);
                    if (matchLen1 > match3Len + 1)
                    {
                        chain.WriteValue(compressor.SpectralTable[num], flag, prevBuf);
                        num++;
                        match3Len = matchLen1;
                        windowsPos = matchPos1;
                    }
                }

                chain.AddItem(new OperandValue(windowsPos, (short)match3Len));
                if (flag)
                {
                    for (var i = 0; i < match3Len; i++)
                    {
                        prevBuf.Add(compressor.SpectralTable[num + i]);
                    }
                }

                // For distances of 3 or more other than Width, positions inside the copy from
                // num+2 onward are passed to Lookup, every other one while more than 8 remain and
                // then each one. For a copy of 20 that is 2, 4, 6, 8, 10, then 12 through 19.
                if (windowsPos >= 3 && windowsPos != compressor.Width)
                {
                    var num3 = match3Len < (compressor.Count - 1 - num) ? match3Len : compressor.Count - 1 - num;
                    var j = 2;

                    for (; j < num3 - 8; j += 2)
                    {
                        compressor.Output.Lookup(compressor.SpectralTable, num + j);
                    }

                    for (; j < num3; j++)
                    {
                        compressor.Output.Lookup(compressor.SpectralTable, num + j);
                    }
                }

                num += match3Len;
            }
            else
            {
                chain.WriteValue(compressor.SpectralTable[num], flag, prevBuf);
                compressor.Output.WriteData(compressor.ComponentIds, num);
                num++;
                // After 8 literals in a row the counter reaches zero and stays there until the
                // next match, so each later literal step also writes the following value and
                // advances by two.
                zlibAvgHashSize--;
                if (zlibAvgHashSize <= 0)
                {
                    chain.WriteValue(compressor.SpectralTable[num], flag, prevBuf);
                    compressor.Output.Lookup(compressor.SpectralTable, num);
                    num++;
                }
            }
        }

        while (num < compressor.Count)
        {
            chain.WriteValue(compressor.SpectralTable[num], flag, prevBuf);
            num++;
        }

        if (release)
        {
            prevBuf.Reset();
        }

        return true;
    }

    protected override bool TryEncodeColumns(JpegEncoderBase.EncodingState compressor, BlockChain chain)
    {
        int num = 0;
        // The cache is used only when GetPosition is positive; the first value always goes out as
        // a literal because nothing earlier exists to copy.
        bool flag = compressor.GetPosition() > 0;

        IntHashSet negativeArray = new IntHashSet(compressor.GetPosition());

        chain.Reset();
        chain.WriteValue(compressor.ComponentIds[0], flag, negativeArray);

        num = 1;
        while (num < compressor.Count)
        {
            int num3 = ClampLimit(compressor.Count - num);
            int num4 = 4;

            // num5 is the run matching the previous value, at distance 1 and overlapping the
            // values being copied; num6 is the run matching one row back, forced to zero within
            // the first Width values.
            int num5 = MatchLength(compressor.ComponentIds, num, compressor.ComponentIds, num - 1, 0, num3);
            int num6;
            if (num < compressor.Width)
            {
                num6 = 0;
            }
            else
            {
                num6 = MatchLength(compressor.ComponentIds, num, compressor.ComponentIds, num - compressor.Width, 0, num3);
            }

            // A copy needs at least 4 values, and distance 1 wins a tie. With num5 = 6 and num6 =
            // 6 the copy is (1, 6); with num5 = 3 and num6 = 5 it is (Width, 5).
            if ((num5 >= num6 && num5 >= num4))
            {
                chain.AddItem(new OperandValue(1, (short)num5));
                num += num5;
            }
            else if ((num6 >= num4))
            {
                chain.AddItem(new OperandValue(compressor.Width, (short)num6));

                if (flag)
                {
                    for (int j = 0; j < num6; j++)
                    {
                        negativeArray.Add(compressor.ComponentIds[num + j]);
                    }
                }
                num = num + num6;
            }
            else
            {
                chain.WriteValue(compressor.ComponentIds[num], flag, negativeArray);
                num++;
            }
        }
        if (flag)
        {
            negativeArray.Reset();
        }
        return true;
    }

    protected override double MeasureCost(JpegEncoderBase.EncodingState compressor, int windowBits, BlockChain chain)
    {
        var flag = windowBits > 0;
        var sizeStream = new ChainedListCursor(chain);
        var histograms = new HistogramSet2(windowBits);

        IntHashSet outputStream;
        if (flag)
        {
            outputStream = new IntHashSet(windowBits);
        }
        else
        {
            outputStream = new IntHashSet(0);
        }
        // Without a cache each command is recorded as it stands; with one, the chain is replayed
        // in order while pos tracks the index into ComponentIds.
        if (!flag)
        {
            while (sizeStream.MoveNext())
            {
                histograms.RecordCommand(sizeStream.GetCurrent());
                sizeStream.Advance();
            }
        }
        else
        {
            int pos = 0;
            while (sizeStream.MoveNext())
            {
                OperandValue pair = sizeStream.GetCurrent();
                if (pair.IsKindZero())
                {
                    int literal = compressor.ComponentIds[pos++];
                    long index = outputStream.ComputeIndex(literal);
                    // A cache hit is counted in the command histogram at 280 plus the slot index.
                    // A miss stores the literal and counts its four bytes in four histograms:
                    // 0x11223344 adds 0x44, 0x33, 0x22 and 0x11 to the literal 0, command, literal
                    // 2 and literal 3 counts.
                    if (outputStream.GetSlot(index) == literal)
                    {
                        histograms.GetCommandCounts()[280L + index]++;
                    }
                    else
                    {
                        outputStream.SetSlot(index, literal);
                        histograms.GetLiteral0Counts()[literal & 0xFF]++;
                        histograms.GetCommandCounts()[(literal >> 8) & 0xFF]++;
                        histograms.GetLiteral2Counts()[(literal >> 16) & 0xFF]++;
                        histograms.GetLiteral3Counts()[(byte)(literal >> 24)]++;
                    }
                }
                else
                {
                    // A copy counts its length prefix at 256 plus the first index from
                    // GetIndexPair and its distance prefix in the distance histogram, then adds
                    // every copied value to the cache. The do-while expects a length of at least
                    // 1.
                    int matchLen = pair.GetExtraShort();
                    int m;
                    int n;
                    IndexTables.GetIndexPair(matchLen, out m, out n);
                    histograms.GetCommandCounts()[256 + m]++;
                    IndexTables.GetIndexPair(pair.GetStoredValue(), out m, out n);
                    histograms.GetDistanceCounts()[m]++;

                    do
                    {
                        outputStream.Add(compressor.ComponentIds[pos++]);
                    }
                    while (--matchLen != 0);
                }
                sizeStream.Advance();
            }
        }
        // Adds 4 per cache bit, so windowBits 10 adds 40 to the histogram estimate.
        return histograms.EstimateTotalCost() + 4.0 * windowBits;
    }

    protected override bool TryEncodeSecondary(JpegEncoderBase.EncodingState compressor, BlockChain chain)
    {
        // num follows the position in ComponentIds, one step per literal and the copy length per
        // copy, so values enter the set in sequence order.
        int num = 0;
        IntHashSet visited = new IntHashSet(compressor.GetPosition());
        ChainedListCursor cursor = new ChainedListCursor(chain);
        while (cursor.MoveNext())
        {
            OperandValue pair = cursor.GetCurrent();
            if (pair.IsKindZero())
            {
                int value = pair.GetValue();
                // A literal already in the set is replaced in place by an entry built from its
                // computed index; a new literal is added to the set.
                if (visited.Contains(value))
                {
                    int period = (int)visited.ComputeIndex(value);
                    cursor.SetCurrent(new OperandValue(period));
                }
                else
                {
                    visited.Add(value);
                }
                num++;
            }
            else
            {
                for (int i = 0; i < pair.GetExtraShort(); i++)
                {
                    visited.Add(compressor.ComponentIds[num++]);
                }
            }
            cursor.Advance();
        }
        visited.Reset();
        return true;
    }

    private int MatchLength(IList<int> source, int sourcePos, IList<int> reference, int referencePos, int start, int limit)
    {
        // Returns 0 at once if the values at offset start differ. Otherwise it counts equal values
        // from offset 0 up to limit; callers pass start 0, so both checks begin at the same value.
        if (source[sourcePos + start] != reference[referencePos + start])
        {
            return 0;
        }

        int length = 0;
        while (length < limit && source[sourcePos + length] == reference[referencePos + length])
        {
            length++;
        }

        return length;
    }
}
