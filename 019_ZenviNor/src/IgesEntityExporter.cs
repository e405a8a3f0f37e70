/*
 * Turns IGES drawables into shape groups and adds them under the root node. Each Accept overload
 * hands its entity to a matching converter. Every converter skips invisible entities and picks one
 * color: the override color first, then the entity's own color, then black. It builds the pen and
 * path geometry and tags the result with the entity's ENTITY_UID in extended data. Curves and
 * polylines turn their line pattern into a dash array measured in line widths. Text either stays a
 * text shape or is traced into glyph outline paths, depending on the text-as-lines setting.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Iges;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.ImageOptions;

/// <summary>
/// Converts IGES drawables into shapes, choosing line patterns and filling
/// depending on the chosen <see cref="ImageOptionsBase"/>.
/// </summary>
internal sealed class IgesEntityExporter : IEntityAcceptor
{
    private VisitableNode2 rootNode;
    private ImageOptionsBase options;
    private CadRasterizationOptions rasterizationOptions;
    private ArgbColor3 overrideColor;
    private IgesImage igesImage;

    /// <summary>
    /// Starts as true and changes only when the options implement ITextAsLinesOptions, so null or
    /// other options always trace text as lines.
    /// </summary>
    private bool isTextAsLines = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="IgesEntityExporter"/> class.
    /// </summary>
    /// <param name="rootNode">Node that receives the shapes</param>
    /// <param name="options">Image format options</param>
    /// <param name="rasterizationOptions">Image rasterization options</param>
    /// <param name="overrideColor">Color that replaces the entity colors</param>
    /// <param name="igesImage">IGES image</param>
    public IgesEntityExporter(VisitableNode2 rootNode, ImageOptionsBase options, CadRasterizationOptions rasterizationOptions, ArgbColor3 overrideColor, IgesImage igesImage)
    {
        this.rootNode = rootNode;
        this.options = options;
        this.rasterizationOptions = rasterizationOptions;
        this.overrideColor = overrideColor;
        this.igesImage = igesImage;
        if (options is ITextAsLinesOptions)
        {
            this.isTextAsLines = (options as ITextAsLinesOptions).TextAsLines;
        }
    }

    private void ConvertBezierCurve(IBezierCurve curve)
    {
        if (curve.Properties.Visible)
        {
            float widthLine;
            float[] dashPattern = null;

            // ParentColor returns null when the entity has no color, which lets the ?? chain fall
            // through to black.
            ArgbColor3 color = overrideColor ?? ParentColor(curve.Properties) ?? ArgbColor3.Black;
            widthLine = (float)curve.Properties.LineThickness;
            // The pen takes the thickness before the zero fallback below, so a zero-width pen
            // keeps width zero. The fallback width only sizes dash lengths and the Phantom pen.
            PenSettings pen = new PenSettings(color, widthLine);
            if (widthLine == 0f)
            {
                // A zero thickness is replaced by half the ratio Item1 / Item2 of the file's pixel
                // multiplier, so dash lengths built from it are not all zero.
                widthLine = (float)(0.5 * (igesImage.igesFile.ToPixelsMultiplier.Item1 / igesImage.igesFile.ToPixelsMultiplier.Item2));
            }
            float widthPoint = widthLine;

            // Dash arrays are given in multiples of the width. For width 2, Dashed is {6,2},
            // DashDot is {6,2,2,2} and Dotted is {2,2}. Phantom becomes a solid pen with the same
            // RGB at alpha 127. Patterns not listed keep the pen unchanged with no dash array.
            switch (curve.Properties.LinePattern)
            {
                case LinePatternPredef.Solid:
                case LinePatternPredef.Custom:
                    pen.SetDashStyle(LineDashStyle.Solid);
                    break;
                case LinePatternPredef.Phantom:
                    pen = new PenSettings(ArgbColor3.FromArgb(127, color.Red2(), color.Green2(), color.Blue2()), widthLine);
                    pen.SetDashStyle(LineDashStyle.Solid);
                    break;
                case LinePatternPredef.DashDot:
                    dashPattern = new[] { 3 * widthPoint, widthPoint, widthPoint, widthPoint };
                    break;
                case LinePatternPredef.Dashed:
                    dashPattern = new[] { 3 * widthPoint, widthPoint };
                    break;
                case LinePatternPredef.Dotted:
                    dashPattern = new[] { widthPoint, widthPoint };
                    break;
            }

            if (dashPattern != null)
            {
                // For PDF output drawn as vectors rather than as a bitmap, zero entries in the
                // dash array are widened before the pattern goes on the pen.
                if (options is PdfOptions && !rasterizationOptions.ContentAsBitmap)
                {
                    FillDashGaps(dashPattern);
                }
                pen.SetDashPattern(dashPattern);
            }

            ShapeGroup group = new ShapeGroup(pen);
            PathGeometry3 path = new PathGeometry3();
            group.AddChild(path);
            // Only X and Y of the first four points are used, so AllPoints needs at least four
            // entries. Z and any further points are ignored.
            Vector3D2 point0 = new Vector3D2(curve.AllPoints[0].X, curve.AllPoints[0].Y);
            Vector3D2 point1 = new Vector3D2(curve.AllPoints[1].X, curve.AllPoints[1].Y);
            Vector3D2 point2 = new Vector3D2(curve.AllPoints[2].X, curve.AllPoints[2].Y);
            Vector3D2 point3 = new Vector3D2(curve.AllPoints[3].X, curve.AllPoints[3].Y);
            path.AddBezierSegments(new[] { point0, point1, point2, point3 });
            // The entity UID travels with the group so later stages can map the shape back to its
            // IGES entity.
            group.GetExtendedData().SetValue("ENTITY_UID", curve.EntityUID);
            rootNode.AddChild(group);
        }
    }

    /// <summary>
    /// Uses the same color, pen and dash logic as the Bezier converter, but builds straight
    /// segments that keep Z.
    /// </summary>
    private void ConvertPolyline(IPolyline polyline)
    {
        if (polyline.Properties.Visible)
        {
            int i;
            float widthLine;
            float[] dashPattern = null;

            var parentColor = ParentColor(polyline.Properties);
            ArgbColor3 color = overrideColor ?? parentColor ?? ArgbColor3.Black;
            widthLine = (float)polyline.Properties.LineThickness;
            PenSettings pen = new PenSettings(color, widthLine);
            if (widthLine == 0f)
            {
                widthLine = (float)(0.5 * (igesImage.igesFile.ToPixelsMultiplier.Item1 / igesImage.igesFile.ToPixelsMultiplier.Item2));
            }
            float widthPoint = widthLine;

            switch (polyline.Properties.LinePattern)
            {
                case LinePatternPredef.Solid:
                case LinePatternPredef.Custom:
                    pen.SetDashStyle(LineDashStyle.Solid);
                    break;
                case LinePatternPredef.Phantom:
                    pen = new PenSettings(ArgbColor3.FromArgb(127, color.Red2(), color.Green2(), color.Blue2()), widthLine);
                    pen.SetDashStyle(LineDashStyle.Solid);
                    break;
                case LinePatternPredef.DashDot:
                    dashPattern = new[] { 3 * widthPoint, widthPoint, widthPoint, widthPoint };
                    break;
                case LinePatternPredef.Dashed:
                    dashPattern = new[] { 3 * widthPoint, widthPoint };
                    break;
                case LinePatternPredef.Dotted:
                    dashPattern = new[] { widthPoint, widthPoint };
                    break;
            }

            if (dashPattern != null)
            {
                if (options is PdfOptions && !rasterizationOptions.ContentAsBitmap)
                {
                    FillDashGaps(dashPattern);
                }
                pen.SetDashPattern(dashPattern);
            }

            ShapeGroup group = new ShapeGroup(pen);
            PathGeometry3 path = new PathGeometry3();
            group.AddChild(path);

            // Joins each point to the next one, so 4 points give 3 lines. No segment closes the
            // last point back to the first.
            for (i = 0; i < polyline.AllPoints.Length - 1; i++)
            {
                Vector3D2 point0 = new Vector3D2(polyline.AllPoints[i].X, polyline.AllPoints[i].Y, polyline.AllPoints[i].Z);
                Vector3D2 point1 = new Vector3D2(polyline.AllPoints[i + 1].X, polyline.AllPoints[i + 1].Y, polyline.AllPoints[i + 1].Z);
                path.AddLine(point0, point1);
            }

            group.GetExtendedData().SetValue("ENTITY_UID", polyline.EntityUID);
            rootNode.AddChild(group);
        }
    }

    /// <summary>
    /// Uses the raw line thickness with no zero fallback and no dash pattern. Besides drawing the
    /// edges, it collects the vertices for compact output.
    /// </summary>
    private void ConvertPolygon(IPolygon polygon)
    {
        if (polygon.Properties.Visible)
        {
            int i;
            var parentColor = ParentColor(polygon.Properties);
            ArgbColor3 color = overrideColor ?? parentColor ?? ArgbColor3.Black;
            var widthLine = (float)polygon.Properties.LineThickness;
            ShapeGroup group = new ShapeGroup(new PenSettings(color, widthLine));
            PathGeometry3 path = new PathGeometry3();
            group.AddChild(path);

            List<Vector3D2> points = new List<Vector3D2>();
            Vector3D2 lastPoint = null;

            // Each pass stores the segment's start point. lastPoint ends as the final vertex, and
            // appending it afterwards makes points hold every vertex in order, for example
            // [p0,p1,p2] for three points.
            for (i = 0; i < polygon.AllPoints.Length - 1; i++)
            {
                Vector3D2 point0 = new Vector3D2(polygon.AllPoints[i].X, polygon.AllPoints[i].Y, polygon.AllPoints[i].Z);
                lastPoint = new Vector3D2(polygon.AllPoints[i + 1].X, polygon.AllPoints[i + 1].Y, polygon.AllPoints[i + 1].Z);
                path.AddLine(point0, lastPoint);
                points.Add(point0);
            }

            points.Add(lastPoint);
            group.GetExtendedData().SetValue("ENTITY_UID", polygon.EntityUID);

            // Compact output attaches the vertex list as an outline item with an empty outline
            // color. OBJ targets also get a solid fill.
            if (options != null && options.IsCompactOutput())
            {
                ColoredItemList outline = new ColoredItemList(points);
                outline.SetOutlineColor(Color.Empty);
                if (options.TargetFormat == FileFormat.OBJ)
                {
                    // With neither an override nor an entity color, the fill is mid grey
                    // (127,127,127) instead of the black default used for the pen.
                    if (overrideColor == null && parentColor == null)
                    {
                        group.SetFill(new SolidFill(new ArgbColor3(127, 127, 127)));
                    }
                    else
                    {
                        group.SetFill(new SolidFill(color));
                    }
                }
                group.ExtraItems.Add(outline);
            }

            rootNode.AddChild(group);
        }
    }

    /// <summary>
    /// Rebuilds the entity's optional RGB color as an ArgbColor3, or returns null when none is set
    /// so callers can fall back.
    /// </summary>
    private ArgbColor3 ParentColor(IDrawableProperties property)
    {
        var entityProperty = property.Color;

        return entityProperty != null ? ArgbColor3.FromRgb(entityProperty.Value.Red, entityProperty.Value.Green, entityProperty.Value.Blue) : null;
    }

    /// <summary>
    /// Measures the baseline vector (origin to end of the bottom line) and the height vector
    /// (origin to upper-left corner). The height becomes the font size, and the baseline direction
    /// becomes the rotation.
    /// </summary>
    private void ConvertText(ITextDrawable textEntity)
    {
        if (textEntity.Properties.Visible)
        {
            ArgbColor3 color = overrideColor ?? ParentColor(textEntity.Properties) ?? ArgbColor3.Black;

            double baseX = textEntity.EndBottomLine.X - textEntity.Origin.X;
            double baseY = textEntity.EndBottomLine.Y - textEntity.Origin.Y;
            double baseLength = Math.Sqrt(Math.Pow(baseX, 2d) + Math.Pow(baseY, 2d));
            double heightX = textEntity.UpperLeft.X - textEntity.Origin.X;
            double heightY = textEntity.UpperLeft.Y - textEntity.Origin.Y;
            double height = Math.Sqrt(Math.Pow(heightX, 2d) + Math.Pow(heightY, 2d));
            // The arcsine of |baseY|/length gives an angle between 0 and π/2, and the branches
            // below move it into the correct quadrant of [0, 2π). For example, baseline (-1,1)
            // gives π/4, then π - π/4 = 3π/4, which is 135°.
            double baseAngle = Math.Asin(Math.Abs(baseY) / baseLength);
            double angle;
            if (baseX >= 0d)
            {
                if (baseY >= 0d)
                {
                    angle = baseAngle;
                }
                else
                {
                    angle = 2 * Math.PI - baseAngle;
                }
            }
            else if (baseY < 0d)
            {
                angle = Math.PI + baseAngle;
            }
            else
            {
                angle = Math.PI - baseAngle;
            }

            float fontSize = (float)height;
            TextFont2 font = FontRegistry2.GetInstance().CreateFont("arial", fontSize, FontStyle3.Regular);
            FloatPoint offset = new FloatPoint(0f, 0f);
            // The text is anchored at the upper-left corner with Y negated. The (1,0,0,-1)
            // transform flips the Y axis back, and the rotation turns by the negated angle in
            // degrees around that anchor, so π/2 becomes -90.
            Vector3D2 position = new Vector3D2(textEntity.UpperLeft.X, -textEntity.UpperLeft.Y);
            TextShape text = new TextShape(font, color, ArgbColor3.WhiteTransparent, position, textEntity.Text, offset, 0f);
            text.SetCurrent(new Transform2(1d, 0d, 0d, -1d, 0d, 0d));
            text.GetCurrent().RotateAt((double)(-(float)(angle * (180.0 / Math.PI))), position);

            // When text is kept as text, it is shifted by one font size along Y and wrapped in its
            // own node. The return skips the outline tracing.
            if (!isTextAsLines)
            {
                text.GetCurrent().Translate(0d, (double)fontSize);
                VisitableNode2 node = new VisitableNode2();
                text.GetExtendedData().SetValue("ENTITY_UID", textEntity.EntityUID);
                node.AddChild(text);
                rootNode.AddChild(node);
                return;
            }

            ShapeGroup group = ConvertTextToLines(text);
            group.GetExtendedData().SetValue("ENTITY_UID", textEntity.EntityUID);
            rootNode.AddChild(group);
        }
    }

    /// <summary>
    /// Traces the text's glyph outlines with a zero-width pen. It bakes the position translation
    /// into the points, cancels each glyph's own vertical offset, then applies the text's flip and
    /// rotation once to the whole group.
    /// </summary>
    private ShapeGroup ConvertTextToLines(TextShape text)
    {
        ShapeGroup glyphs = ShapeGroup.FromText(text.GetText(), text.GetFont(), text.GetLocation(), text.GetBounds(), 1f);
        glyphs.GetPenSettings().SetWidth(0f);
        int i;
        ShapeGroup glyph;
        Transform2 translation = new Transform2();
        translation.Translate(text.GetPosition().GetX(), text.GetPosition().GetY());
        glyphs = TransformGroup(glyphs, translation, text.GetBounds(), text.GetLocation());
        ShapeGroup result = new ShapeGroup();
        for (i = 0; i < glyphs.ChildCount() - 1; i++)
        {
            if (glyphs[i] is ShapeGroup)
            {
                glyph = (ShapeGroup)glyphs[i];
                // Glyphs without a transform get an identity one first, so the appended
                // translation has a matrix to act on.
                if (glyph.GetCurrent() == null)
                {
                    glyph.SetCurrent(new Transform2());
                }
                // Appending a translation by minus OffsetY cancels the glyph's vertical offset
                // after its other transforms.
                glyph.GetCurrent().Translate(0d, -glyph.GetCurrent().GetOffsetY(), MatrixOrder.Append);
                result.AddChild(glyph);
            }
        }
        result.SetCurrent(new Transform2(1d, 0d, 0d, 1d, 0d, 0d));
        Transform2 textTransform = new Transform2(1d, 0d, 0d, 1d, 0d, 0d);
        // The text transform is copied component by component into a new matrix. With no text
        // transform, identity is used and the group stays where it is.
        if (text.GetCurrent() != null)
        {
            textTransform = new Transform2(text.GetCurrent().GetM11(), text.GetCurrent().GetM12(), text.GetCurrent().GetM21(), text.GetCurrent().GetM22(), text.GetCurrent().GetOffsetX(), text.GetCurrent().GetOffsetY());
        }
        result.GetCurrent().Multiply(textTransform, MatrixOrder.Append);
        return result;
    }

    /// <summary>
    /// Rebuilds each glyph with its own transform, followed by the given transform, applied
    /// directly to every point, so the output carries no per-glyph matrix. Children must be
    /// ShapeGroup and their children PathGeometry3, because the casts throw otherwise.
    /// </summary>
    private ShapeGroup TransformGroup(ShapeGroup source, Transform2 transform, PenSettings pen, Brush3 fill)
    {
        ShapeGroup result = new ShapeGroup();
        result.SetPenSettings(pen);
        result.SetFill(fill);
        for (int i = 0; i < source.ChildCount(); i++)
        {
            ShapeGroup sourceGlyph = (ShapeGroup)source[i];
            // A clone is taken so that Multiply does not change the source glyph's transform.
            Transform2 glyphTransform = sourceGlyph.GetCurrent().Clone();
            glyphTransform.Multiply(transform, MatrixOrder.Append);
            ShapeGroup glyph = new ShapeGroup();
            glyph.SetPenSettings(pen);
            glyph.SetFill(fill);
            for (int j = 0; j < sourceGlyph.ChildCount(); j++)
            {
                PathGeometry3 sourcePath = (PathGeometry3)sourceGlyph[j];
                PathGeometry3 path = new PathGeometry3();
                // Every rebuilt path is marked closed, because glyph outlines are closed contours.
                path.SetClosed(true);
                List<Vector3D2> points = new List<Vector3D2>();
                for (int k = 0; k < sourcePath.ChildCount(); k++)
                {
                    if (sourcePath[k] is PointSequence3)
                    {
                        foreach (Vector3D2 point in ((PointSequence3)sourcePath[k]).GetPoints())
                        {
                            points.Add(glyphTransform.TransformPoint(point));
                        }
                    }
                    // Plain points build up a pending run. When a Bezier segment arrives, the run
                    // is ended at the curve's start and emitted as a point sequence if it has at
                    // least two points. Then the curve is emitted with its four transformed
                    // control points, and its end point starts the next run.
                    if (sourcePath[k] is BezierSegment)
                    {
                        BezierSegment segment = (BezierSegment)sourcePath[k];
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetStartPoint()));
                        if (points.Count > 1)
                        {
                            path.AddChild(new PointSequence3(points.ToArray()));
                        }
                        points.Clear();
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetStartPoint()));
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetStartHandle()));
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetEndHandle()));
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetEndPoint()));
                        path.AddChild(new BezierSegment(points.ToArray()));
                        points.Clear();
                        points.Add(glyphTransform.TransformPoint(segment.GetCurve().GetEndPoint()));
                    }
                }
                // Flushes the last pending run. A lone end point left by a trailing Bezier is not
                // emitted.
                if (points.Count > 1)
                {
                    path.AddChild(new PointSequence3(points.ToArray()));
                }
                glyph.AddChild(path);
            }
            result.AddChild(glyph);
        }
        return result;
    }

    /// <summary>
    /// Visitor entry points. Each one only forwards its entity to the matching converter.
    /// </summary>
    public void Accept(IBezierCurve entity)
    {
        ConvertBezierCurve(entity);
    }

    public void Accept(IPolyline entity)
    {
        ConvertPolyline(entity);
    }

    public void Accept(IPolygon entity)
    {
        ConvertPolygon(entity);
    }

    public void Accept(ITextDrawable entity)
    {
        ConvertText(entity);
    }

    /// <summary>
    /// Changes the array in place. It averages the nonzero absolute entries and sets each zero
    /// entry to a tenth of that average. For example, {6,0,2,0} has average 4 and becomes
    /// {6,0.4,2,0.4}. An all-zero array is left unchanged.
    /// </summary>
    internal static void FillDashGaps(float[] dashPattern)
    {
        float avgDashSize = 0;
        int dashElementCount = 0;
        for (int i = 0; i < dashPattern.Length; i++)
        {
            float curDashArrayPoint = Math.Abs(dashPattern[i]);

            const float zeroComparisonEpsilon = float.Epsilon;
            if (curDashArrayPoint > zeroComparisonEpsilon)
            {
                avgDashSize += curDashArrayPoint;
                dashElementCount++;
            }
        }

        if (dashElementCount > 0)
        {
            avgDashSize /= dashElementCount;
            float marginValue = avgDashSize / 10;
            for (int i = 0; i < dashPattern.Length; i++)
            {
                if (Math.Abs(dashPattern[i]) < float.Epsilon)
                {
                    dashPattern[i] = marginValue;
                }
            }
        }
    }
}
