using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates new <see cref="IfcStackTerminalType4"/> entities.
/// </summary>
internal sealed class StackTerminalType4Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStackTerminalType4();
    }
}
