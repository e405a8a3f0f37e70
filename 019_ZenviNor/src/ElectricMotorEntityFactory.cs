/*
 * Hands out a new IfcElectricMotorType4 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable enable
internal sealed class ElectricMotorEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcElectricMotorType4();
  }
}
