/*
 * Each GetIfcType call returns a new IFC4X3 IfcResourceObjectSelect4X3 type instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcResourceObjectSelectTypeFactory4X3 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcResourceObjectSelect4X3();
    }
}
