/*
 * Creates a new IfcCurveFontOrScaledCurveFontSelect4 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcCurveFontOrScaledCurveFontSelectFactory4 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcCurveFontOrScaledCurveFontSelect4();
    }
}
