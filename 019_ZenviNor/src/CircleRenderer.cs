/*
 * Turns an ellipse entity into drawable output by sampling its arc from the start to the end
 * parameter and mapping each sample through the view and world matrices. BuildSurface wraps the
 * mapped points in one polyline inside a new shape group and also records them on the entity.
 * BuildPointLists returns the samples as a single raw point array. Both methods mark the source
 * entity hidden as a side effect.
 */
using System.Collections.Generic;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal sealed class CircleRenderer : PathOrderOptimizer
{
    public override ShapeGroup BuildSurface(ValueNode cadRenderEntity, Dictionary<int, ValueNode> blocks, Matrix4 viewMatrix, Matrix4 worldMatrix, ModelGraph modelGraph, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue quality)
    {
        // The cast throws InvalidCastException if the entity is not a CadEllipse2.
        CadEllipse2 ellipse = (CadEllipse2)cadRenderEntity;
        ShapeGroup result = new ShapeGroup();
        ellipse.SetIsHidden(true);

        // The sampling arguments are identical in both methods, so both produce the same number of
        // points for the same entity.
        Point3D[] points = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 360);
        var arcPoints = new Vector3D2[points.Length];
        ellipse.GetAttributes().Clear();
        for (int i = 0; i < points.Length; i++)
        {
            arcPoints[i] = PointQuantizer2.Quantize(points[i], viewMatrix, worldMatrix, quality);
            // Each quantized point is also stored on the entity's attributes, which hold only the
            // points of the latest call.
            ellipse.GetAttributes().Add(arcPoints[i]);
        }
        PathGeometry3 path = CreatePolyline(arcPoints);
        result.AddChild(path);
        return result;
    }

    public override List<Vector3D2[]> BuildPointLists(ValueNode cadRenderEntity, Dictionary<int, ValueNode> blocks, Matrix4 viewMatrix, Matrix4 worldMatrix, ModelGraph modelGraph, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue quality)
    {
        CadEllipse2 ellipse = (CadEllipse2)cadRenderEntity;
        ellipse.SetIsHidden(true);

        Point3D[] points = ArcTessellator.SampleArcRange(ellipse.GetMajorAxisLength(), ellipse.GetAxisRatio(), ellipse.GetCenter(), ellipse.GetNormalizedMajorAxis(), ellipse.GetNormal(), ellipse.GetStartParameter(), ellipse.GetEndParameter(), 360);
        var arcPoints = new Vector3D2[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            // Uses QuantizeRaw instead of Quantize and leaves the entity's attributes untouched.
            arcPoints[i] = PointQuantizer2.QuantizeRaw(points[i], viewMatrix, worldMatrix, quality);
        }

        // Always a one-element list because the whole arc forms one unbroken run of points.
        return new List<Vector3D2[]>() { arcPoints };
    }
}
