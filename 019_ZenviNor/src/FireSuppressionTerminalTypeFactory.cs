/*
 * Provides a new IFC2X3 fire suppression terminal type entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class FireSuppressionTerminalTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFireSuppressionTerminalType2X3();
	}
}
