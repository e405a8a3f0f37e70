using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Provides new lightweight polyline entities.
/// </summary>
internal sealed class LwPolylineFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        // Returns a new, distinct entity on every call.
        return new CadLwPolyline();
    }
}
