/*
 * Creates a new IFC2X3 two-dimensional axis placement type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2X3Axis2Placement2Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAxis2Placement2X3();
    }
}
