using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates <c>IfcBuildingElementPart</c> entities of the IFC2X3 schema.
/// </summary>
internal sealed class IfcBuildingElementPart : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC2X3 entity on every call, never a reused one.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingElementPart2X3();
    }
}
