/*
 * Creates a new IFC4X3 window panel properties entity on each GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class WindowPanelPropertiesEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcWindowPanelProperties4X3();
    }
}
