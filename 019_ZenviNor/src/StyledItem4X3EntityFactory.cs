/*
 * Creates a new IFC4X3 styled item entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class StyledItem4X3EntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStyledItem4X3();
    }
}
