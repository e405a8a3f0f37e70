/// <summary>
/// Creates a new, empty IFC2X3 occupant entity on every call.
/// </summary>
internal sealed class OccupantFactory2X3 : IEntityProvider2
{
  public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcOccupant2X3();
  }
}
