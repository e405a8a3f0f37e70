/*
 * Acts as a visitor that rebuilds a paint-and-path structure as a GeometryCollection hatch path
 * tied to a source entity, then writes the result back to that entity. SetSource(ImageSource) must
 * come first, because Add2 builds the starting path from the source and both the fill helpers and
 * Commit read it. Add3 opens a figure in currentFigure, SetTarget and the Bezier SetSource append
 * fragments to it, and Remove3 moves it into the path. Remove2 sets a solid, gradient or
 * transparent fill by paint kind, plus an outline tool. TransformPaths and MergePaths adjust the
 * collected figures before Commit stores the path on the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// HatchGraphicsPathConverter
/// </summary>
internal sealed partial class HatchBuilder : VisualNode
{
    /// <summary>
    /// Path being built. It stays null until Add2 or SetHatch runs, and receives a figure only when
    /// that figure is flushed by Remove3 or by the next Add3.
    /// </summary>
    private GeometryCollection hatchPath;
    /// <summary>
    /// Figure under construction. It is null between Remove3 and the next Add3, and both SetTarget
    /// and the Bezier SetSource dereference it, so they need an open figure.
    /// </summary>
    private TableRecordSet currentFigure;

    public GeometryCollection GetHatch()
    {
        return hatchPath;
    }

    protected void SetHatch(GeometryCollection graphicsPath)
    {
        hatchPath = graphicsPath;
    }

    /// <summary>
    /// Stores the source entity that Add2, Commit and every fill method read; call this before any
    /// of them.
    /// </summary>
    public void SetSource(ImageSource cadHatch)
    {
        cadOdaEntity = cadHatch;
    }

    /// <summary>
    /// Ignores its argument and replaces any existing path with one built from the source, so
    /// figures collected before this call are dropped.
    /// </summary>
    public override void Add2(ShapeGroup cadObject)
    {
        hatchPath = SectionHelper.CreateFromSource(cadOdaEntity);
    }

    /// <summary>
    /// Chooses the fill from the paint kind. A null paint, Hatch, and any unlisted kind all end in
    /// a transparent fill.
    /// </summary>
    public override void Remove2(ShapeGroup cadObject)
    {
        if (cadObject.GetPaint() != null)
        {
            var patternType = cadObject.GetPaint().GetKind();
            switch (patternType)
            {
                case BrushType3.Solid:
                    SolidFill solidFill = cadObject.GetPaint() as SolidFill;
                    // The solid fill's bwqz value is used as the ARGB color of the whole path.
                    hatchPath.SetColor(ZenviNor.Color.FromArgb(solidFill.GetShape().bwqz()));
                    break;
                // Textures are not reproduced; ApplyTexture falls back to the transparent fill.
                case BrushType3.Texture:
                    TextureData textureFill = (TextureData)cadObject.GetPaint();
                    ApplyTexture(textureFill);
                    break;
                case BrushType3.LinearGradient:
                    LinearGradientFill linearGradientFill = cadObject.GetPaint() as LinearGradientFill;
                    ApplyLinearGradient(linearGradientFill);
                    break;
                case BrushType3.PathGradient:
                    PathGradientFill pathGradientFill = cadObject.GetPaint() as PathGradientFill;
                    ApplyPathGradient(pathGradientFill);
                    break;
                case BrushType3.Hatch:
                default:
                    ApplyTransparentFill();
                    break;
            }
        }
        else
        {
            ApplyTransparentFill();
        }

        // The outline section runs independently of the fill. Color and width are set only when
        // eqyl of this object is a SolidFill; otherwise the tool is only centered.
        if (cadObject.__n09ddfa621a3ff899c84a3726() != null)
        {
            var textTool = cadOdaEntity.elsy().fhpo(PaintType.Color);
            textTool.SetAlignment(LineAlignment.Center);
            var textStyle = (TintedStyle)textTool.GetColor();
            if (cadObject.__n09ddfa621a3ff899c84a3726().eqyl() is SolidFill fillColor)
            {
                textStyle.SetColor(ZenviNor.Color.FromArgb(fillColor.GetShape().bwqz()));
                // Width is rounded up to a whole number, e.g. 1.2 becomes 2 and 3.0 stays 3.
                textTool.SetWidth((int)Math.Ceiling(cadObject.__n09ddfa621a3ff899c84a3726().eqyb()));
                textStyle.ApplyTintToComponents();
            }
        }
    }

    /// <summary>
    /// Saving the current path
    /// </summary>
    public void Commit()
    {
        // A figure still open in currentFigure is not in hatchPath yet, so it is not saved unless
        // Remove3 ran first.
        SectionHelper.UpdateFromSource(cadOdaEntity, hatchPath, true);
    }

    /// <summary>
    /// Rebuilds the source's linear gradient stops from the brush segments. The wrapper needs at
    /// least two existing stops and two segments, and the brush needs at least one segment, because
    /// stop 0 is adjusted after the loop.
    /// </summary>
    private void ApplyLinearGradient(LinearGradientFill brush)
    {
        GradientFillWrapper linear = cadOdaEntity.elsy().fhpk().blrq();

        // Read before SetStops replaces the array, because afterwards the old stop widths are
        // gone.
        int maxTransperancy = linear.GetStops()[1].GetWidth();
        linear.SetStops(new IPenSettings[brush.GetSegments().Length]);
        for (int i = 0; i < brush.GetSegments().Length; i++)
        {
            FillStyle stop = new FillStyle();
            stop.SetColor(ZenviNor.Color.FromArgb(brush.GetSegments()[i].cofr().bwqz()));
            // Width scales the old maximum by the segment's coft and truncates, e.g. 255 × 0.5 =
            // 127.5 gives 127.
            stop.SetWidth((int)(maxTransperancy * brush.GetSegments()[i].coft()));
            stop.SetDashStyle(50);
            linear.GetStops()[i] = stop;
        }

        // Every stop gets dash style 50 in the loop, then the first one is reset to 0.
        linear.GetStops()[0].SetDashStyle(0);
        linear.SetDash(GradientKind.Linear);
        linear.GetSegments()[0].__n06bb9aad3c8a5d86d5a59873(100.0);
        linear.GetSegments()[1].__n06bb9aad3c8a5d86d5a59873(100.0);
        linear.__n17b51715fdc6762c9feeadf2(true);
        // The gradient angle is copied from the brush. ApplyPathGradient passes a fixed 45.0 to
        // the same call.
        linear.__n0ea19c56a975fae94febee7d(brush.GetAngle());
    }

    /// <summary>
    /// Starts as Radial. When the brush has path data, the shape is chosen from the first figure's
    /// fragment count: more than 4 gives Radial, otherwise Diamond. For example, one four-point
    /// polyline gives 4 fragments and Diamond, while three Bezier segments add 6 and give Radial.
    /// </summary>
    private void ApplyPathGradient(PathGradientFill brush)
    {
        GradientFillWrapper radial = cadOdaEntity.elsy().fhpk().blrq();
        radial.SetDash(GradientKind.Radial);
        int maxTransperancy = radial.GetStops()[1].GetWidth();
        if (brush.GetPathData() != null)
        {
            // A separate converter shares the same source. Its path is used only to count
            // fragments and is then discarded.
            HatchBuilder pathConverter = new HatchBuilder();
            pathConverter.SetSource(cadOdaEntity);
            brush.GetPathData().Visit(pathConverter);
            if (pathConverter.hatchPath.Segments() != null)
            {
                if (pathConverter.hatchPath.Segments()[0].GetFragments().Count > 4)
                {
                    //Ellipse
                    radial.SetDash(GradientKind.Radial);
                }
                else
                {
                    //Diamond
                    radial.SetDash(GradientKind.Diamond);
                }
            }
        }

        // Stops are rebuilt the same way as in ApplyLinearGradient, scaled by the maximum width
        // read before replacement.
        radial.SetStops(new IPenSettings[brush.GetSegments().Length]);
        for (int i = 0; i < brush.GetSegments().Length; i++)
        {
            FillStyle stop = new FillStyle();
            stop.SetColor(ZenviNor.Color.FromArgb(brush.GetSegments()[i].cofr().bwqz()));
            stop.SetWidth((int)(maxTransperancy * brush.GetSegments()[i].coft()));
            stop.SetDashStyle(50);
            radial.GetStops()[i] = stop;
        }

        radial.GetStops()[0].SetDashStyle(0);
        radial.GetSegments()[0].__n06bb9aad3c8a5d86d5a59873(100.0);
        radial.GetSegments()[1].__n06bb9aad3c8a5d86d5a59873(100.0);
        radial.__n17b51715fdc6762c9feeadf2(true);

        // Rotation and the second parameter come from the brush focus point's cudc and cude
        // values.
        radial.SetRotation(brush.GetFocusPoint().cudc());
        radial.__n04f536c9fc30ffda99f6a9df(brush.GetFocusPoint().cude());
        radial.__n0ea19c56a975fae94febee7d(45.0);
        radial.SetSelected(true);
    }

    /// <summary>
    /// Always clears the path color. The source's own fill is cleared too, but only when the source
    /// is a FillStyle3 whose current fill is a TintedStyle. Requires hatchPath to be set.
    /// </summary>
    private void ApplyTransparentFill()
    {
        hatchPath.SetColor(ZenviNor.Color.Transparent);

        var fillStyle = cadOdaEntity as FillStyle3;
        if (fillStyle != null)
        {
            var tintedStyle = fillStyle.CurrentFill() as TintedStyle;
            if (tintedStyle != null)
            {
                tintedStyle.SetColor(ZenviNor.Color.Transparent);
            }
        }
    }

    private void ApplyTexture(TextureData fill)
    {
        ApplyTransparentFill();
    }

    /// <inheritdoc />
    /// <summary>
    /// Sets the start of the figure
    /// </summary>
    public override void Add3(PathGeometry3 figure)
    {
        // A figure never closed by Remove3 is flushed here before the new one starts, so its
        // fragments stay in the path.
        if (currentFigure != null)
        {
            hatchPath.Segments().Add(currentFigure);
        }

        currentFigure = new TableRecordSet();
        currentFigure.SetKind(GroupKind.Default);
        // The closed flag can be set here or again in Remove3, so a figure is closed if either the
        // start or the end call reports it closed.
        if (figure.IsClosed())
        {
            currentFigure.SetIsClosed(true);
        }
    }

    /// <inheritdoc />
    /// <summary>
    /// Closes the opened figure
    /// </summary>
    public override void Remove3(PathGeometry3 figure)
    {
        // Without an open figure this does nothing, so a repeated Remove3 adds nothing twice.
        if (currentFigure != null)
        {
            if (figure.IsClosed())
            {
                currentFigure.SetIsClosed(true);
            }

            hatchPath.Segments().Add(currentFigure);
            currentFigure = null;
        }
    }

    /// <inheritdoc />
    /// <summary>
    /// Draws polyline object
    /// </summary>
    public override void SetTarget(PointSequence3 polyLine)
    {
        // Copied to an array so the last point can be replaced without changing the source
        // polyline.
        Vector3D2[] points = polyLine.GetPoints().ToArray();
        if (points != null)
        {
            if (points.Length > 1)
            {
                // Stays true only when every point has the same X and Y as the first.
                bool flag = true;
                var firstPoint = points[0];
                for (int i = 1; i < points.Length; i++)
                {
                    if (firstPoint.GetX() != points[i].GetX() || firstPoint.GetY() != points[i].GetY())
                    {
                        flag = false;
                        break;
                    }
                }

                // A polyline collapsed to one location gets its last point moved 0.5 along X so
                // the figure has extent, e.g. [(2,3),(2,3)] becomes [(2,3),(2.5,3)]. A single
                // point is left as it is.
                if (flag)
                {
                    points[points.Length - 1] = new Vector3D2(firstPoint.GetX() + 0.5, firstPoint.GetY());
                }
            }
        }

        PointTriple[] pts = new PointTriple[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            pts[i] = new PointTriple(new ZenviNor.PointF((float)points[i].GetX(), (float)points[i].GetY()), true);
        }

        // Needs an open figure from Add3.
        currentFigure.GetFragments().AddRange(pts);
    }

    /// <inheritdoc />
    /// <summary>
    /// Draws bezier curve object
    /// </summary>
    public override void SetSource(BezierSegment cadArc)
    {
        var arc = cadArc.GetCurve();

        // If the start point, both handles and the end point coincide after rounding to two
        // decimals, the curve is stored as two plain points. For example, (1.001,2), (1.004,2),
        // (1.004,2) and (1.0,2) all round to (1,2).
        if (Math.Round(arc.GetStartPoint().GetX(), 2) == Math.Round(arc.GetStartHandle().GetX(), 2) &&
            Math.Round(arc.GetStartPoint().GetY(), 2) == Math.Round(arc.GetStartHandle().GetY(), 2) &&
            Math.Round(arc.GetStartHandle().GetX(), 2) == Math.Round(arc.GetEndHandle().GetX(), 2) &&
            Math.Round(arc.GetStartHandle().GetY(), 2) == Math.Round(arc.GetEndHandle().GetY(), 2) &&
            Math.Round(arc.GetEndHandle().GetX(), 2) == Math.Round(arc.GetEndPoint().GetX(), 2) &&
            Math.Round(arc.GetEndHandle().GetY(), 2) == Math.Round(arc.GetEndPoint().GetY(), 2))
        {
            currentFigure.GetFragments().Add(new PointTriple(new ZenviNor.PointF((float)arc.GetStartPoint().GetX(), (float)arc.GetStartPoint().GetY()), true));
            currentFigure.GetFragments().Add(new PointTriple(new ZenviNor.PointF((float)arc.GetEndPoint().GetX(), (float)arc.GetEndPoint().GetY()), true));
            return;
        }

        // A curve is stored as two triples: start, start, start handle; then end, end handle, end.
        currentFigure.GetFragments().Add(new PointTriple(
            new ZenviNor.PointF((float)arc.GetStartPoint().GetX(), (float)arc.GetStartPoint().GetY()),
            new ZenviNor.PointF((float)arc.GetStartPoint().GetX(), (float)arc.GetStartPoint().GetY()),
            new ZenviNor.PointF((float)arc.GetStartHandle().GetX(), (float)arc.GetStartHandle().GetY()),
            true));
        currentFigure.GetFragments().Add(new PointTriple(
            new ZenviNor.PointF((float)arc.GetEndPoint().GetX(), (float)arc.GetEndPoint().GetY()),
            new ZenviNor.PointF((float)arc.GetEndHandle().GetX(), (float)arc.GetEndHandle().GetY()),
            new ZenviNor.PointF((float)arc.GetEndPoint().GetX(), (float)arc.GetEndPoint().GetY()),
            true));
    }

    /// <summary>
    /// Transforms computed border points to given point coordinate system.
    /// </summary>
    /// <param name="transform">Matrix to transform with</param>
    public void TransformPaths(IEnumerable<Transform2> transform)
    {
        // Each transform is applied in sequence to every figure already in the path. Figures still
        // open are not transformed, and an empty sequence leaves the points unchanged.
        foreach (var ts in transform)
        {
            Transform2 matrix = ts;
            foreach (var fig in hatchPath.Segments())
            {
                TransformFigure(fig, matrix);
            }
        }
    }

    /// <summary>
    /// Transforms computed border points to given point coordinate system.
    /// </summary>
    /// <param name="figure">Figure that holds border points</param>
    /// <param name="tr">Matrix to transform with</param>
    private void TransformFigure(TableRecordSet figure, Transform2 tr)
    {
        // All three points of each fragment go through ayod and are narrowed back to float. The
        // points are independent, so their order here does not matter.
        foreach (var entity in figure.GetFragments())
        {
            Transform2 matrix = tr;
            Vector3D2 entitypoint;
            entitypoint = matrix.ayod(new Vector3D2(entity.GetSecondPoint().X, entity.GetSecondPoint().Y));
            entity.SetSecondPoint(new ZenviNor.PointF((float)entitypoint.GetX(), (float)entitypoint.GetY()));

            entitypoint = matrix.ayod(new Vector3D2(entity.GetFirstPoint().X, entity.GetFirstPoint().Y));
            entity.SetFirstPoint(new ZenviNor.PointF((float)entitypoint.GetX(), (float)entitypoint.GetY()));

            entitypoint = matrix.ayod(new Vector3D2(entity.GetThirdPoint().X, entity.GetThirdPoint().Y));
            entity.SetThirdPoint(new ZenviNor.PointF((float)entitypoint.GetX(), (float)entitypoint.GetY()));
        }
    }

    /// <summary>
    /// Copies cached parts of hatch to our resulting hatch
    /// </summary>
    /// <param name="graphicsPath">Adds the cached path to our current graphics path</param>
    public void MergePaths(GeometryCollection graphicsPath)
    {
        // A null path is ignored. Otherwise its segments are merged into this path's segments,
        // with the source collection given first.
        if (graphicsPath != null)
        {
            var fromHatch = graphicsPath.Segments();
            var resultHatch = this.hatchPath.Segments();
            SectionHelper.MergeGroups(fromHatch, resultHatch);
        }
    }
}
