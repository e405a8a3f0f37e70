/*
 * Returns a new IFC2X3 project order record entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ProjectOrderRecordFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcProjectOrderRecord2X3();
	}
}
