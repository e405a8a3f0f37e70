  /*
   * Supplies a new IfcUnitaryEquipmentType2X3 instance on every GetEntity call, through the
   * IEntityProvider2 interface.
   */
  using ZenviNor.FileFormats.Ifc;
  using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

  internal sealed class Ifc2X3UnitaryEquipmentTypeFactory : IEntityProvider2
  {
    public IIfcEntity GetEntity()
    {
      return new IfcUnitaryEquipmentType2X3();
    }
  }
