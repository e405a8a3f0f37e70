using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Supplies a new IFC4X3 performance history entity on each GetEntity call.
/// </summary>
internal sealed class PerformanceHistoryFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPerformanceHistory4X3();
    }
}
