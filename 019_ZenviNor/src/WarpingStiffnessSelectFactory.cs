/*
 * Supplies a new IFC4X3 warping stiffness select type value on each call to GetIfcType.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class WarpingStiffnessSelectFactory : IIfcTypeProvider
{
  /// <summary>Instantiates IfcWarpingStiffnessSelect4X3</summary>
  public IIfcType GetIfcType()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWarpingStiffnessSelect4X3();
  }
}
