/*
 * Supplies a new IFC4X3 stack terminal type entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class StackTerminalType4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStackTerminalType4X3();
	}
}
