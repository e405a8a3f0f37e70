/*
 * Supplies a new IFC2X3 cable segment type entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CableSegmentTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCableSegmentType2X3();
    }
}
