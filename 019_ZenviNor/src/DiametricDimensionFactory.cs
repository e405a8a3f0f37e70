/*
 * Supplies a new CadDiametricDimension instance each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DiametricDimensionFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadDiametricDimension();
    }
}
