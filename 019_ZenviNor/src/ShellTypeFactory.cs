/*
 * Creates a new IfcShell4 type object on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ShellTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcShell4(); }
}
