/*
 * Returns a new IFC4 IfcShellBasedSurfaceModel4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcShellBasedSurfaceModelFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcShellBasedSurfaceModel4();
	}
}
