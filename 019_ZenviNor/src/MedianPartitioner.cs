using System;
using System.Collections.Generic;

/// <summary>
/// Codes integer rows by splitting them recursively at column thresholds. Counts, values, indexes
/// and flags go to four separate sinks, which are written in that order.
/// </summary>
internal sealed class MedianPartitioner
{
    private int codingType;
    private IPlotSink valueSink = new BitWriter8();
    private IPlotSink indexSink = new BitWriter8();
    private IPlotSink flagSink = new BitWriter8();

    private uint bitWidth;
    private int rowCount;

    private int partition;
    private uint[] counts;
    private uint[] remainders;
    private int[] order;
    private uint[][] lowSums;
    private uint[][] widthSums;
    private IPlotSink countSink;

    /// <summary>
    /// Intitializes data for partition.
    /// </summary>
    /// <param name="type">Type of coding.</param>
    /// <param name="partitionSize">Size of partition.</param>
    public MedianPartitioner(int type, int partitionSize)
    {
        codingType = type;
        partition = partitionSize;
        counts = new uint[partitionSize];
        remainders = new uint[partitionSize];
        order = new int[partitionSize];
        // One level per possible bit, so 32 times the column count plus 1.
        lowSums = new uint[((32 * partitionSize) + 1)][];
        for (int i = 0; i < lowSums.Length; i++)
            lowSums[i] = new uint[partitionSize];
        widthSums = new uint[((32 * partitionSize) + 1)][];
        for (int i = 0; i < widthSums.Length; i++)
            widthSums[i] = new uint[partitionSize];
        countSink = CreateCoder();
    }

    /// <summary>
    /// Creates binary coder via type.
    /// </summary>
    private IPlotSink CreateCoder()
    {
        // Coding types 0 to 6 select the coder used for counts. Any other type throws when the
        // object is constructed.
        switch (codingType)
        {
            case 0:
            case 1:
                return new BitWriter8();

            case 2:
            case 3:
                return new RangeEncoder3();

            case 4:
            case 5:
            case 6:
                return new ChannelSet();

            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923581152));
        }
    }

    /// <summary>
    /// Encodes the values and writes them.
    /// </summary>
    public bool Write(int[][] values, int bits, BitWriter9 writer)
    {
        bitWidth = (uint)bits;
        rowCount = values.Length;

        // The width and row count are always written, even when there are no rows, so a reader can
        // see that the table is empty.
        writer.Write(bitWidth);
        writer.Write(rowCount);

        if (rowCount == 0)
            return true;

        countSink.Begin();
        valueSink.Begin();
        indexSink.Begin();
        flagSink.Begin();

        Partition(values);

        countSink.Draw(writer);
        valueSink.Draw(writer);
        indexSink.Draw(writer);
        flagSink.Draw(writer);

        return true;
    }

    /// <summary>
    /// Encodes integer.
    /// </summary>
    /// <param name="bits">Number of bits.</param>
    /// <param name="value">Encoded value.</param>
    public void AddCount(int bits, uint value)
    {
        countSink.Write(bits, value);
    }

    /// <summary>
    /// Searches for the width index which has a minimal cost in terms of compression.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="start">Starting index.</param>
    /// <param name="end">Index one past the last.</param>
    /// <param name="sums">Sums of the lower bounds per column.</param>
    /// <param name="widths">Consumed widths per column.</param>
    /// <param name="baseIndex">The previous column index.</param>
    /// <returns>
    /// The index for the width for which the compression of the partition will be the best.
    /// </returns>
    public int FindSplit(int[][] values, int start, int end, uint[] sums, uint[] widths, int baseIndex)
    {
        // Only type 6 searches for a column. Every other type cycles the columns in turn after
        // baseIndex.
        if(!(codingType == 6))
            return NumericHelpers.NextIndex(baseIndex, partition);

        int idx,k;
        int costidx = 0;

        // With fewer than 64 rows, the column with the fewest consumed bits is picked, and no
        // index is written.
        if (values.Length < 64)
        {
            // For small partitions use fewer computations
            for (k = 1; k < partition; k++)
            {
                if (widths[costidx] > widths[k])
                {
                    costidx = k;
                }
            }
        }
        else
        {
            uint localsum;

            int local;
            uint max = (uint)(end - start);
            uint costmax;
            // Calculate thresholds
            for (idx = 0; idx < partition; idx++)
            {
                counts[idx] = 0;

                remainders[idx] = bitWidth - widths[idx];
                if( remainders[idx] > 0)
                {
                    // The threshold is the low bound plus half of the remaining range. For
                    // example, with sum 0 and 3 bits remaining, the threshold is 4.
                    int value = (int)(sums[idx] + (1 << (int)remainders[idx] - 1));
                    localsum = 0;
                    // This counts only the rows in the range from start to end.
                    for (local = start; local < end; local++)
                    {
                        if (values[local][idx] < value)
                            localsum++;
                    }
                    // The cost is the size of the larger side, so a more uneven split gives a
                    // higher score.
                    counts[idx] = Math.Max(max - localsum, localsum);
                }
            }
            costmax = 0;
            costidx = 0;
            for (k = 0; k < partition; k++)
            {
                // Columns with no bits remaining are never chosen. If every column is used up, the
                // column index stays 0.
                if (remainders[k] != 0 && costmax < counts[k])
                {
                    costmax = counts[k];
                    costidx = k;
                }
            }
            // The chosen column is written in 4 bits, so at most 16 columns can be stored.
            indexSink.Write(4, (uint)costidx);
        }

        return costidx;
    }

    /// <summary>
    /// Encodes the array.
    /// </summary>
    private void Partition(int[][] values)
    {
        // Fill "missing" data with 0
        lowSums[0] = new uint[partition];
        widthSums[0] = new uint[partition];

        int end, mid, level, extracted_idx, outstack, rev_outstack, bits, num, count;

        uint sum;

        MedianPartitioner.Range2 thstk;
        uint[] sum0, sum1;
        int st;
        uint bestval;
        int sp;

        MedianPartitioner.Range2 ns0 = new MedianPartitioner.Range2(0, values.Length, 0, 0);
        bool first_is_reverse;

        Stack<MedianPartitioner.Range2> stack = new Stack<MedianPartitioner.Range2>();
        stack.Push(ns0);

        // Perform stack operations
        while (stack.Count > 0)
        {
            thstk = stack.Peek();
            stack.Pop();

            st = thstk.start;
            end = thstk.end;
            sp = thstk.index;
            level = thstk.level;

            sum0 = lowSums[level];
            sum1 = widthSums[level];

            int idx = FindSplit(values, st, end, sum0, sum1, sp);

            bestval = sum1[idx];

            num = end - st;
            if ((bitWidth - bestval) != 0)
            {
                // Ranges of one or two rows are written out directly. Each column is written with
                // its remaining bits, starting at the chosen column.
                if (num <= 2)
                {
                    order[0] = idx;
                    for (sum = 1; sum < partition; sum++)
                        order[(int)sum] = NumericHelpers.NextIndex(order[(int)(sum - 1)], partition);

                // Write values
                for (count = 0; count < num; count++)
                    {
                        int[] tmp = values[st + count];
                        for (sum = 0; sum < partition; sum++)
                        {
                            bits = (int)(bitWidth - sum1[order[(int)sum]]);

                            if (bits != 0)
                            {
                                // Write values
                                valueSink.Write(bits, (uint)tmp[order[(int)sum]]);
                            }
                        }
                    }
                    continue;
                }

                // Half of the remaining range of the chosen column is the split threshold for the
                // child.
                uint ndelta2 = 1u << (int)(bitWidth - bestval) - 1;

                System.Array.Copy(
                    sum0,
                    lowSums[level + 1],
                    sum0.Length);

                // The upper child's lower bound is raised by half, while the lower child keeps the
                // parent's bounds.
                lowSums[level + 1][idx] += ndelta2;
                uint[] sumr = lowSums[level + 1];
                mid = SplitAt(values, st, end, idx, sumr[idx]);

                // The count is coded in floor(log2(num)) bits, so it stores how far the smaller
                // side falls from half. For example, with 10 rows and 3 below the split, it writes
                // 2 in 3 bits.
                extracted_idx = NumericHelpers.Log2Floor((uint)num);

                outstack = mid - st;
                rev_outstack = end - mid;

                first_is_reverse = outstack < rev_outstack;

                // A flag is written only when the sides differ in size, because an even split
                // needs no direction.
                if (outstack != rev_outstack)
                    flagSink.__n88ff4241014413acf59fdabd(first_is_reverse);

                if (first_is_reverse)
                    AddCount(extracted_idx, (uint)((num / 2) - outstack));
                else
                    AddCount(extracted_idx, (uint)((num / 2) - rev_outstack));

                // The column consumes one more bit. Both children share this updated width, which
                // is copied to the next level.
                widthSums[level][idx]++;
                System.Array.Copy(
                    widthSums[level], 
                    widthSums[level + 1],
                    partition);

                // The lower half stays at the same level, so it reuses the lowSums of that level,
                // which are not raised.
                if (mid != st)
                    stack.Push(new MedianPartitioner.Range2(st, mid, idx, level));

                if (mid != end)
                    stack.Push(new MedianPartitioner.Range2(mid, end, idx, level + 1));
            }
        }
    }

    /// <summary>
    /// Reorders the rows in [start, end) so that the rows whose value in the given column
    /// is below the threshold come first, and returns the split position.
    /// </summary>
    /// <param name="values">The values of data.</param>
    /// <param name="start">The starting index.</param>
    /// <param name="end">The index one past the last value.</param>
    /// <param name="column">The column index.</param>
    /// <param name="threshold">The threshold value.</param>
    private int SplitAt(int[][] values, int start, int end, int column, uint threshold)
    {
        while (true)
        {
            // This is an in-place two-pointer partition. Rows below the threshold move to the
            // front, and the first index at or above the threshold is returned.
            while (true)
            {
                if (start == end)
                    return start;

                if (values[start][column] >= threshold)
                    break;
                start++;
            }

            while (true)
            {
                end--;

                if (start == end)
                    return start;
                if (values[end][column] < threshold)
                    break;
            }

            int[] tmp = values[start];
            values[start] = values[end];
            values[end] = tmp;
            start++;
        }
    }


    /// <summary>
    /// A range of rows waiting to be partitioned.
    /// </summary>
    private struct Range2
    {
        /// <summary>
        /// Gets starting index.
        /// </summary>
        public int start;

        /// <summary>
        /// Gets index one past the last value.
        /// </summary>
        public int end;

        /// <summary>
        /// Gets the previous column index.
        /// </summary>
        public int index;

        /// <summary>
        /// Gets the number of rows in the range.
        /// </summary>
        public int length;

        /// <summary>
        /// Gets the current level.
        /// </summary>
        public int level;

        public Range2(int st, int end, int sp, int level)
        {
            start = st;
            this.end = end;
            index = sp;
            this.level = level;
            length = end - st;
        }
    }
}
