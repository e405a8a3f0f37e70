/*
 * Creates a new Cad2LineAngularDimension on each GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AngularDimension2LineFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new Cad2LineAngularDimension();
	}
}
