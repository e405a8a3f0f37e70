/// <summary>
/// Holds four independent unsigned counters, each starting at zero. Each setter overwrites its
/// counter rather than adding to it. Nothing here increments, bounds or relates the counters, so
/// any counting rule lives with the callers.
/// </summary>
internal sealed class DecodeCounters
{
    private uint firstCounter;
    private uint secondCounter;
    private uint thirdCounter;
    private uint fourthCounter;

    public uint GetFirstCounter()
    {
        return firstCounter;
    }

    public void SetFirstCounter(uint value)
    {
        firstCounter = value;
    }

    public uint GetSecondCounter()
    {
        return secondCounter;
    }

    public void SetSecondCounter(uint value)
    {
        secondCounter = value;
    }

    public uint GetThirdCounter()
    {
        return thirdCounter;
    }

    public void SetThirdCounter(uint value)
    {
        thirdCounter = value;
    }

    public uint GetFourthCounter()
    {
        return fourthCounter;
    }

    public void SetFourthCounter(uint value)
    {
        fourthCounter = value;
    }
}
