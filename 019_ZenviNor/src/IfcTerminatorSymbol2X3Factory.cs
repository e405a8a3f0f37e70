/*
 * Returns a new IFC2X3 IfcTerminatorSymbol2X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcTerminatorSymbol2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTerminatorSymbol2X3();
	}
}
