/*
 * Provider that creates and returns a new CadBreakData each time GetBaseObject is called.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BreakDataFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        CadBaseObject cadBaseObject = new CadBreakData();
        return cadBaseObject;
    }
}
