/// <summary>
/// Returns a new IFC4 complex property entity on each call.
/// </summary>
internal sealed class ComplexPropertyFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcComplexProperty4();
    }
}
