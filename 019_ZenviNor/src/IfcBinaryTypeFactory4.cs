/*
 * Each GetIfcType call returns a new IFC4 IfcBinary4 type instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcBinaryTypeFactory4 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcBinary4();
    }
}
