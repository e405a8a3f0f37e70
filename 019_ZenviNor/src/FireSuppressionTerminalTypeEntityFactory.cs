/*
 * Returns a new IFC4 IfcFireSuppressionTerminalType4 entity on every GetEntity call, with nothing
 * cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class FireSuppressionTerminalTypeEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		IIfcEntity result = new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFireSuppressionTerminalType4();
		return result;
	}
}
