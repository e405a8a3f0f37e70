/*
 * Each GetEntity call builds and returns a new IFC4X3 structural surface reaction entity; the
 * factory itself holds no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralSurfaceReaction4X3" /> factory.
/// </summary>
internal sealed class StructuralSurfaceReactionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralSurfaceReaction4X3();
    }
}
