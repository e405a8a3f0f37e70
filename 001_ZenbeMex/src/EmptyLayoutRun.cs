/// <summary>
/// Empty-type layout operation carrying no data; flushing does nothing.
/// </summary>
internal sealed class EmptyLayoutRun : OperationBase2
{
    public EmptyLayoutRun() : base(LayoutType.Empty, null, 0)
    {
    }
    internal override void Flush()
    {
    }
}
