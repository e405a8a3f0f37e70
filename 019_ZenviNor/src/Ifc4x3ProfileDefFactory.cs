/*
 * Creates a new IFC4X3 profile definition entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3ProfileDefFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcProfileDef4X3();
    }
}
