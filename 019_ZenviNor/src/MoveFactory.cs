/// <summary>
/// Creates a new IFC2X3 move entity on every call.
/// </summary>
internal sealed class MoveFactory : IEntityProvider2
{
    /// <summary>
    /// Provides create method.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMove2X3();
}
