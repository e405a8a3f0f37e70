/*
 * Returns a new IFC4X3 IfcSectionedSpine4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcSectionedSpine : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSectionedSpine4X3();
    }
}
