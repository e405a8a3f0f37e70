/*
 * Supplies a new IFC2X3 symbol style select type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class SymbolStyleSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSymbolStyleSelect2X3();
    }
}
