/*
 * Creates a new IFC4 tapered extruded area solid entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ExtrudedAreaSolidTaperedEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcExtrudedAreaSolidTapered4();
	}
}
