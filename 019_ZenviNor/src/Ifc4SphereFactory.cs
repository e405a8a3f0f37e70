using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IfcSphere entities in schema IFC4.
/// </summary>
internal sealed class Ifc4SphereFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // A new instance is returned on every call, with nothing shared.
        return new IfcSphere4();
    }
}
