/*
 * Maps a key to an item lister. One specific key gets a new ShapeLayoutEngine, and any other key,
 * null included, gets a StructuredFormatter that shares the layoutCalculator given at
 * construction.
 */
using ZenbeMex;
using ZenbeMex.Loading;
internal sealed class NodeFactoryProvider : IKeyResolver
{
    private readonly ILayoutCalculator layoutCalculator;
    public NodeFactoryProvider(ILayoutCalculator layoutCalculator)
    {
        this.layoutCalculator = layoutCalculator;
    }
    public IItemLister Resolve(string key)
    {
        if (key == StringTable.GetString(1247133214))
        {
            return new ShapeLayoutEngine();
        }
        return new StructuredFormatter(layoutCalculator, new CellBoundsBuilder());
    }
}
