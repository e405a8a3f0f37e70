/*
 * Supplies a new IfcLightDistributionData2X3 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable disable
internal sealed class LightDistributionDataFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcLightDistributionData2X3();
}
