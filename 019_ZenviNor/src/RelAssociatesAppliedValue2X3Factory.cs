/*
 * GetEntity returns a new IfcRelAssociatesAppliedValue2X3 entity each time it is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RelAssociatesAppliedValue2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesAppliedValue2X3();
    }
}
