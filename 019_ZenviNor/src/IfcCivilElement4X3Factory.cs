/*
 * Returns a new IfcCivilElement4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcCivilElement4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCivilElement4X3();
	}
}
