  /*
   * Supplies a new IfcProtectiveDevice4X3 instance on every GetEntity call, through the
   * IEntityProvider2 interface.
   */
  using ZenviNor.FileFormats.Ifc;
  using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

  internal sealed class Ifc4X3ProtectiveDeviceFactory : IEntityProvider2
  {
    public IIfcEntity GetEntity()
    {
      return new IfcProtectiveDevice4X3();
    }
  }
