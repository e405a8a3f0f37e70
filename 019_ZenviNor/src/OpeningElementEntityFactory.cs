/*
 * Creates a new IFC2X3 opening element entity on every call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class OpeningElementEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcOpeningElement2X3();
	}
}
