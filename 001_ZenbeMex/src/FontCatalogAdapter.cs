/*
 * Adapts an fgs catalog to IItemExpander and ISelectionHolder: ExpandItems hands the catalog's
 * bihq() and the item to vko.enzt, while the selection is one DocumentTransformer built in the
 * constructor from context.abhj(catalog.biho()), so HasSelection is always true.
 */
using System.Runtime.CompilerServices;

internal sealed class FontCatalogAdapter : IItemExpander, ISelectionHolder
{
    protected readonly fgs source;

    protected readonly IFilterStep store;

    public FontCatalogAdapter(CurveContext context, fgs catalog)
    {
        source = catalog;
        store = new DocumentTransformer(context.abhj(catalog.biho()));
    }

    public BigNumber2[] ExpandItems(BigNumber2 item)
    {
        return vko.enzt(source.bihq(), item);
    }

    [SpecialName]
    public IFilterStep GetSelection()
    {
        return store;
    }

    [SpecialName]
    public bool HasSelection()
    {
        return true;
    }
}
