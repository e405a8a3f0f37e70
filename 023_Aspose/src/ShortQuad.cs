/// <summary>
/// Holds four 16-bit values, each with a getter and setter overload pair. The constructor passes
/// the source record to the RecordBase4 base and leaves all four values at zero until they are set.
/// </summary>
internal sealed class ShortQuad : RecordBase4
{
    private short first;
    private short second;
    private short third;
    private short fourth;
    internal ShortQuad(RecordBase4 record) : base(record)
    {
    }
    internal short FirstValue()
    {
        return first;
    }
    internal void FirstValue(short value)
    {
        first = value;
    }
    internal short SecondValue()
    {
        return second;
    }
    internal void SecondValue(short value)
    {
        second = value;
    }
    internal short ThirdValue()
    {
        return third;
    }
    internal void ThirdValue(short value)
    {
        third = value;
    }
    internal short FourthValue()
    {
        return fourth;
    }
    internal void FourthValue(short value)
    {
        fourth = value;
    }
}
