/*
 * Each GetIfcType call returns a new IFC2X3 IfcTimeMeasure2X3 type instance.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcTimeMeasureTypeFactory2X3 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcTimeMeasure2X3();
    }
}
