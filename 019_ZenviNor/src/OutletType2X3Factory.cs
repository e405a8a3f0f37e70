/*
 * Supplies a new, empty IfcOutletType2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class OutletType2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcOutletType2X3(); }
}
