/*
 * Produces a new IfcSubContractResourceType4X3 instance on each GetEntity call, via
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SubContractResourceTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSubContractResourceType4X3();
	}
}
