/*
 * Supplies a new IFC4 direction entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DirectionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDirection4();
    }
}
