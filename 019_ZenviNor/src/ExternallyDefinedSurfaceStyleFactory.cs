/*
 * Provides a new IFC2X3 externally defined surface style entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ExternallyDefinedSurfaceStyleFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcExternallyDefinedSurfaceStyle2X3();
	}
}
