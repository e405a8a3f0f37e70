/*
 * Returns a new CadAcDbMTextObjectContextData on each call, so callers never share an instance.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class TextContextFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbMTextObjectContextData();
    }
}
