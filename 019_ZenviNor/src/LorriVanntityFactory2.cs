/*
 * Creates a new IFC4X3 vertex entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class LorriVanntityFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVertex4X3();
	}
}
