/*
 * Supplies a fresh IFC2X3 IfcTextAlignment2X3 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class TextAlignmentTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTextAlignment2X3();
    }
}
