/*
 * Adapts the inherited conversion steps. Preparing an object links a plane-surface node to its CAD
 * plane surface. The default transform comes from the first TransformBlock node found, and falls
 * back to the base computation when there is none.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;

#nullable disable
internal abstract class CadEntityHandlerBase : AcisEntityConverter
{
  protected override void PrepareObject(ValueNode node, CadEntityBase entity)
  {
    // This is an exact type test, so subclasses of PlaneSurfaceEntity are skipped. A matching
    // entity must be a CadPlaneSurface or the cast throws.
    if (node.GetType() != typeof (PlaneSurfaceEntity))
      return;
    PlaneSurfaceEntity surfaceEntity = (PlaneSurfaceEntity) node;
    CadPlaneSurface cadPlaneSurface = (CadPlaneSurface) entity;
    surfaceEntity.SetPlaneSurface(cadPlaneSurface);
  }

  protected override Matrix4 CreateDefaultTransform(Dictionary<int, ValueNode> nodes)
  {
    // Dictionary enumeration order decides which TransformBlock is used when there are several.
    foreach (KeyValuePair<int, ValueNode> keyValuePair in nodes)
    {
      if (keyValuePair.Value is TransformBlock)
      {
        Matrix4 matrix = ((TransformBlock) keyValuePair.Value).ComputeMatrix();
        return matrix;
      }
    }
    return base.CreateDefaultTransform(nodes);
  }
}
