/*
 * Provides a new IfcPropertyTableValue4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class PropertyTableValueFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertyTableValue4X3();
    }
}
