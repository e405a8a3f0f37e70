/*
 * Builds a new IfcTaskTimeRecurring4X3 entity from the IFC4X3 entity set each time GetEntity is
 * called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcTaskTimeRecurringFactory : IEntityProvider2
{
    #region IEntityProvider2 Members

    public IIfcEntity GetEntity()
    {
        return new IfcTaskTimeRecurring4X3();
    }
    #endregion
}
