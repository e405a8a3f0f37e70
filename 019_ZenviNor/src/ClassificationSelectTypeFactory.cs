/*
 * Creates a new IfcClassificationReferenceSelect4X3 value each time the type provider is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
class ClassificationSelectTypeFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcClassificationReferenceSelect4X3();
    }
}
