/*
 * Provides a new IfcBooleanOperand4X3 instance each time a type is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.SchemaManagement;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
internal sealed class IfcBooleanOperandFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcBooleanOperand4X3();
    }
}
