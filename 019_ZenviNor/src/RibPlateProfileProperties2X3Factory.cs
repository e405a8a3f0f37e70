/*
 * Supplies a new IFC2X3 rib plate profile properties entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RibPlateProfileProperties2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRibPlateProfileProperties2X3();
	}
}
