/*
 * Returns a new IfcSpecularHighlightSelect4 value on every GetIfcType call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcSpecularHighlightSelect4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSpecularHighlightSelect4();
    }
}
