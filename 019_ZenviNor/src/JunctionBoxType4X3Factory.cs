/// <summary>
/// Creates a new, empty IFC4X3 junction box type entity on every call.
/// </summary>
internal sealed class JunctionBoxType4X3Factory : IEntityProvider2
{
  public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcJunctionBoxType4X3();
  }
}
