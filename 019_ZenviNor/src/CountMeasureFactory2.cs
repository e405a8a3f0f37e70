/*
 * Creates a new IFC4X3 count measure value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

sealed class CountMeasureFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcCountMeasure4X3();
    }
}
