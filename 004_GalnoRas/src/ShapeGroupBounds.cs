/// <summary>
/// Builds one range over the first item's base string, from the first item's start to the last
/// item's end; expects at least one item.
/// </summary>
internal sealed class ShapeGroupBounds : ElementCollectionBase<ObservedNodeBase>, ComponentValueBase
{
    public SubstringView Range()
    {
        var baseString = GetItems()[0].Range().GetBaseString();
        var startIndex = GetItems()[0].Range().GetStartIndex();
        return SubstringView.CreateBetween(baseString, startIndex,
            GetItems()[GetItems().Count - 1].Range().GetEndIndex());
    }
}
