/*
 * Returns a new IFC2X3 roof entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRoofFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRoof2X3();
	}
}
