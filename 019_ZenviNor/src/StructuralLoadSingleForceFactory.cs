/// <summary>
/// Creates a new IFC4 structural single-force load entity on every call.
/// </summary>
internal sealed class StructuralLoadSingleForceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadSingleForce4();
}
