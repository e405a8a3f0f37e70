/// <summary>
/// Current item that can also return another CurrentItem.
/// </summary>
internal interface ItemSource2 : CurrentItem
{
    CurrentItem GetItem();
}
