using ZenviNor.FileFormats.Ifc;

internal sealed class VectorFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Provides a new IfcVector4 entity instance on each GetEntity call.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcVector4();
    }
}
