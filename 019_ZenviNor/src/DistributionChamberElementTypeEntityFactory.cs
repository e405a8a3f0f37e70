/*
 * Supplies a new IFC4X3 distribution chamber element type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class DistributionChamberElementTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDistributionChamberElementType4X3();
	}
}
