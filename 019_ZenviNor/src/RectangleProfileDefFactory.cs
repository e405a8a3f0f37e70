using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Returns a new IFC4 rectangle profile definition on every call, so no instance is shared between
/// callers.
/// </summary>
internal sealed class RectangleProfileDefFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRectangleProfileDef4();
    }
}
