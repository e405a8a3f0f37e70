/*
 * Returns a new IFC4X3 hatch line distance select type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class HatchLineDistanceSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcHatchLineDistanceSelect4X3();
    }
}
