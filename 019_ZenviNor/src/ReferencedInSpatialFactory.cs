/*
 * Creates a new IfcRelReferencedInSpatialStructure4X3 relationship entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class ReferencedInSpatialFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcRelReferencedInSpatialStructure4X3();
  }
}
