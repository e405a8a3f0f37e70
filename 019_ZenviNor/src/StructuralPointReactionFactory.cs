/*
 * Supplies a new IFC2X3 structural point reaction entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class StructuralPointReactionFactory : IEntityProvider2
{
  /// <summary>Instantiates IfcStructuralPointReaction2X3</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStructuralPointReaction2X3();
  }
}
