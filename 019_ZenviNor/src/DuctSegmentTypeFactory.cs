/*
 * Supplies a new IFC4 duct segment type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DuctSegmentTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDuctSegmentType4();
    }
}
