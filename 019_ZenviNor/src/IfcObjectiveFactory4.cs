/*
 * Supplies a new IFC4 IfcObjective4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcObjectiveFactory4 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcObjective4();
    }
}
