/// <summary>
/// Keeps an array of ItemArrayHolder segments, read and replaced whole via getter and setter.
/// </summary>
internal sealed class SegmentHolder : LabeledItem
{
    private ItemArrayHolder[] segments;

    internal ItemArrayHolder[] GetSegments()
    {
        return segments;
    }
    internal void SetSegments(ItemArrayHolder[] empObj)
    {
        // Stores the caller's array reference, not a copy, so GetSegments returns that same array.
        segments = empObj;
    }
}
