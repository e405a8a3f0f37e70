/*
 * Each GetEntity call yields a new IfcRelCoversBldgElements2X3 entity; nothing is cached, and
 * callers see only IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IfcRelCoversBldgElements2X3 entities.
/// </summary>
internal sealed class IfcRelCoversBldgElements2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelCoversBldgElements2X3();
    }
}
