using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Each call yields a fresh IFC4X3 shell select value.
/// </summary>
internal sealed class ShellTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcShell4X3();
    }
}
