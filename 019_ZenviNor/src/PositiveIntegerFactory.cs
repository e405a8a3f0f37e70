/*
 * Returns a fresh IfcPositiveInteger4X3 type value from every GetIfcType call through
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class PositiveIntegerFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPositiveInteger4X3();
    }
}
