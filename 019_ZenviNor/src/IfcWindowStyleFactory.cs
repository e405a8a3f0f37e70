/*
 * Returns a new IFC2X3 window style entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcWindowStyleFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWindowStyle2X3();
	}
}
