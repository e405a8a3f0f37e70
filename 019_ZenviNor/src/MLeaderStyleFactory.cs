/*
 * Supplies a new CadMLeaderStyle on each GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MLeaderStyleFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadMLeaderStyle();
	}
}
