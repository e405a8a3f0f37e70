/*
 * Returns a new IfcPowerMeasure2X3 type value from each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcPowerMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPowerMeasure2X3();
    }
}
