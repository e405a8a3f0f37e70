/*
 * Returns a new IFC4 IfcCrewResourceType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcCrewResourceTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCrewResourceType4();
	}
}
