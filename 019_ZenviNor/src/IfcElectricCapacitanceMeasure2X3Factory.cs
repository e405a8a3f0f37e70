/*
 * Returns a new IfcElectricCapacitanceMeasure2X3 type instance each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcElectricCapacitanceMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricCapacitanceMeasure2X3();
    }
}
