/*
 * Returns a new IfcRelContainedInSpatialStructure4X3 entity on every GetEntity call, with no
 * shared state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcRelContainedInSpatialStructure4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelContainedInSpatialStructure4X3();
	}
}
