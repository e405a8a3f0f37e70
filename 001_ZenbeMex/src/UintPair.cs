/// <summary>
/// A mutable holder for two unsigned 32-bit values, each with its own getter and setter. Both start
/// at zero.
/// </summary>
internal sealed class UintPair
{
    private uint firstValue;

    private uint secondValue;

    internal uint GetFirstValue()
    {
        return firstValue;
    }

    internal void SetFirstValue(uint value)
    {
        firstValue = value;
    }

    internal uint GetSecondValue()
    {
        return secondValue;
    }

    internal void SetSecondValue(uint value)
    {
        secondValue = value;
    }
}
