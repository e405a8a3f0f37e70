/*
 * Produces a fresh IFC4X3 stair entity each time GetEntity runs, with no caching or shared
 * instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStair4X3" /> factory.
/// </summary>
internal sealed class Stair4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStair4X3();
    }
}
