/*
 * Returns a new IFC2X3 volume quantity entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class QuantityVolume2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcQuantityVolume2X3();
    }
}
