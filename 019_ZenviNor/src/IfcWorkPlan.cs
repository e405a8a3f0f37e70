/*
 * Returns a new IFC2X3 IfcWorkPlan2X3 entity per GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcWorkPlan : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWorkPlan2X3();
    }
}
