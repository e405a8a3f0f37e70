/*
 * Returns a fresh text object context data instance each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class CadTextContextDataFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbTextObjectContextData();
    }
}
