/// <summary>
/// Stores a row of byte values as runs in two parallel arrays. At each run start i, lengths[i] is
/// the run's length and values[i] is its value, and the next run starts at i + lengths[i]. The
/// arrays have size+1 slots so that a zero length can mark the end. Reset sets up one zero-valued
/// run. Encode calls SplitRun so that a single cell or a span gets its own runs, then adds to their
/// values.
/// </summary>
internal sealed class RunLengthTable
{
    private short[] lengths;

    private byte[] values;

    public RunLengthTable(int size)
    {
        lengths = new short[size + 1];
        values = new byte[size + 1];
    }

    public short[] GetLengths()
    {
        return lengths;
    }

    public byte[] GetValues()
    {
        return values;
    }

    /// <summary>
    /// Creates run boundaries at lengthIndex+count and at that point plus secondCount. It splits
    /// the run that covers each point and copies that run's value to the new run start. For
    /// example, one run of length 10 with value 5, split with count 3 and secondCount 4, becomes
    /// runs of 3, 4 and 3, all with value 5.
    /// </summary>
    public static void SplitRun(short[] runLengths, int lengthIndex, byte[] runValues, int valueIndex, int count, int secondCount)
    {
        int secondLengthIndex = lengthIndex + count;
        int secondValueIndex = valueIndex + count;
        while (count > 0)
        {
            int run = runLengths[lengthIndex];
            if (count < run)
            {
                runValues[valueIndex + count] = runValues[valueIndex];
                runLengths[lengthIndex] = (short)count;
                runLengths[lengthIndex + count] = (short)(run - count);
                break;
            }
            lengthIndex += run;
            valueIndex += run;
            count -= run;
        }
        lengthIndex = secondLengthIndex;
        valueIndex = secondValueIndex;
        count = secondCount;
        while (true)
        {
            int run = runLengths[lengthIndex];
            if (count < run)
            {
                runValues[valueIndex + count] = runValues[valueIndex];
                runLengths[lengthIndex] = (short)count;
                runLengths[lengthIndex + count] = (short)(run - count);
                return;
            }
            count -= run;
            // The span ends exactly on an existing boundary, so nothing needs splitting.
            if (count <= 0)
            {
                break;
            }
            lengthIndex += run;
            valueIndex += run;
        }
    }

    public void SplitRunAt(int lengthIndex, int valueIndex, int count, int secondCount)
    {
        SplitRun(lengths, lengthIndex, values, valueIndex, count, secondCount);
    }

    public bool IsEmpty()
    {
        // True right after Reset: the first value is 0 and the length where the first run ends is
        // 0.
        return values[0] == 0 && lengths[lengths[0]] == 0;
    }

    public void Reset(int size)
    {
        lengths[0] = (short)size;
        lengths[size] = 0;
        values[0] = 0;
    }

    public int Encode(int position, uint leading, int runLength, uint trailing, uint increment, int start)
    {
        int lengthIndex = start;
        int valueIndex = start;
        int end = valueIndex;
        int offset = position - start;
        int step;
        if (leading != 0u)
        {
            SplitRunAt(lengthIndex, valueIndex, offset, 1);
            // A sum above 255 loses one before the byte cast: 250 plus 6 stores 255, while 250
            // plus 3 stores 253.
            uint sum = values[valueIndex + offset] + leading;
            values[valueIndex + offset] = (byte)(sum - (sum >> 8));
            lengthIndex += offset + 1;
            valueIndex += offset + 1;
            offset = 0;
            end += offset;
        }
        if (runLength != 0)
        {
            SplitRunAt(lengthIndex, valueIndex, offset, runLength);
            valueIndex += offset;
            lengthIndex += offset;
            offset = 0;
            // Adds increment to each run inside the span, wrapping as a byte. Afterwards end is
            // the index just past the span.
            do
            {
                values[valueIndex] = (byte)(values[valueIndex] + increment);
                step = lengths[lengthIndex];
                valueIndex += step;
                lengthIndex += step;
                runLength -= step;
            }
            while (runLength > 0);
            end = valueIndex;
        }
        if (trailing != 0u)
        {
            SplitRunAt(lengthIndex, valueIndex, offset, 1);
            valueIndex += offset;
            values[valueIndex] = (byte)(values[valueIndex] + trailing);
            end = valueIndex;
        }
        // If only the leading step ran, end still equals start.
        return end;
    }
}
