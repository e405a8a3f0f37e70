/*
 * Creates a new IfcTextStyleWithBoxCharacteristics2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable disable

internal sealed class TextStyleBoxFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcTextStyleWithBoxCharacteristics2X3();
  }
}
