/*
 * Type provider that creates a new IFC4 IfcPositiveInteger4 on every call.
 */
using ZenviNor.FileFormats.Ifc;
internal sealed class PositiveIntegerFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4();
    }
}
