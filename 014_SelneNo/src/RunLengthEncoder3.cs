/// <summary>
/// Run-length encodes the first symbolCount code lengths into (symbol, extra) byte pairs. A nonzero
/// length is written literally and then repeated with symbol 16; runs of zeros use literal zeros or
/// symbols 17 and 18. EncodeLengths finds runs of equal lengths and passes each run to the zero or
/// nonzero encoder, and both return the next free output index. No run yields more pairs than it
/// has symbols, so an output as long as symbolCount is enough.
/// </summary>
internal sealed class RunLengthEncoder3
{
    private int symbolCount;
    private byte[] codeLengths;
    private short[] symbols;

    public RunLengthEncoder3()
    {
    }

    public int GetSymbolCount()
    {
        return this.symbolCount;
    }

    public void SetSymbolCount(int value)
    {
        this.symbolCount = value;
    }

    public byte[] GetCodeLengths()
    {
        return this.codeLengths;
    }

    public void SetCodeLengths(byte[] value)
    {
        this.codeLengths = value;
    }

    public short[] GetSymbols()
    {
        return this.symbols;
    }

    public void SetSymbols(short[] value)
    {
        this.symbols = value;
    }

    public int EncodeLengths(BytePair3[] output, int nextEntryIndex)
    {
        // previousLength starts at 8 and changes only after nonzero runs. In 5,5,0,0,0,5,5,5 the
        // second run of 5s needs no literal and becomes one pair, 16 with extra 0.
        int outputIndex = 0, previousLength = 8;
        int i, runLength;

        int num = this.GetSymbolCount();

        i = 0;

        while (i < num)
        {
            int currentLength = this.GetCodeLengths()[i];
            var j = i + 1;

            while ((j < num) && (this.GetCodeLengths()[j] == currentLength))
            {
                j++;
            }

            runLength = j - i;

            if (currentLength == 0)
            {
                outputIndex = this.EncodeZeroRun(runLength, output, outputIndex);
            }
            else
            {
                outputIndex = this.EncodeLengthRun(runLength, output, outputIndex, currentLength, previousLength);

                previousLength = currentLength;
            }

            i += runLength;
        }

        return outputIndex;
    }

    private int EncodeLengthRun(int runLength, BytePair3[] output, int outputIndex, int currentLength, int previousLength)
    {
        // A run of 9 with a new length 7 gives a literal 7, then 16 with extra 3 for six repeats,
        // then two literal 7s: four pairs in all. Extra holds the repeat count minus 3.
        if (currentLength != previousLength)
        {
            output[outputIndex].SetFirst((byte)currentLength);
            output[outputIndex].SetSecond(0);

            outputIndex++;

            runLength--;
        }

        while (runLength >= 1)
        {
            if (runLength < 3)
            {
                for (int k = 0; k < runLength; k++)
                {
                    output[outputIndex].SetFirst((byte)currentLength);
                    output[outputIndex].SetSecond(0);

                    outputIndex++;
                }

                break;
            }

            if (runLength < 7)
            {
                output[outputIndex].SetFirst(16);
                output[outputIndex].SetSecond((byte)(runLength - 3));

                outputIndex++;

                break;
            }

            output[outputIndex].SetFirst(16);
            output[outputIndex].SetSecond(3);

            outputIndex++;

            runLength -= 6;
        }

        return outputIndex;
    }

    private int EncodeZeroRun(int runLength, BytePair3[] output, int outputIndex)
    {
        // Runs under 3 zeros are written literally; 3 to 10 use 17 with extra n-3, and 11 to 138
        // use 18 with extra n-11. Longer runs take 18 with 127 (138 zeros) per round, so 150 zeros
        // become 18/127 and then 18/1.
        while (runLength >= 1)
        {
            if (runLength < 3)
            {
                for (int k = 0; k < runLength; k++)
                {
                    output[outputIndex].SetFirst(0);
                    output[outputIndex].SetSecond(0);

                    outputIndex++;
                }

                break;
            }

            if (runLength < 11)
            {
                output[outputIndex].SetFirst(17);
                output[outputIndex].SetSecond((byte)(runLength - 3));

                outputIndex++;

                break;
            }

            if (runLength < 139)
            {
                output[outputIndex].SetFirst(18);
                output[outputIndex].SetSecond((byte)(runLength - 11));

                outputIndex++;

                break;
            }

            output[outputIndex].SetFirst(18);
            output[outputIndex].SetSecond(127);

            outputIndex++;

            runLength -= 138;
        }

        return outputIndex;
    }
}
