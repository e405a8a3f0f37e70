/// <summary>
/// Creates a new, empty IfcBurner4 entity on every call.
/// </summary>
internal sealed class Burner4Factory : IEntityProvider2
{
  public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBurner4();
  }
}
