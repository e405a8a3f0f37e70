/// <summary>
/// Returns first when second exceeds it, else PickMedian with third passed last.
/// </summary>
internal sealed class MedianFilter2 : ColorBlenderBase2
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        if (second > first)
            return first;

        return PickMedian(first, second, fourth, fifth, third);
    }
}
