using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates circle entities.
/// </summary>
internal sealed class CircleFactory : ICadEntityProvider
{
    /// <summary>
    /// Returns a new circle on every call, so callers never share an instance.
    /// </summary>
    public CadEntityBase GetCadEntity()
    {
        return new CadCircle();
    }
}
