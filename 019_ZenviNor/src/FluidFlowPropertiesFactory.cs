/*
 * Supplies a new IFC2X3 fluid flow properties entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class FluidFlowPropertiesFactory : IEntityProvider2
{
  /// <summary>Instantiates IfcFluidFlowProperties2X3</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFluidFlowProperties2X3();
  }
}
