/// <summary>
/// Supplies a new IFC4 IfcSurfaceFeature entity on each call.
/// </summary>
internal sealed class IfcSurfaceFeatureFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceFeature4();
}
