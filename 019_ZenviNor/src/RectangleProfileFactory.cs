/// <summary>
/// Creates IfcRectangleProfileDef entities.
/// </summary>
internal sealed class RectangleProfileFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC2X3 instance on every call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRectangleProfileDef2X3();
    }
}
