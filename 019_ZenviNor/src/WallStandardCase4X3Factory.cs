/// <summary>
/// Creates a new, empty IFC4X3 standard-case wall entity on every call.
/// </summary>
internal sealed class WallStandardCase4X3Factory : IEntityProvider2
{
  public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcWallStandardCase4X3();
  }
}
