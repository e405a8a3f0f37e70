/*
 * Supplies a new CadAlignedDimension object each time GetCadEntity is called.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AlignedDimensionFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity() => new CadAlignedDimension();
}
