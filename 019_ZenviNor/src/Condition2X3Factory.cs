/*
 * Supplies a new IfcCondition2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Condition2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCondition2X3();
    }
}
