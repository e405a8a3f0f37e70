/*
 * Supplies IFC4 entities through IEntityProvider2: each GetEntity call builds and returns a
 * separate new IfcConnectedFaceSet4 instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using IfcConnectedFaceSet4 = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcConnectedFaceSet4;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4ConnectedFaceSetFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcConnectedFaceSet4();
    }
}
