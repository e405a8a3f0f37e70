/// <summary>
/// Holds a linked item and its integer index through plain get and set accessors, with no
/// validation.
/// </summary>
sealed class LinkedItemHolder : Element5
{
    LinkedItem linkedItem;
    int itemIndex;
    public LinkedItem GetLinkedItem() { return linkedItem; }
    public void SetLinkedItem(LinkedItem value) { linkedItem = value; }
    public int GetItemIndex() { return itemIndex; }
    public void SetItemIndex(int value) { itemIndex = value; }
}
