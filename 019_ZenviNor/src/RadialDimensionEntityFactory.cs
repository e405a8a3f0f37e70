using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Supplies a new, empty radial dimension entity on each call.
/// </summary>
internal sealed class RadialDimensionEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadRadialDimension();
    }
}
