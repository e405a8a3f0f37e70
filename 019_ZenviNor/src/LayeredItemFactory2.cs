/*
 * Type provider that creates a new IFC4X3 IfcLayeredItem4X3 on every call.
 */
using ZenviNor.FileFormats.Ifc;
internal sealed class LayeredItemFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLayeredItem4X3();
    }
}
