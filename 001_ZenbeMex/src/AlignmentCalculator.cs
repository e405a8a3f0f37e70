/// <summary>
/// Derives four values from a position and a length: the start, the midpoint, the end and the
/// length itself; position 10 with length 4 gives 10, 12, 14 and 4.
/// </summary>
internal sealed class AlignmentCalculator : PairwiseOperator
{
    public AlignmentCalculator(bool value) : base(value)
    {
    }
    
    protected override float ComputeFirst(float position, float length)
    {
        return position;
    }
    
    protected override float ComputeSecond(float position, float length)
    {
        return position + length / 2;
    }
    
    protected override float ComputeThird(float position, float length)
    {
        return position + length;
    }
    
    protected override float ComputeFourth(float position, float length)
    {
        return length;
    }
}
