/*
 * Factory that hands out a new, empty IFC4 arbitrary-profile-with-voids entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcArbitraryProfileFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcArbitraryProfileDefWithVoids4();
	}
}
