/*
 * Supplies a new IFC4 cable segment type entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CableSegmentTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCableSegmentType4();
    }
}
