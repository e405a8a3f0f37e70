/*
 * Creates a new IFC2X3 presentation style assignment entity on every call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class PresentationStyleAssignmentEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPresentationStyleAssignment2X3();
	}
}
