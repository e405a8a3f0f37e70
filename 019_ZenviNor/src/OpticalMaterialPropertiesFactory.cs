/*
 * Provides a new IFC2X3 optical material properties entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class OpticalMaterialPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOpticalMaterialProperties2X3();
	}
}
