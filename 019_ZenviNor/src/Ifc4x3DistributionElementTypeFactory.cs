/*
 * Creates a new IFC4X3 distribution element type entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3DistributionElementTypeFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcDistributionElementType4X3();
    }
}
