/*
 * Supplies a new IfcPolygonalFaceSet4 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
class PolygonalFaceSetFactory2 : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcPolygonalFaceSet4();
    }
}
