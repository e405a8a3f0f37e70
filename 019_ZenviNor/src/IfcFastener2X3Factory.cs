/*
 * Returns a new IfcFastener2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcFastener2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFastener2X3();
	}
}
