/// <summary>
/// Entity provider that returns a new IFC4 IfcIndexedPolygonalFace4 on every call.
/// </summary>
internal sealed class IndexedPolygonalFaceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcIndexedPolygonalFace4();
    }
}
