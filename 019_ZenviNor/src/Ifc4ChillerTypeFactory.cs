/*
 * Returns a new IfcChillerType4 each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4ChillerTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcChillerType4();
	}
}
