/*
 * Supplies a new IFC4 IfcCurvatureMeasure4 type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcCurvatureMeasureTypeFactory4 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcCurvatureMeasure4();
    }
}
