/// <summary>
/// Creates IfcCircleProfileDef entities.
/// </summary>
internal sealed class CircleProfileFactory : IEntityProvider2
{
    /// <summary>
    /// Each call constructs and returns a new IFC2X3 circle profile definition entity instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCircleProfileDef2X3();
    }
}
