/*
 * Supplies IFC4 entities through IEntityProvider2: each GetEntity call builds and returns a
 * separate new IfcDerivedUnitElement4 instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using IfcDerivedUnitElement4 = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDerivedUnitElement4;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4DerivedUnitElementFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcDerivedUnitElement4();
    }
}
