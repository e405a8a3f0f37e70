/*
 * Creates a new IfcPipeSegment4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class PipeSegmentEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPipeSegment4();
	}
}
