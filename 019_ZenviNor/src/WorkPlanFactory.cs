/// <summary>
/// Returns a new IFC4X3 work plan entity on each call.
/// </summary>
internal sealed class WorkPlanFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcWorkPlan4X3();
    }
}
