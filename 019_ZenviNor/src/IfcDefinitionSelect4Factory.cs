/*
 * Returns a new IfcDefinitionSelect4 type instance on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcDefinitionSelect4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect4();
    }
}
