/*
 * Returns a new IfcBoilerType2X3 each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3BoilerTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBoilerType2X3();
	}
}
