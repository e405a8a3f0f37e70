/*
 * Creates a new IFC2X3 rel-connects-ports entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3RelConnectsPortsFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcRelConnectsPorts2X3();
    }
}
