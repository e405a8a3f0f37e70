/*
 * Supplies a new IfcSimpleValue4X3 type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class SimpleValueTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcSimpleValue4X3(); }
}
