/*
 * Returns a new IfcTextStyle4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcTextStyle4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTextStyle4X3();
	}
}
