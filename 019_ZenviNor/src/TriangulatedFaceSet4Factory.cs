/*
 * Provides a new IfcTriangulatedFaceSet4 entity object on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TriangulatedFaceSet4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcTriangulatedFaceSet4();
    }
}
