  /*
   * Supplies a new IfcVirtualGridIntersection4 instance on every GetEntity call, through the
   * IEntityProvider2 interface.
   */
  using ZenviNor.FileFormats.Ifc;
  using ZenviNor.FileFormats.Ifc.IFC4.Entities;

  internal sealed class Ifc4VirtualGridIntersectionFactory : IEntityProvider2
  {
    public IIfcEntity GetEntity()
    {
      return new IfcVirtualGridIntersection4();
    }
  }
