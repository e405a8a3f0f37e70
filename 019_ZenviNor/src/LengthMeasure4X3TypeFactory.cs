/*
 * Produces a new IfcLengthMeasure4X3 on every GetIfcType call; nothing is cached.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class LengthMeasure4X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcLengthMeasure4X3();
    }
}
