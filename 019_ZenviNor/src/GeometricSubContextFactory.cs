/// <summary>
/// Returns a new IFC4 geometric representation subcontext entity on each call.
/// </summary>
internal sealed class GeometricSubContextFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGeometricRepresentationSubContext4();
    }
}
