/*
 * Turns an entity that runs without end along a unit direction into a two-point segment.
 * Subclasses supply the start and end points for a given length. GetProjectedPoints projects both
 * points through the renderer's transform. Convert draws that segment at length 10000 inside a
 * dashed-line group, while GetPoints projects it at length 1.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor;
using ZenviNor.Primitives;

internal abstract class InfinityEntityConverter : EntityRendererBase
{
    protected abstract Point3D GetEndPoint(CadBaseInfinityEntity entity, float length);

    protected abstract Point3D GetStartPoint(CadBaseInfinityEntity entity, float length);

    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(transform, entity.LineTypeName, entity.LayerName, entity.LineScale, renderer);
        // The path is open (false), so the two projected points give a single segment rather than
        // a closed loop.
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(GetProjectedPoints(entity, renderer, 10000.0f).ToArray(), false);
        group.AddChild(path);
        return group;
    }

    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        return GetProjectedPoints(entity, renderer, 1f);
    }

    private List<Vector3D2> GetProjectedPoints(CadEntityBase entity, CadRenderer renderer, float length)
    {
        Matrix4 matrix = renderer.GetTransform();
        // The cast throws InvalidCastException for any entity that is not a CadBaseInfinityEntity,
        // so only such entities may be routed here.
        CadBaseInfinityEntity infinityEntity = (CadBaseInfinityEntity)entity;
        Vector3D2 start = EntityRendererBase.ProjectPoint(GetStartPoint(infinityEntity, length), matrix, renderer.GetRasterizationQuality());
        Vector3D2 end = EntityRendererBase.ProjectPoint(GetEndPoint(infinityEntity, length), matrix, renderer.GetRasterizationQuality());
        return new List<Vector3D2>()
        {
            start,
            end
        };
    }

    protected Point3D ComputeOffsetVector(CadBaseInfinityEntity entity, float length)
    {
        // Scales the unit direction by length. For example, direction (0, 1, 0) with length 10000
        // gives (0, 10000, 0), which subclasses can add to or subtract from a base point.
        return new Point3D(entity.UnitDirectionVector.X, entity.UnitDirectionVector.Y, entity.UnitDirectionVector.Z) * (double)length;
    }
}
