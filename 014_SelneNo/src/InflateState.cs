/// <summary>
/// Holds decoder working state: nine uint counters and bit fields, an int step number, and four
/// uint arrays. It has no logic of its own; each of the fourteen fields has a plain getter and
/// setter that check nothing. Array setters store the reference passed in, so a caller that later
/// changes that array also changes this state. Until set, numbers are zero and arrays are null.
/// </summary>
internal sealed class InflateState
{
    private uint literalCount;
    private uint distanceCount;
    private uint codeLengthCount;
    private uint headerBits;
    private uint blockLength;
    private uint bits;
    private uint bitOffset;
    private uint limit;
    private uint checksum;
    private int decoderStep;
    private uint[] literalTable;
    private uint[] distanceTable;
    private uint[] codeLengths;
    private uint[] workBuffer;

    public uint GetLiteralCount()
    {
        return literalCount;
    }

    public void SetLiteralCount(uint value)
    {
        literalCount = value;
    }

    public uint GetDistanceCount()
    {
        return distanceCount;
    }

    public void SetDistanceCount(uint value)
    {
        distanceCount = value;
    }

    public uint GetCodeLengthCount()
    {
        return codeLengthCount;
    }

    public void SetCodeLengthCount(uint value)
    {
        codeLengthCount = value;
    }

    public uint GetHeaderBits()
    {
        return headerBits;
    }

    public void SetHeaderBits(uint value)
    {
        headerBits = value;
    }

    public uint GetBlockLength()
    {
        return blockLength;
    }

    public void SetBlockLength(uint value)
    {
        blockLength = value;
    }

    public uint GetBits()
    {
        return bits;
    }

    public void SetBits(uint value)
    {
        bits = value;
    }

    public uint GetBitOffset()
    {
        return bitOffset;
    }

    public void SetBitOffset(uint value)
    {
        bitOffset = value;
    }

    public uint GetLimit()
    {
        return limit;
    }

    public void SetLimit(uint value)
    {
        limit = value;
    }

    public uint[] GetLiteralTable()
    {
        return literalTable;
    }

    public void SetLiteralTable(uint[] value)
    {
        literalTable = value;
    }

    public uint[] GetDistanceTable()
    {
        return distanceTable;
    }

    public void SetDistanceTable(uint[] value)
    {
        distanceTable = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public int GetDecoderStep()
    {
        return decoderStep;
    }

    public void SetDecoderStep(int value)
    {
        decoderStep = value;
    }

    public uint[] GetCodeLengths()
    {
        return codeLengths;
    }

    public void SetCodeLengths(uint[] value)
    {
        codeLengths = value;
    }

    public uint[] GetWorkBuffer()
    {
        return workBuffer;
    }

    public void SetWorkBuffer(uint[] value)
    {
        workBuffer = value;
    }
}
