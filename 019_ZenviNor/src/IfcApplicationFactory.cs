/*
 * Supplies a new IFC4 application entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcApplicationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcApplication4();
    }
}
