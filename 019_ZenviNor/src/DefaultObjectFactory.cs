/*
 * Supplies a new SortEntsTableObject2 as the base object for callers.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.DwgConsts;

internal sealed class DefaultObjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new SortEntsTableObject2();
    }
}
