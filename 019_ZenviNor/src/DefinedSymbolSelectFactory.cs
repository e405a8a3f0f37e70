using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Each call yields a fresh IFC2X3 defined symbol select value.
/// </summary>
internal sealed class DefinedSymbolSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDefinedSymbolSelect2X3();
    }
}
