/*
 * Creates a new IfcDefinitionSelect4X3 type value each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3DefinitionSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDefinitionSelect4X3();
    }
}
