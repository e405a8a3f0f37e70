/*
 * Supplies a new IFC4X3 unit type on every request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcUnitFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcUnit4X3();
    }
}
