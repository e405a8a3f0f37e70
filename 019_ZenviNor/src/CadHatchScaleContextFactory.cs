/*
 * Hands out a fresh CadAcDbHatchScaleContextData whenever a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
internal sealed class CadHatchScaleContextFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbHatchScaleContextData();
    }
}
