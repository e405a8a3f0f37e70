/*
 * Supplies a new CadLight each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LightFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadLight();
	}
}
