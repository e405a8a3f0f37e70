/// <summary>
/// Supplies a fresh CadLayerIndex as a CAD base object on every call.
/// </summary>
internal sealed class CadBaseObjectFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new CadLayerIndex();
    }
}
