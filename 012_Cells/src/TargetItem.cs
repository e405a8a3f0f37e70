/// <summary>
/// Current item that can also give a target item.
/// </summary>
internal interface TargetItem : CurrentItem
{
    CurrentItem GetTarget();
}
