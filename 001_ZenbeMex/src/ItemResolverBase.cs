/*
 * Base value source that keeps a navigator, a column and grid data. It resolves the column's items
 * through an hgh built on the same navigator, passing the grid data and column to bpau.
 */
using System.Collections.Generic;

internal abstract class ItemResolverBase : ValueSource
{
    private readonly ColumnItem column;
    private readonly TableGridData gridData;
    protected readonly NodeNavigator context;
    protected readonly hgh resolver;

    protected ItemResolverBase(NodeNavigator navigator, ColumnItem column, TableGridData gridData)
    {
        this.column = column;
        this.gridData = gridData;
        context = navigator;
        resolver = new hgh(navigator);
    }

    protected IList<ColumnItem> ResolveItems()
    {
        return resolver.bpau(gridData, column);
    }
}
