/*
 * Supplies a new IfcIdentifier4 instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IdentifierTypeFactory3 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcIdentifier4();
    }
}
