/*
 * Supplies a new IFC4 absorbed dose measure type object on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class AbsorbedDoseMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAbsorbedDoseMeasure4();
    }
}
