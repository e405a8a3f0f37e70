/*
 * Supplies a new IFC4 segment index select value on each GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class SegmentIndexSelectTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)new IfcSegmentIndexSelect4();
    }
}
