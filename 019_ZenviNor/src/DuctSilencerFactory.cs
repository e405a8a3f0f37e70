/*
 * Supplies a new IFC4 duct silencer type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DuctSilencerFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDuctSilencerType4();
	}
}
