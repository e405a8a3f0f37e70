/*
 * Supplies a new IFC4 box alignment value on each GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class BoxAlignmentTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)new IfcBoxAlignment4();
    }
}
