/*
 * Supplies a new IFC4 compressor type entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CompressorTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcCompressorType4();
        return entity;
    }
}
