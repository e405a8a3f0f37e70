/// <summary>
/// Turns a CAD circle entity into renderable shapes, point lists and polylines. Convert, GetPoints
/// and CollectEntities follow one pattern: they look up a cached ShapeGroup by the entity's
/// ObjectHandle through renderer.GetBounds(). On a miss they tessellate the circle with
/// BuildCirclePoints, wrap the polyline in a PathContext, store it under the same key and apply a
/// transform with TransformExtensions. GetPolylines instead goes through BuildCirclePointArray,
/// which quantizes each point with the renderer's block transform. Subclasses supply the arc angles
/// and the scale factor, and the other virtual hooks have simple defaults that they may override.
/// </summary>
internal abstract class CircleEntityExporter : EntityRendererBase, IEntityCollector, ICadEntityHandler {
    protected abstract void GetArcAngles(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, bool forCollection, out float endAngle, out float startAngle);
    protected abstract float GetScaleFactor(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle);

    public override NodeBase5 Convert(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer, TransformEntry entry) {
        ShapeGroup group;
        System.Collections.Generic.List<Vector3D2> points;
        int index;
        ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle = (ZenviNor.FileFormats.Cad.CadObjects.CadCircle)entity;
        // The entity is skipped when its radius times renderer.elde is positive but below 1e-05.
        // IsClosedAt ignores its point list, so null is passed. A zero or negative scaled radius
        // is not skipped here.
        if (IsClosedAt(null, circle.Radius * renderer.elde)) {
            return null;
        }
        group = null;
        PenSettings pen;
        Brush3 brush;
        Matrix4 transform;
        bool filled;
        PathGeometry3 geometry;
        System.Collections.Generic.List<Vector3D2> markerPoints;
        float[] dashes;
        ColoredItemList markers;
        float dashOffset;
        // The dash pattern comes from the circle's line type, layer and line scale, and it is
        // built into the pen together with the transform entry.
        dashes = GetDashArray(renderer, circle, out dashOffset);
        pen = DashPatternHelper.CreatePenWithDashes(entry, dashes);
        brush = CreateBrush(entry.GetOwner());
        transform = GetTransform(renderer);
        points = new System.Collections.Generic.List<Vector3D2>();
        // A cached group is looked up only when the renderer has a bounds object and the entity
        // has a non-empty handle. The points list is handed to that lookup.
        if (renderer.GetBounds() != null) {
            if (!string.IsNullOrEmpty(entity.ObjectHandle)) {
                group = renderer.GetBounds().avak(entity.ObjectHandle, null, transform, pen, brush, points) as ShapeGroup;
            }
        }
        // On a miss the circle is tessellated unfilled with a newly constructed Matrix4. The
        // renderer transform is applied afterwards by ApplyTransform, not during tessellation.
        if (group == null) {
            filled = false;
            points = BuildCirclePoints(circle, renderer, new Matrix4(), false, filled);
            if (points == null || points.Count == 0) {
                // Null means BuildCirclePoints found the scale factor below double.Epsilon or
                // infinite, so nothing is drawn.
                return null;
            }
            geometry = new PathGeometry3();
            geometry.AddPolyline(points.ToArray());
            PathContext context = new PathContext();
            // The source flags depend only on filled, which is false here, so 393 is combined with
            // 16. CollectEntities uses the filled variant, which combines it with 64.
            context.SetSource((EntityFlags3)(393 | (filled ? 64 : 16)));
            context.SetQuality(renderer.GetRasterizationQuality());
            group = context;
            group.__n19e5a9addd6a0a6ef4851aa5(pen);
            group.AddChild(geometry);
            // The new group is stored under the same key used for the lookup, so later calls for
            // this handle can find it.
            if (renderer.GetBounds() != null && !string.IsNullOrEmpty(entity.ObjectHandle)) {
                renderer.GetBounds().avan(entity.ObjectHandle, group);
            }
            // GetPoints and CollectEntities pass their output list here instead of null and then
            // return that list.
            TransformExtensions.ApplyTransform(group, renderer, transform, null);
        }
        // Markers are added only for POINT entities that have at least one point, and only when
        // GetOptions2 is non-null and its flag is set. After a cache hit, points holds whatever
        // the lookup left in the list.
        if (entity.TypeName == ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.POINT && points.Count > 0 && renderer.GetOptions2() != null && renderer.GetOptions2().__n074c4cfdc857410222f007fc()) {
            markerPoints = new System.Collections.Generic.List<Vector3D2>();
            // The step is Count / 6, so up to about six evenly spaced markers are taken. With 60
            // points the indices are 0, 10, 20 and so on up to 50. With fewer than 6 points the
            // step is 1 and every point is taken.
            for (index = 0; index < points.Count; index += System.Math.Max(1, points.Count / 6)) {
                markerPoints.Add(points[index]);
            }
            markers = new ColoredItemList(markerPoints);
            group.aist.Add(markers);
        }
        // The brush is applied to every returned group, cached or new. CreateBrush returns null
        // unless a subclass overrides it.
        group.__na2028729eeacc9e341b77e27(brush);
        return group;
    }

    /// <summary>
    /// Returns true only for sizes in the open range 0 to 1e-05. The test !(size &gt; 0) also
    /// rejects NaN. For example, 5e-06 gives true, while 0 and 2e-05 give false.
    /// </summary>
    public override bool IsClosedAt(System.Collections.Generic.List<Vector3D2> points, double size) {
        if (!(size > 0d)) {
            return false;
        }
        return size < 1e-05;
    }

    /// <summary>
    /// Receives entry.GetOwner() from Convert.
    /// </summary>
    protected virtual Brush3 CreateBrush(ArgbColor3 color) {
        return null;
    }

    /// <summary>
    /// Returns an empty list for entities that are not circles, and null when tessellation yields
    /// nothing. Otherwise it returns the list that the cache lookup or ApplyTransform was given.
    /// </summary>
    public override System.Collections.Generic.List<Vector3D2> GetPoints(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer) {
        ShapeGroup group = null;
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle = entity as ZenviNor.FileFormats.Cad.CadObjects.CadCircle;
        System.Collections.Generic.List<Vector3D2> arcPoints;
        Matrix4 transform = GetTransform(renderer);
        if (circle == null) {
            return points;
        }
        if (renderer.GetBounds() != null && !string.IsNullOrEmpty(entity.ObjectHandle)) {
            group = renderer.GetBounds().avak(entity.ObjectHandle, null, transform, null, null, points) as ShapeGroup;
        }
        if (group == null) {
            // A fresh list replaces the one handed to the lookup before the group is rebuilt, so
            // only points from ApplyTransform are returned.
            points = new System.Collections.Generic.List<Vector3D2>();
            bool filled = false;
            arcPoints = BuildCirclePoints(circle, renderer, new Matrix4(), false, filled);
            if (arcPoints == null || arcPoints.Count == 0) {
                return null;
            }
            PathGeometry3 geometry = new PathGeometry3();
            geometry.AddPolyline(arcPoints.ToArray());
            PathContext context = new PathContext();
            context.SetSource((EntityFlags3)(393 | (filled ? 64 : 16)));
            context.SetQuality(renderer.GetRasterizationQuality());
            group = context;
            group.AddChild(geometry);
            if (renderer.GetBounds() != null && !string.IsNullOrEmpty(entity.ObjectHandle)) {
                renderer.GetBounds().avan(entity.ObjectHandle, group);
            }
            TransformExtensions.ApplyTransform(group, renderer, transform, points);
        }
        return points;
    }

    /// <summary>
    /// Always returns exactly one entry, and that entry is null when the scale factor is unusable.
    /// A non-null entity that is not a CadCircle makes the cast throw an InvalidCastException.
    /// </summary>
    public override System.Collections.Generic.List<Vector3D2[]> GetPolylines(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer) {
        System.Collections.Generic.List<Vector3D2[]> polylines = new System.Collections.Generic.List<Vector3D2[]>();
        ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle = (ZenviNor.FileFormats.Cad.CadObjects.CadCircle)entity;
        polylines.Add(BuildCirclePointArray(circle, renderer, false));
        return polylines;
    }

    /// <summary>
    /// Works like GetPoints, but it tessellates with forCollection and filled set to true and uses
    /// the caller's transform instead of GetTransform. Its cache key is the handle with a resource
    /// string appended.
    /// </summary>
    public virtual System.Collections.Generic.List<Vector3D2> CollectEntities(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer, Matrix4 transform, bool flag) {
        ShapeGroup group = null;
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle = entity as ZenviNor.FileFormats.Cad.CadObjects.CadCircle;
        if (circle == null) {
            return points;
        }
        if (renderer.GetBounds() != null && !string.IsNullOrEmpty(entity.ObjectHandle)) {
            group = renderer.GetBounds().avak(entity.ObjectHandle + ResourceStrings2.GetString(-923314417), null, transform, null, null, points) as ShapeGroup;
        }
        if (group == null) {
            points = new System.Collections.Generic.List<Vector3D2>();
            System.Collections.Generic.List<Vector3D2> arcPoints;
            bool filled = true;
            arcPoints = BuildCirclePoints(circle, renderer, new Matrix4(), true, filled);
            if (arcPoints == null || arcPoints.Count == 0) {
                return null;
            }
            PathGeometry3 geometry = new PathGeometry3();
            geometry.AddPolyline(arcPoints.ToArray());
            PathContext context = new PathContext();
            context.SetSource((EntityFlags3)(393 | (filled ? 64 : 16)));
            context.SetQuality(renderer.GetRasterizationQuality());
            group = context;
            group.AddChild(geometry);
            if (renderer.GetBounds() != null && !string.IsNullOrEmpty(entity.ObjectHandle)) {
                renderer.GetBounds().avan(entity.ObjectHandle + ResourceStrings2.GetString(-923314417), group);
            }
            TransformExtensions.ApplyTransform(group, renderer, transform, points);
        }
        return points;
    }

    /// <summary>
    /// Gathers the circle parameters from the virtual hooks and passes them to TessellateArc. The
    /// scale factor becomes the radius, and GetRadiusRatio supplies the ratio.
    /// </summary>
    private System.Collections.Generic.List<Vector3D2> BuildCirclePoints(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, CadRenderer renderer, Matrix4 transform, bool forCollection, bool filled) {
        float scale = GetScaleFactor(renderer, circle);
        if (scale < double.Epsilon || float.IsInfinity(scale)) {
            return null;
        }
        float ratio = GetRadiusRatio(renderer, circle);
        float segmentCount, thickness;
        ZenviNor.Primitives.Point3D center, xAxis;
        ZenviNor.ImageOptions.RasterizationQualityValue quality;
        float endAngle, startAngle;
        // The end angle is written to the first out argument and the start angle to the second.
        GetArcAngles(circle, forCollection, out endAngle, out startAngle);
        segmentCount = GetSegmentCount(circle);
        thickness = GetThickness(circle);
        center = GetCircleCenter(circle, renderer);
        xAxis = GetXAxisPoint(circle, scale);
        // Without rasterization options, the arc quality defaults to High.
        quality = renderer.GetRasterizationOptions() == null ? ZenviNor.ImageOptions.RasterizationQualityValue.High : renderer.GetRasterizationOptions().Quality.Arc;
        // The last argument fixes the point quality at High. The matrix is the one passed in, not
        // the renderer's transform.
        return TessellateArc(scale, ratio, center, xAxis, startAngle, endAngle, thickness, quality, transform, segmentCount, circle.ExtrusionDirection, ZenviNor.ImageOptions.RasterizationQualityValue.High);
    }

    /// <summary>
    /// Differs from BuildCirclePoints in that it uses no thickness, normalizes the extrusion
    /// direction and quantizes points with the block transform.
    /// </summary>
    private Vector3D2[] BuildCirclePointArray(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, CadRenderer renderer, bool forCollection) {
        ZenviNor.Primitives.Point3D extrusion;
        float scale = GetScaleFactor(renderer, circle);
        if (scale < double.Epsilon || float.IsInfinity(scale)) {
            return null;
        }
        float ratio = GetRadiusRatio(renderer, circle);
        float segmentCount;
        ZenviNor.Primitives.Point3D center;
        ZenviNor.ImageOptions.RasterizationQualityValue quality;
        ZenviNor.Primitives.Point3D xAxis;
        Matrix4 blockTransform;
        float endAngle, startAngle;
        GetArcAngles(circle, forCollection, out endAngle, out startAngle);
        segmentCount = GetSegmentCount(circle);
        center = GetCircleCenter(circle, renderer);
        quality = renderer.GetRasterizationOptions() == null ? ZenviNor.ImageOptions.RasterizationQualityValue.High : renderer.GetRasterizationOptions().Quality.Arc;
        xAxis = GetXAxisPoint(circle, scale);
        extrusion = new ZenviNor.Primitives.Point3D(circle.ExtrusionDirection.X, circle.ExtrusionDirection.Y, circle.ExtrusionDirection.Z);
        // An extrusion direction whose X, Y and Z magnitudes are each below about 1e-4 counts as
        // missing and becomes +Z. For example, (0, 0, 0) becomes (0, 0, 1).
        if (System.Math.Abs(extrusion.X) < 9.999999747378752e-05 && System.Math.Abs(extrusion.Y) < 9.999999747378752e-05 && System.Math.Abs(extrusion.Z) < 9.999999747378752e-05) {
            extrusion = new ZenviNor.Primitives.Point3D(0d, 0d, 1d, 1d);
        }
        blockTransform = ViewTransformBuilder.ComputeBlockTransform(renderer);
        return TessellateProjectedArc(scale, ratio, center, extrusion, startAngle, endAngle, xAxis, quality, segmentCount, renderer.GetRasterizationQuality(), blockTransform);
    }

    /// <summary>
    /// Tessellates in the arc's local plane with a +Z normal. It then builds one combined matrix
    /// from the caller's transform, the extrusion matrix and a translation by factor, 1 and 1, and
    /// hands that matrix to each point's gjmr call before copying X, Y and Z.
    /// </summary>
    protected virtual System.Collections.Generic.List<Vector3D2> TessellateArc(float radius, float ratio, ZenviNor.Primitives.Point3D center, ZenviNor.Primitives.Point3D xAxis, float startAngle, float endAngle, float thickness, ZenviNor.ImageOptions.RasterizationQualityValue quality, Matrix4 transform, float factor, ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint extrusion, ZenviNor.ImageOptions.RasterizationQualityValue pointQuality) {
        int index;
        ZenviNor.Primitives.Point3D[] arcPoints;
        System.Collections.Generic.List<Vector3D2> result;
        ZenviNor.Primitives.Point3D normal = new ZenviNor.Primitives.Point3D(0d, 0d, 1d, 1d);
        arcPoints = ArcTessellator.TessellateArc(radius, ratio, center, xAxis, normal, startAngle, endAngle, thickness, quality);
        result = new System.Collections.Generic.List<Vector3D2>();
        // With the default segment count of 1, the translation is by 1, 1 and 1.
        Matrix4 matrix = transform * ViewTransformBuilder.CreateExtrusionMatrix(extrusion) * Matrix4.Translation(factor, 1d, 1d);
        for (index = 0; index < arcPoints.Length; index++) {
            arcPoints[index].gjmr(matrix);
            result.Add(new Vector3D2(arcPoints[index].X, arcPoints[index].Y, arcPoints[index].Z));
        }
        return result;
    }

    protected virtual Vector3D2[] TessellateProjectedArc(float radius, float ratio, ZenviNor.Primitives.Point3D center, ZenviNor.Primitives.Point3D extrusion, float startAngle, float endAngle, ZenviNor.Primitives.Point3D xAxis, ZenviNor.ImageOptions.RasterizationQualityValue quality, float factor, ZenviNor.ImageOptions.RasterizationQualityValue pointQuality, Matrix4 blockTransform) {
        // Tessellates with zero thickness and with no X axis or normal arguments.
        ZenviNor.Primitives.Point3D[] arcPoints = ArcTessellator.TessellateArc(radius, ratio, center, startAngle, endAngle, 0f, quality);
        Vector3D2[] result = new Vector3D2[arcPoints.Length];
        Matrix4 matrix = ViewTransformBuilder.CreateExtrusionMatrix(new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(extrusion.X, extrusion.Y, extrusion.Z)) * Matrix4.Translation(factor, 1d, 1d);
        for (int index = 0; index < arcPoints.Length; index++) {
            // Each point is quantized with blockTransform times the extrusion and translation
            // matrix, at pointQuality. BuildCirclePointArray supplies the renderer's rasterization
            // quality for pointQuality.
            result[index] = PointQuantizer2.QuantizeRaw(arcPoints[index], blockTransform * matrix, null, pointQuality);
        }
        return result;
    }

    protected float ComputeCircleAngle(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle) {
        return LineWeightCalculator.GetLineWidth(circle, renderer);
    }

    protected virtual ZenviNor.Primitives.Point3D GetCircleCenter(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, CadRenderer renderer) {
        return new ZenviNor.Primitives.Point3D(circle.CenterPoint.X, circle.CenterPoint.Y, circle.CenterPoint.Z);
    }

    /// <summary>
    /// This value becomes the first translation argument in TessellateArc and
    /// TessellateProjectedArc.
    /// </summary>
    protected virtual int GetSegmentCount(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle) {
        return 1;
    }

    private float[] GetDashArray(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, out float dashOffset) {
        // The helper's out argument overwrites this initial 0.
        dashOffset = 0f;
        return DashPatternHelper.GetDashPattern(circle.LineTypeName, circle.LayerName, circle.LineScale, renderer, out dashOffset);
    }

    protected virtual float[] ApplyDashPattern(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, float offset, float[] dashes) {
        return dashes;
    }

    protected virtual float GetThickness(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle) {
        return 0f;
    }

    /// <summary>
    /// This default ignores scale and always returns the unit X axis.
    /// </summary>
    protected virtual ZenviNor.Primitives.Point3D GetXAxisPoint(ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle, double scale) {
        return new ZenviNor.Primitives.Point3D(1d, 0d, 0d, 1d);
    }

    /// <summary>
    /// By default the ratio equals the scale factor. A scale of 2 therefore tessellates with radius
    /// 2 and ratio 2.
    /// </summary>
    protected virtual float GetRadiusRatio(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadCircle circle) {
        return GetScaleFactor(renderer, circle);
    }

    /// <summary>
    /// Used by Convert and GetPoints. CollectEntities receives its transform as a parameter
    /// instead.
    /// </summary>
    protected virtual Matrix4 GetTransform(CadRenderer renderer) {
        return renderer.GetTransform();
    }
}
