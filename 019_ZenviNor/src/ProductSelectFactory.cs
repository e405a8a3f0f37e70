/*
 * Returns a new IfcProductSelect4X3 type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


internal sealed class ProductSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcProductSelect4X3();
    }
}
