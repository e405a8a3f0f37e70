/// <summary>
/// Supplies a new RenderGlobalObject each time a base object is requested.
/// </summary>
internal sealed class BaseObjectFactory2 : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new RenderGlobalObject();
    }
}
