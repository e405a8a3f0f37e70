/*
 * Supplies a new IfcDuctSilencerType2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DuctSilencerType2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDuctSilencerType2X3();
    }
}
