/// <summary>
/// Returns an array of RasterChild items from its GetItems method.
/// </summary>
internal interface IItemsProvider
{
    RasterChild[] GetItems();

}
