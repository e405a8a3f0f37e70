using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadObjectFactory4 : IBaseObjectProvider
{
    /// <summary>
    /// Every request returns a new proxy object.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        return new CadProxyObject();
    }
}
