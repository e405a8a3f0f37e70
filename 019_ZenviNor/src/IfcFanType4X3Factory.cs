/*
 * Entity provider creating a new IfcFanType4X3 on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcFanType4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFanType4X3();
    }
}
