/*
 * Returns a new IfcVector2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcVector2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVector2X3();
	}
}
