/*
 * Computes ray endpoints for infinity-entity conversion. The start is the entity's FirstPoint
 * regardless of t, and the end adds ComputeOffsetVector, so a start of (1, 2, 0) with offset (3,
 * 0, 0) ends at (4, 2, 0).
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class RayEndPointCalculator : InfinityEntityConverter
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.RAY;
    }

    protected override Point3D GetEndPoint(CadBaseInfinityEntity entity, float t)
    {
        return this.GetStartPoint(entity, t) + this.ComputeOffsetVector(entity, t);
    }

    protected override Point3D GetStartPoint(CadBaseInfinityEntity entity, float t)
    {
        return new Point3D(entity.FirstPoint.X, entity.FirstPoint.Y, entity.FirstPoint.Z);
    }
}
