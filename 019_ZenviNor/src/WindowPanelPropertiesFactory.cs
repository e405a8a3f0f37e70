/*
 * Supplies a new IFC2X3 window panel properties entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class WindowPanelPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWindowPanelProperties2X3();
	}
}
