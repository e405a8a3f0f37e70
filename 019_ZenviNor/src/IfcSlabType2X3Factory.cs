/*
 * Creates a new IfcSlabType2X3 entity on every GetEntity call, through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcSlabType2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSlabType2X3();
	}
}
