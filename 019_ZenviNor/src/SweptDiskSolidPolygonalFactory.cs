/// <summary>
/// Creates a new IFC4 polygonal swept disk solid entity on every call.
/// </summary>
internal sealed class SweptDiskSolidPolygonalFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSweptDiskSolidPolygonal4();
}
