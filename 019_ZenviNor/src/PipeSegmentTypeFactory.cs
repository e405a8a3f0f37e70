/*
 * Supplies a new IFC4X3 pipe segment type entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class PipeSegmentTypeFactory : IEntityProvider2
{
  /// <summary>Instantiates IfcPipeSegmentType4X3</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPipeSegmentType4X3();
  }
}
