/// <summary>
/// Returns a new IfcEllipse4 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc4EllipseFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEllipse4();
    }
}
