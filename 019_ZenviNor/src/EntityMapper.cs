/// <summary>
/// Converts a drawing object into a disposable rendering resource by checking its runtime type in a
/// fixed order, where the first match wins. A material becomes an ArcGeometry2 built from its
/// texture and colors. A ColoredArc or AnnotatedRectangle becomes a ShapePath that then gets the
/// shared rotatable-shape settings, and a zero arc width or height is replaced with 1. A point
/// curve becomes a PathGradientBrush built from its shape if there is one, or from its points
/// otherwise, with extra settings for polygons or PointPath3. Regions become raster layers, and
/// color wrappers become path adapters. Any other input, including a rotatable shape of neither
/// subtype, returns null.
/// </summary>
internal static class EntityMapper
{
    public static DisposableResource MapEntity(ScalarBase a)
    {
        DisposableResource result = null;
        if (a is MaterialStyle)
        {
            MaterialStyle material = a as MaterialStyle;
            result = new ArcGeometry2((HatchStyle2)material.GetTexture(), ColorConverter5.ConvertColor(material.GetAmbientColor()), ColorConverter5.ConvertColor(material.GetDiffuseColor()));
        }
        else if (a is RotatableShape2)
        {
            RotatableShape2 shape = a as RotatableShape2;
            ShapePath path = null;
            if (a is ColoredArc)
            {
                ColoredArc arc = a as ColoredArc;
                FloatRect bounds = RectangleConverter2.ConvertRectangleF(arc.GetBounds());
                if (bounds.GetWidth() == 0f) { bounds.SetWidth(1f); }
                if (bounds.GetHeight() == 0f) { bounds.SetHeight(1f); }
                path = new ShapePath(bounds, ColorConverter5.ConvertColor(arc.GetStrokeColor()), ColorConverter5.ConvertColor(arc.GetFillColor()), arc.GetAngle(), arc.GetMirrored());
                path.SetMatrix(CadHandleConverter.Convert(arc.GetLineStyle()));
            }
            else if (a is AnnotatedRectangle)
            {
                AnnotatedRectangle rectangle = a as AnnotatedRectangle;
                path = new ShapePath(RectangleConverter2.ConvertRectangleF(rectangle.GetBounds()), Color2.GetEmpty(), Color2.GetEmpty(), rectangle.GetAngle(), rectangle.GetMirrored());
                path.SetClip(TransformExtensions2.ToTransform(rectangle.GetCachedState()));
            }
            if (path != null)
            {
                path.SetClosed(shape.GetHidden());
                if (shape.HasChanges())
                {
                    path.SetTransform(CadColorConverter.ToRectangle(shape.GetPath()));
                }
                path.SetStyle((WrapMode2)shape.GetBrush());
                result = path;
            }
        }
        else if (a is PointCurveBase)
        {
            PointCurveBase curve = a as PointCurveBase;
            PathGradientBrush brush = null;
            if (curve.GetShape() != null)
            {
                brush = new PathGradientBrush(CadGraphicsConverter.Convert(curve.GetShape()));
            }
            else
            {
                brush = new PathGradientBrush(PointExtensions.ToVectorArray(curve.GetPoints()));
            }
            brush.SetCenterPoint(PointExtensions.ToVector(curve.GetCenter()));
            brush.SetFocusScales(PointExtensions.ToVector(curve.GetOffset()));
            brush.SetPath(CadColorConverter.ToRectangle(curve.GetPath()));
            brush.SetWrapMode((WrapMode2)curve.GetBrush());
            if (a is PolygonShape)
            {
                PolygonShape polygon = a as PolygonShape;
                brush.SetBlend(CadHandleConverter.Convert(polygon.GetStroke()));
                brush.SetCenterColor(ColorConverter5.ConvertColor(polygon.GetColor()));
                brush.SetSurroundColors(ColorConverter5.ConvertColors(polygon.GetColors()));
            }
            else if (a is PointPath3)
            {
                PointPath3 pointPath = a as PointPath3;
                brush.SetInterpolationColors(TransformExtensions2.ToTransform(pointPath.GetMetadata()));
            }
            result = brush;
        }
        else if (a is ClippedRegion)
        {
            ClippedRegion region = a as ClippedRegion;
            RasterLayer layer = new RasterLayer(RasterHelpers.ToRaster(region.Source()), RectangleConverter2.ConvertRectangle(region.ClipRect()), NodeAccessor.GetValueOrNull(region.Palette()));
            layer.SetCommands(CadColorConverter.ToRectangle(region.GetPath()));
            layer.SetTile((WrapMode2)region.GetBrush());
            result = layer;
        }
        else if (a is ColorWrapper)
        {
            result = new PathAdapter(ColorConverter5.ConvertColor((a as ColorWrapper).GetFillColor()));
        }
        return result;
    }
}
