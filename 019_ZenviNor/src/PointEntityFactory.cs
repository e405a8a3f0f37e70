using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates point entities.
/// </summary>
internal sealed class PointEntityFactory : ICadEntityProvider
{
    /// <summary>
    /// Creates the entity.
    /// </summary>
    /// <returns></returns>
    public CadEntityBase GetCadEntity()
    {
        return new CadPoint();
    }
}
