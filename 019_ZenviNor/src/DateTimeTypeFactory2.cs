/*
 * Supplies a new IFC4 date-time type instance on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class DateTimeTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDateTime4();
    }
}
