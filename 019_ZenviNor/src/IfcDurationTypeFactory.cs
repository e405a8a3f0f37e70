/*
 * Supplies a new IfcDuration4 instance on every request for this IFC type.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcDurationTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDuration4();
    }
}
