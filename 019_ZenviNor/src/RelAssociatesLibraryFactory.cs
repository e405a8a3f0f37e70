/// <summary>
/// Creates a new IFC2X3 IfcRelAssociatesLibrary2X3 entity on each GetEntity call.
/// </summary>
internal sealed class RelAssociatesLibraryFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssociatesLibrary2X3();
    }
}
