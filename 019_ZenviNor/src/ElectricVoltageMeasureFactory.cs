/*
 * Supplies a new IFC4 electric voltage measure value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ElectricVoltageMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcElectricVoltageMeasure4();
    }
}
