/// <summary>
/// Plain holder for three values on top of what CountSource provides: a colour, a set of chunk
/// flags and a stream bundle. Each is stored and returned by its get/set pair with no checks.
/// </summary>
internal sealed class ToolContext : CountSource
{
    private ColorValue3 first;

    private ChunkFlags second;

    private StreamBundle third;

    public ColorValue3 GetFirst()
    {
        return first;
    }

    public void SetFirst(ColorValue3 value)
    {
        first = value;
    }

    public ChunkFlags GetSecond()
    {
        return second;
    }

    public void SetSecond(ChunkFlags value)
    {
        second = value;
    }

    public StreamBundle GetThird()
    {
        return third;
    }

    public void SetThird(StreamBundle value)
    {
        third = value;
    }
}
