/*
 * Gives a new IFC4X3 derived unit element entity on every GetEntity call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class DerivedUnitElementFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDerivedUnitElement4X3();
}
