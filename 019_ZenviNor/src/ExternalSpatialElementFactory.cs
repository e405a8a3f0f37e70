/*
 * Returns a new IfcExternalSpatialElement4X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
internal sealed class ExternalSpatialElementFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcExternalSpatialElement4X3();
	}
}
