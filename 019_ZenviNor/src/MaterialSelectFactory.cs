/*
 * Type provider that creates a new IFC4X3 IfcMaterialSelect4X3 on every call.
 */
using ZenviNor.FileFormats.Ifc;
internal sealed class MaterialSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMaterialSelect4X3();
    }
}
