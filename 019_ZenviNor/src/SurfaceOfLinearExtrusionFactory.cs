/// <summary>
/// Creates IfcSurfaceOfLinearExtrusion entities.
/// </summary>
internal sealed class SurfaceOfLinearExtrusionFactory : IEntityProvider2
{
    /// <summary>
    /// Each call constructs and returns a new IFC4X3 surface of linear extrusion entity instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSurfaceOfLinearExtrusion4X3();
    }
}
