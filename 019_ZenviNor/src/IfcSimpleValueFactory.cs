/*
 * Provides a new IfcSimpleValue4 type instance each time a type is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaManagement;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class IfcSimpleValueFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSimpleValue4();
    }
}
