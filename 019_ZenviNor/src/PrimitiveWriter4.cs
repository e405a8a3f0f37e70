/// <summary>
/// Extends the base writer so that a range change also writes its three flags, in order, to the
/// target. WriteHandle writes the raw handle value without calling the base.
/// </summary>
internal class PrimitiveWriter4 : CommandWriter
{
    public override void OnRangeChanged(int index, byte value, bool first, bool second, bool third)
    {
        base.OnRangeChanged(index, value, first, second, third);
        this.GetTarget().WriteFlag(first);
        this.GetTarget().WriteFlag(second);
        this.GetTarget().WriteFlag(third);
    }
    public override void WriteHandle(long handle)
    {
        this.GetTarget().WriteHandleValue(handle);
    }
}
