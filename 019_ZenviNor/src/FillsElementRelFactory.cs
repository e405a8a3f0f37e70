/*
 * Supplies a new IFC4 fills-element relationship entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class FillsElementRelFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelFillsElement4();
    }
}
