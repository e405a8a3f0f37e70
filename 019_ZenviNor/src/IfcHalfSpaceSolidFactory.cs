/// <summary>
/// Supplies a new IFC2X3 IfcHalfSpaceSolid entity on each call.
/// </summary>
internal sealed class IfcHalfSpaceSolidFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcHalfSpaceSolid2X3();
}
