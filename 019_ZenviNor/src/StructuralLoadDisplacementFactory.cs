/*
 * Returns a new IfcStructuralLoadSingleDisplacement2X3 instance from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralLoadDisplacementFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new IfcStructuralLoadSingleDisplacement2X3();
	}
}
