/*
 * Creates a new IFC4X3 rounded rectangle profile definition entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RoundedRectangleProfileFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRoundedRectangleProfileDef4X3();
	}
}
