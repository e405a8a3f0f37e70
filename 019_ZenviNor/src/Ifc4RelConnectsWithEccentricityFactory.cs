  /*
   * Supplies a new IfcRelConnectsWithEccentricity4 instance on every GetEntity call, through the
   * IEntityProvider2 interface.
   */
  using ZenviNor.FileFormats.Ifc;
  using ZenviNor.FileFormats.Ifc.IFC4.Entities;

  internal sealed class Ifc4RelConnectsWithEccentricityFactory : IEntityProvider2
  {
    public IIfcEntity GetEntity()
    {
      return new IfcRelConnectsWithEccentricity4();
    }
  }
