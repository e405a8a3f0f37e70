/// <summary>
/// Run-length encodes a list of code lengths into (symbol, extra) byte pairs, using the Deflate
/// code-length symbols 16, 17 and 18. Encode groups equal neighbouring values into runs and passes
/// zero runs and non-zero runs to separate helpers. Each helper appends pairs at the current output
/// index and returns the new index. The caller must set Length and Data first and supply an output
/// array large enough for every pair.
/// </summary>
internal sealed class RunLengthEncoder2
{
    /// <summary>
    /// The number of entries of the data array that Encode reads.
    /// </summary>
    private int length;
    private byte[] data;
    private short[] table;
    /// <summary>Initializes a new instance of the <see cref="RunLengthEncoder2"/> class. </summary>
    public RunLengthEncoder2()
    {
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    public short[] GetTable()
    {
        return table;
    }

    public void SetTable(short[] value)
    {
        table = value;
    }

    /// <summary>RLE encodes the current runs of code lengths. </summary>
    /// <param name="rleSequence">The RLE sequence.</param>
    /// <param name="runCount">The count of current runs.</param>
    /// <returns>
    ///   <see cref="T:System.Int32" />.</returns>
    public int Encode(BytePair[] rleSequence, int runCount)
    {
        int codeLengthCount = GetLength();
        // Holds the last non-zero length written; a non-zero run equal to it needs no leading
        // literal, and zero runs leave it unchanged.
        int previousLength = 8;
        int index = 0;
        int sequenceLength = 0;
        while (index < codeLengthCount)
        {
            int codeLength = GetData()[index];
            int end = index + 1;
            // Extends the run while the following values are equal, so runLength is at least 1.
            while (end < codeLengthCount && GetData()[end] == codeLength)
            {
                end++;
            }
            int runLength = end - index;
            if (codeLength == 0)
            {
                sequenceLength = EncodeZeroRun(runLength, rleSequence, sequenceLength);
            }
            else
            {
                sequenceLength = EncodeRepeatRun(runLength, rleSequence, sequenceLength, codeLength, previousLength);
                previousLength = codeLength;
            }
            index += runLength;
        }
        return sequenceLength;
    }

    private int EncodeRepeatRun(int runLength, BytePair[] rleSequence, int sequenceLength, int codeLength, int previousLength)
    {
        // A new length is written once as a literal, so that symbol 16 has a value to repeat.
        if (codeLength != previousLength)
        {
            rleSequence[sequenceLength].SetFirstByte((byte)codeLength);
            rleSequence[sequenceLength++].SetSecondByte(0);
            runLength--;
        }
        while (runLength >= 1)
        {
            // One or two repeats are cheaper as plain literals.
            if (runLength < 3)
            {
                for (int i = 0; i < runLength; i++)
                {
                    rleSequence[sequenceLength].SetFirstByte((byte)codeLength);
                    rleSequence[sequenceLength++].SetSecondByte(0);
                }
                break;
            }
            // Three to six repeats fit in one symbol 16 with extra runLength - 3, from 0 to 3.
            if (runLength < 7)
            {
                rleSequence[sequenceLength].SetFirstByte(16);
                rleSequence[sequenceLength++].SetSecondByte((byte)(runLength - 3));
                break;
            }
            // Longer runs take six repeats per pass; e.g. a run of ten 5s after an 8 gives a
            // literal 5, then 16/3 for six repeats and 16/0 for the last three.
            rleSequence[sequenceLength].SetFirstByte(16);
            rleSequence[sequenceLength++].SetSecondByte(3);
            runLength -= 6;
        }
        return sequenceLength;
    }

    private int EncodeZeroRun(int runLength, BytePair[] rleSequence, int sequenceLength)
    {
        while (runLength >= 1)
        {
            if (runLength < 3)
            {
                for (int i = 0; i < runLength; i++)
                {
                    rleSequence[sequenceLength].SetFirstByte(0);
                    rleSequence[sequenceLength++].SetSecondByte(0);
                }
                break;
            }
            // Three to ten zeros use symbol 17 with an extra of 0 to 7.
            if (runLength < 11)
            {
                rleSequence[sequenceLength].SetFirstByte(17);
                rleSequence[sequenceLength++].SetSecondByte((byte)(runLength - 3));
                break;
            }
            // Eleven to 138 zeros use symbol 18 with an extra of 0 to 127.
            if (runLength < 139)
            {
                rleSequence[sequenceLength].SetFirstByte(18);
                rleSequence[sequenceLength++].SetSecondByte((byte)(runLength - 11));
                break;
            }
            // e.g. 150 zeros give 18/127 for 138 of them, then 18/1 for the last 12.
            rleSequence[sequenceLength].SetFirstByte(18);
            rleSequence[sequenceLength++].SetSecondByte(127);
            runLength -= 138;
        }
        return sequenceLength;
    }
}
