/*
 * Supplies a new IfcRelAssociatesDocument4X3 each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcRelAssociatesDocumentEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssociatesDocument4X3();
	}
}
