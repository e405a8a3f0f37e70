/*
 * Returns a new IfcProfileProperties4X3 entity on every GetEntity call, through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcProfilePropertiesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProfileProperties4X3();
    }
}
