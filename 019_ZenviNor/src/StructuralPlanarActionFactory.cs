/*
 * Supplies a new IFC2X3 structural planar action entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralPlanarActionFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralPlanarAction2X3();
	}
}
