/*
 * Returns a newly constructed IfcProxy2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ProxyEntityFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProxy2X3();
	}
}
