/// <summary>
/// Contract that hands out an IItemCursor for walking a set of items.
/// </summary>
internal interface IItemProvider
{
    IItemCursor GetIterator();
}
