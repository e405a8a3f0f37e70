/// <summary>
/// A DocumentInfo list whose constructor passes zero to the IndexedList3 base.
/// </summary>
internal sealed class EmptyCollection : IndexedList3<DocumentInfo>
{
    internal EmptyCollection()
    : base(0)
    {
    }
}
