using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates an empty shape aspect entity.
/// </summary>
internal sealed class ShapeAspectFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcShapeAspect4();
    }
}
