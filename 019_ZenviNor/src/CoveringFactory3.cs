/// <summary>
/// Entity provider whose GetEntity returns a new IFC4X3 covering entity each call.
/// </summary>
internal sealed class CoveringFactory3 : IEntityProvider2
{
    /// <summary>
    /// Provides create method.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCovering4X3();
    }
}
