/// <summary>
/// Stores a chunk's flags, four integers, two points and a stream bundle, with one getter and one
/// setter per field. Each setter stores its argument with no checks, so what the values mean is
/// left to the code that reads and writes this element. Until a setter is called, a field keeps its
/// language default: zero for the integers and flags, and the default point.
/// </summary>
internal sealed class BoundedElement2 : Element5
{
    private ChunkFlags flags;
    private int firstValue;
    private int secondValue;
    private ZenviNor.Point firstPoint;
    private int thirdValue;
    private int fourthValue;
    private ZenviNor.Point secondPoint;
    private StreamBundle streams;
    public ChunkFlags GetFlags()
    {
        return flags;
    }

    public void SetFlags(ChunkFlags value)
    {
        flags = value;
    }

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    public ZenviNor.Point GetFirstPoint()
    {
        return firstPoint;
    }

    public void SetFirstPoint(ZenviNor.Point value)
    {
        firstPoint = value;
    }

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int value)
    {
        thirdValue = value;
    }

    public int GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(int value)
    {
        fourthValue = value;
    }

    public ZenviNor.Point GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(ZenviNor.Point value)
    {
        secondPoint = value;
    }

    public StreamBundle GetStreams()
    {
        return streams;
    }

    public void SetStreams(StreamBundle value)
    {
        streams = value;
    }
}
