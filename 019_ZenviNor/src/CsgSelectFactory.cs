/*
 * Creates a fresh IFC4 CSG select type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class CsgSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcCsgSelect4();
    }
}
