/*
 * Returns a new CadRegion on every call as the provider's entity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadRegionFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadRegion();
	}
}
