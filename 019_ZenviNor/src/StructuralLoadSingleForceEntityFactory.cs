/*
 * Produces a new IfcStructuralLoadSingleForce2X3 instance on each GetEntity call, via
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralLoadSingleForceEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralLoadSingleForce2X3();
	}
}
