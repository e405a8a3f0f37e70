/// <summary>
/// Returns a new IfcEngine4 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc4EngineFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEngine4();
    }
}
