/*
 * Factory that returns a fresh IFC4 volume-quantity entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcQuantityVolumeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcQuantityVolume4();
	}
}
