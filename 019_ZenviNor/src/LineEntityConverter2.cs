/*
 * Turns a CAD LINE entity into renderable geometry. The two endpoints are projected through the
 * renderer transform, and a thickness above 0.0001 adds two raised points, making a closed
 * four-point outline. Convert drops lines that are not distinct or whose scaled length is tiny. It
 * then builds a dashed ShapeGroup for the line type and layer, refits the dash pattern to the
 * segment length, applies complex line type decoration and attaches the path. Other methods expose
 * the endpoints as quantized segments or through a caller-supplied matrix, and static helpers
 * build polyline, text and glyph-outline pieces placed by scale, rotation and offsets.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed partial class LineEntityConverter2 : EntityRendererBase, IEntityCollector, ICadEntityHandler
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.LINE;
    }

    /// <summary>
    /// Returns null for lines that would draw nothing. Otherwise the dash pattern is fitted to
    /// points[0] to points[1] before the path is built, and the path is closed only in the
    /// four-point thickness case.
    /// </summary>
    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        CadLine cadLine = (CadLine)entity;
        List<Vector3D2> points = GetPoints(entity, renderer);
        if (!IsDistinct(renderer, points[0], points[1]))
        {
            return null;
        }

        // The tiny-length test runs only when the renderer has a positive length scale.
        if (renderer.LengthScale > 0.0 && IsClosedAt(points, renderer.LengthScale))
        {
            return null;
        }

        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(transform, cadLine.LineTypeName, cadLine.LayerName, cadLine.LineScale, renderer);
        AdjustDashPattern(group, points);
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(points.ToArray(), points.Count == 4);
        CadLineTypeTableObject lineType = DashPatternHelper.GetLineType(cadLine.LineTypeName, cadLine.LayerName, renderer.GetEldeTix());
        ApplyComplexLineType(renderer, lineType, group, transform, points, cadLine.LineScale);
        group.AddChild(path);
        return group;
    }

    /// <summary>
    /// Rescales the line style's dash pattern from the distance between the first two points, so
    /// the pattern ends on a dash boundary. A null or empty pattern, or a zero-length segment,
    /// leaves the style unchanged.
    /// </summary>
    private static void AdjustDashPattern(ShapeGroup group, List<Vector3D2> points)
    {
        if (group.GetLineStyle().GetDashPattern() == null || group.GetLineStyle().GetDashPattern().Length == 0)
        {
            return;
        }

        Vector3D2 direction = points[1] - points[0];
        if (direction.IsZero())
        {
            return;
        }

        double length = System.Math.Sqrt(direction.MagnitudeSquared());
        float patternLength = EnumerableIterators.Sum(group.GetLineStyle().GetDashPattern());
        double repeats = length / (double)patternLength;
        double wholeRepeats = System.Math.Floor(repeats);
        double remainder = (repeats - wholeRepeats) * (double)patternLength;
        float covered = 0f;
        for (int i = 0; i < group.GetLineStyle().GetDashPattern().Length; i++)
        {
            // Finds the entry where the leftover length falls. An even index is a dash, which is
            // counted whole; an odd index is a gap, which is left out.
            if (covered + group.GetLineStyle().GetDashPattern()[i] >= remainder)
            {
                if (i % 2 == 0)
                {
                    covered += group.GetLineStyle().GetDashPattern()[i];
                    break;
                }

                break;
            }

            covered += group.GetLineStyle().GetDashPattern()[i];
        }

        // Example: length 11.5 with pattern [2, 1] gives 3.83 repeats and a remainder of 2.5,
        // which falls in the gap, so covered is 2. The ratio is (3 × 3 + 2) / 11.5 ≈ 0.957.
        float scale = (float)(((float)wholeRepeats * patternLength + covered) / length);
        float[] scaledDashes = DashPatternHelper.ScaleDashes(group.GetLineStyle().GetDashPattern(), scale);
        group.GetLineStyle().SetDashPattern(scaledDashes);
    }

    /// <summary>
    /// Uses the X plus Y distance between the first two points, times scale. The result is true
    /// only when it is strictly positive and below 0.0001, so coincident points return false.
    /// Example: offsets 0.00003 and 0.00002 at scale 1 give 0.00005, which is true.
    /// </summary>
    public override bool IsClosedAt(List<Vector3D2> points, double scale)
    {
        double distance = (System.Math.Abs(points[0].GetX() - points[1].GetX()) + System.Math.Abs(points[0].GetY() - points[1].GetY())) * scale;
        return distance > 0.0 && distance < 0.0001;
    }

    /// <summary>
    /// Points are ordered first, second, raised second, raised first, so with thickness the four
    /// points trace the quad's edges in sequence.
    /// </summary>
    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        CadLine cadLine = (CadLine)entity;
        Matrix4 matrix = renderer.GetTransform();
        List<Vector3D2> points = new List<Vector3D2>
        {
            ProjectPoint(new Point3D(cadLine.FirstPoint.X, cadLine.FirstPoint.Y, cadLine.FirstPoint.Z), matrix, renderer.GetRasterizationQuality()),
            ProjectPoint(new Point3D(cadLine.SecondPoint.X, cadLine.SecondPoint.Y, cadLine.SecondPoint.Z), matrix, renderer.GetRasterizationQuality())
        };
        if (cadLine.Thickness > 0.0001f)
        {
            points.Add(ProjectPoint(new Cad3DPoint(cadLine.SecondPoint.X, cadLine.SecondPoint.Y, cadLine.SecondPoint.Z + cadLine.Thickness), matrix, renderer.GetRasterizationQuality()));
            points.Add(ProjectPoint(new Cad3DPoint(cadLine.FirstPoint.X, cadLine.FirstPoint.Y, cadLine.FirstPoint.Z + cadLine.Thickness), matrix, renderer.GetRasterizationQuality()));
        }

        return points;
    }

    /// <summary>
    /// Unlike GetPoints, this uses the block transform from ViewTransformBuilder with raw
    /// quantization, and returns one two-point segment whatever the thickness.
    /// </summary>
    public override List<Vector3D2[]> GetQuantizedSegments(CadEntityBase entity, CadRenderer renderer)
    {
        CadLine cadLine = (CadLine)entity;
        Matrix4 matrix = ViewTransformBuilder.ComputeBlockTransform(renderer);
        List<Vector3D2[]> segments = new List<Vector3D2[]>();
        segments.Add(new Vector3D2[2]
        {
            PointQuantizer2.QuantizeRaw(new Point3D(cadLine.FirstPoint.X, cadLine.FirstPoint.Y, cadLine.FirstPoint.Z), matrix, null, renderer.GetRasterizationQuality()),
            PointQuantizer2.QuantizeRaw(new Point3D(cadLine.SecondPoint.X, cadLine.SecondPoint.Y, cadLine.SecondPoint.Z), matrix, null, renderer.GetRasterizationQuality())
        });
        return segments;
    }

    /// <summary>
    /// Projects the endpoints with the matrix the caller passes instead of the renderer transform;
    /// thickness is not included.
    /// </summary>
    public List<Vector3D2> CollectEntities(CadEntityBase entity, CadRenderer renderer, Matrix4 matrix, bool flag)
    {
        CadLine cadLine = (CadLine)entity;
        return new List<Vector3D2>
        {
            ProjectPoint(cadLine.FirstPoint, matrix, renderer.GetRasterizationQuality()),
            ProjectPoint(cadLine.SecondPoint, matrix, renderer.GetRasterizationQuality())
        };
    }

    /// <summary>
    /// Produces one entry per mask entry. When values is shorter than mask, zero entries take
    /// defaultValue and nonzero ones consume values in order, so mask [1,0,1] with values [a,b]
    /// gives [a, default, b]; values must then hold one item per nonzero entry. Otherwise the first
    /// mask.Count values are copied and the mask is ignored.
    /// </summary>
    private static List<T> ExpandWithDefaults<T>(List<short> mask, List<T> values, T defaultValue)
    {
        List<T> result = new List<T>();
        int count = mask.Count;
        if (values.Count < count)
        {
            int valueIndex = 0;
            for (int i = 0; i < count; i++)
            {
                if (mask[i] == 0)
                {
                    result.Add(defaultValue);
                    continue;
                }

                result.Add(values[valueIndex]);
                valueIndex++;
            }
        }
        else
        {
            for (int j = 0; j < count; j++)
            {
                result.Add(values[j]);
            }
        }

        return result;
    }

    /// <summary>
    /// Wraps the points in a polyline group with a fresh transform. The transform scales uniformly,
    /// rotates by angle about origin and translates by origin, with the offset translation
    /// prepended rather than appended. The element is then added to target.
    /// </summary>
    internal static void AddPathElement(List<Vector3D2> points, Vector3D2 origin, TransformEntry transform, double scale, double angle, double offsetX, double offsetY, ShapeGroup target)
    {
        ShapeGroup element = PolylineConverter.CreatePolylineEntity(transform, points, null, 0.0);
        element.SetCurrent(new Transform2());
        element.GetCurrent().Scale(scale, scale);
        element.GetCurrent().RotateAt(angle, origin);
        element.GetCurrent().Translate(origin.GetX(), origin.GetY());
        element.GetCurrent().Translate(offsetX, offsetY, MatrixOrder.Prepend);
        target.AddChild(element);
    }

    /// <summary>
    /// Projects each point at High quality through matrix and subtracts origin plus offset, giving
    /// points relative to that combined position.
    /// </summary>
    internal static List<Vector3D2> OffsetPoints(PointSequence source, Vector3D2 origin, Vector3D2 offset, Matrix4 matrix)
    {
        List<Vector3D2> result = new List<Vector3D2>();
        foreach (Vector3D2 item in source.GetPoints())
        {
            Vector3D2 point = ProjectPoint(new Point3D(item.GetX(), item.GetY(), item.GetZ()), matrix, RasterizationQualityValue.High);
            point = point - (origin + offset);
            result.Add(point);
        }

        return result;
    }

    /// <summary>
    /// Composes a matrix from position, Z rotation and X/Y scale, multiplied in that order, and
    /// passes it with fixed alignment options to TextGeometryHelper. The created text shape is
    /// appended to target.
    /// </summary>
    private static void AddTextShape(Vector3D2 position, double angle, double scaleX, double scaleY, CadRenderer renderer, TransformEntry transform, TextLayout5 layout, string text, double height, ShapeGroup target)
    {
        Matrix4 matrix = new Matrix4() * Matrix4.Scaling(position.GetX(), position.GetY(), 0.0) * Matrix4.RotationZ(angle) * Matrix4.Scaling(scaleX, scaleY, 0.0);
        ShapeGroup shape = TextGeometryHelper.CreateTextShape(renderer, transform, layout, text, height, matrix, doNotSetVerticalAlignment: false, 6, horizontalCenterAlignment: false, out var _, null);
        target.AddChild(shape);
    }

    /// <summary>
    /// Lays glyphs left to right. Each decoded glyph's contour points are shifted right by the
    /// running width, and width then grows by the glyph's bounding width plus a quarter of height
    /// as spacing; height 4 with glyph width 3 adds 4. Characters that fail to decode or yield null
    /// add nothing. fonts needs at least two entries.
    /// </summary>
    private static List<PolylineBounds> BuildCharacterOutlines(string text, double height, CadRenderer renderer, LinetypeFile[] fonts, out double width)
    {
        width = 0.0;
        List<PolylineBounds> outlines = new List<PolylineBounds>();
        for (int index = 0; index < text.Length; index++)
        {
            // TryDecodeChar rewrites index, so it decides where decoding resumes before the loop
            // increments.
            if (TextEntityFactory.TryDecodeChar(text, index, height, renderer.GetEldeTix().SpecifiedEncoding, fonts[0], fonts[1], out var glyph, out index) && glyph != null)
            {
                outlines.Add(glyph);
                foreach (PointSequence contour in glyph.GetContours())
                {
                    foreach (Vector3D2 point in contour.GetPoints())
                    {
                        point.SetX(point.GetX() + width);
                    }
                }

                width += glyph.maxPoint.GetX() - glyph.minPoint.GetX() + height * 0.25;
            }
        }

        return outlines;
    }
}
