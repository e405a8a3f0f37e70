/*
 * Supplies a new IfcObjectReferenceSelect4 value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
class ObjectReferenceTypeFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcObjectReferenceSelect4();
    }
}
