/*
 * Returns a new IfcCircle2X3 instance as an IIfcEntity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using IfcCircle2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCircle2X3;
internal sealed class Ifc2X3CircleFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcCircle2X3();
    }
}
