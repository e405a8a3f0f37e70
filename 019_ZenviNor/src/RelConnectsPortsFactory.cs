/*
 * Supplies a new IfcRelConnectsPorts4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RelConnectsPortsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsPorts4();
    }
}
