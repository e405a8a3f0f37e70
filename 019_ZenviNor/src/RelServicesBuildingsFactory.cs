/*
 * Supplies a new IfcRelServicesBuildings4 entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RelServicesBuildingsFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelServicesBuildings4();
	}
}
