/// <summary>
/// Accepts every element: the factory method yields a new ValueRecord, and both the read and
/// process hooks return true without checking anything.
/// </summary>
internal sealed class AlwaysAllowRule : CodecBase4
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ValueRecord();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        return true;
    }
}
