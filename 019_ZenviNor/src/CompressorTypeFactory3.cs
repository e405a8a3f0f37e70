/*
 * Supplies a new IFC2X3 compressor type entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CompressorTypeFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCompressorType2X3();
    }
}
