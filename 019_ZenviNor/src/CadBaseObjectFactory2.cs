/*
 * Supplies a new MentalRayRenderSettings object on each request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadBaseObjectFactory2 : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new MentalRayRenderSettings();
    }
}
