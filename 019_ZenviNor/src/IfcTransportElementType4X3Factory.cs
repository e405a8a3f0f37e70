/*
 * Returns a new IfcTransportElementType4X3 entity on every GetEntity call, sharing no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcTransportElementType4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTransportElementType4X3();
	}
}
