/*
 * Supplies a new IFC2X3 descriptive measure value on each GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class DescriptiveMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)new IfcDescriptiveMeasure2X3();
    }
}
