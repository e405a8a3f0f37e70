/*
 * Creates a new CadAcDbAngDimObjectContextData each time IBaseObjectProvider asks for a base
 * object.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class AngDimContextDataFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbAngDimObjectContextData();
    }
}
