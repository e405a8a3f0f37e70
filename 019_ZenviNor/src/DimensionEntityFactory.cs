/*
 * Supplies a new CadDimensionBase on every request for a CAD entity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DimensionEntityFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadDimensionBase();
	}
}
