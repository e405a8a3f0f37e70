/*
 * Supplies IFC4 entities through IEntityProvider2: each GetEntity call builds and returns a
 * separate new IfcStructuralCurveConnection4 instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using IfcStructuralCurveConnection4 = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralCurveConnection4;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4StructuralCurveConnectionFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcStructuralCurveConnection4();
    }
}
