/*
 * Gives a construction line two finite endpoints. The first is the stored point moved back by the
 * offset vector, and the second lies twice that vector beyond the first, so the stored point sits
 * midway between them.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

/// <summary>
/// CAD construction line object
/// </summary>
internal sealed class XLineGeometry : InfinityEntityConverter
{
    /// <summary>
    /// Returns the entity name
    /// </summary>  
    /// <returns>Entity name</returns>
    public override CadEntityTypeName GetEntityType() => CadEntityTypeName.XLINE;

    protected override Point3D GetSecondPoint(CadBaseInfinityEntity line, float scale)
    {
        // Example: the point (0,0,0) with an offset of (10,0,0) gives the endpoints (-10,0,0) and
        // (10,0,0).
        return GetFirstPoint(line, scale) + ComputeOffsetVector(line, scale) * 2;
    }

    protected override Point3D GetFirstPoint(CadBaseInfinityEntity line, float scale)
    {
        return new Point3D(line.FirstPoint.X, line.FirstPoint.Y, line.FirstPoint.Z) - ComputeOffsetVector(line, scale);
    }
}
