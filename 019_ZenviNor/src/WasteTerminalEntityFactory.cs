using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates a new IFC4X3 waste terminal entity on each call.
/// </summary>
internal sealed class WasteTerminalEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWasteTerminal4X3();
	}
}
