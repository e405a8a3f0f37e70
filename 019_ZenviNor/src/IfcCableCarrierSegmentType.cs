/*
 * Returns a new IFC4 IfcCableCarrierSegmentType4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcCableCarrierSegmentType : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCableCarrierSegmentType4();
    }
}
