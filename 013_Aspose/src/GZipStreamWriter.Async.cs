/// <summary>
/// State item that copies its base from another StateBase and holds one StockObjectData target,
/// which is null until set.
/// </summary>
internal sealed class TargetedItem : StateBase
{
    StockObjectData target;

    internal TargetedItem(StateBase source) : base(source)
    {
    }

    internal StockObjectData Target()
    {
        return target;
    }

    internal void Target(StockObjectData value)
    {
        target = value;
    }
}
