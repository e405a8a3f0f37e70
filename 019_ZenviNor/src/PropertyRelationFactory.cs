/*
 * Returns a new IfcRelDefinesByProperties4 entity object every time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PropertyRelationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcRelDefinesByProperties4();
    }
}
