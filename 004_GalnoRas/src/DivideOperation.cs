/// <summary>
/// Reads the divisor first, then the dividend, and pushes their truncated integer quotient.
/// </summary>
internal sealed class DivideOperation : ObjectFactory
{
    public override void Apply(StreamInflater obj)
    {
        int divisor = obj.ReadBufferedBits();
        int dividend = obj.ReadBufferedBits();
        obj.PushBits(dividend / divisor);
    }
}
