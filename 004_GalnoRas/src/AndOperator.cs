internal sealed class AndOperator : ObjectFactory
{
    public override void Apply(StreamInflater item)
    {
        int left = item.ReadBufferedBits();
        int right = item.ReadBufferedBits();
        // Any nonzero value counts as true, and 1 is pushed only when both operands are nonzero.
        item.PushBits(right == 0 || left == 0 ? 0 : 1);
    }
}
