/// <summary>
/// Returns a new CadSkyLightBackGround object on every request.
/// </summary>
internal sealed class SkyLightFactory:IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadSkyLightBackGround();
    }
}
