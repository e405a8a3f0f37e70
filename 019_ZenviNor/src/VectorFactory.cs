/// <summary>
/// Returns a new IFC4X3 IfcVector entity from each GetEntity call.
/// </summary>
internal sealed class VectorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcVector4X3();
    }
}
