/*
 * Creates a new IfcSanitaryTerminal4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class SanitaryTerminalEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSanitaryTerminal4X3();
	}
}
