/*
 * Supplies a new IFC2X3 pipe segment type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PipeSegmentTypeFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPipeSegmentType2X3();
	}
}
