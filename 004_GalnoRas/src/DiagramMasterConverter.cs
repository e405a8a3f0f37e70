/*
 * Builds new diagrams that hold masters copied from a source diagram, one page per master, with
 * each page sized to that master's drawn extent. BuildMasterPages does this for every master, and
 * ExtractMasterPage does it for one master chosen by index. Both rely on AddMasterPage, which
 * drops an instance of the master onto a fresh page. FitPageToShape then measures the geometry of
 * that shape and its nested shapes, sizes the page to it, and pins the shape in the middle. A page
 * whose width or height comes out as zero is removed, so the result can have fewer pages than the
 * source has masters.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;

internal sealed class DiagramMasterConverter
{
    public static Diagram BuildMasterPages(Diagram source)
    {
        Diagram result = LoaderFactory2.CreateDiagram();

        // This removes any page the new diagram starts with, so the pages that remain are only the
        // ones made for masters.
        result.Pages.Clear();

        for (int i = 0; i < source.Masters.Count; i++)
        {
            String ln = source.Masters[i].Name;
            // The master must be copied into the result first, because AddShape looks it up by
            // name in the same diagram.
            result.AddMaster(source, ln);
            AddMasterPage(result, ln);
        }

        return result;
    }

    public static Diagram ExtractMasterPage(Diagram source, int masterIndex)
    {
        // masterIndex must be a valid position in source.Masters.
        string masterName = source.Masters[masterIndex].Name;

        Aspose.Diagram.Diagram outputDiagram = LoaderFactory2.CreateDiagram();

        outputDiagram.Pages.Clear();

        outputDiagram.AddMaster(source, masterName);
        AddMasterPage(outputDiagram, masterName);

        return outputDiagram;
    }

    private static void AddMasterPage(Aspose.Diagram.Diagram diagram, string masterName)
    {
        Aspose.Diagram.Page page = new Aspose.Diagram.Page();
        // The page number returned here is how AddShape is told which page receives the master
        // instance.
        int pageNum = diagram.Pages.Add(page);
        long shapeId = diagram.AddShape(0, 0, masterName, pageNum);
        FitPageToShape(page.Shapes.GetShape(shapeId));

        // A zero size means the measured geometry had no extent in that direction, for example no
        // coordinates at all. Such a page is dropped rather than kept empty.
        if (page.PageSheet.PageProps.PageWidth.Value == 0 || page.PageSheet.PageProps.PageHeight.Value == 0)
        {
            diagram.Pages.Remove(page);
        }
    }

    private static void FitPageToShape(Aspose.Diagram.Shape shape)
    {
        shape.SetWidth(shape.XForm.Width.Value);
        shape.SetHeight(shape.XForm.Height.Value);

        // The bounds start inverted so that the first point sets them. If no point is seen, max
        // stays below min and the size falls to 0 further down.
        double minX = double.MaxValue;
        double minY = double.MaxValue;
        double maxX = double.MinValue;
        double maxY = double.MinValue;
        // validPoints is set only by a LineTo and hasArc only by an ArcTo. Together they decide
        // how the shape is pinned at the end.
        bool validPoints = false;
        bool hasArc = false;

        List<Aspose.Diagram.Geom> geoms = CollectGeoms(shape);
        for (int i = 0; i < geoms.Count; i++)
        {
            Aspose.Diagram.Geom geom = geoms[i];
            // The previous point is reset for each geometry, so an ArcTo that comes before any
            // MoveTo or LineTo in the same geometry is skipped.
            double? xForArcPrev = null, yForArcPrev = null;
            for (int j = 0; j < geom.CoordinateCol.Count; j++)
            {
                Aspose.Diagram.Coordinate coord = geom.CoordinateCol[j];
                if (coord is Aspose.Diagram.MoveTo moveTo)
                {
                    xForArcPrev = moveTo.X.Value;
                    yForArcPrev = moveTo.Y.Value;
                    double xR = moveTo.X.Value;
                    double yR = moveTo.Y.Value;
                    minX = Math.Min(minX, xR);
                    minY = Math.Min(minY, yR);
                    maxX = Math.Max(maxX, xR);
                    maxY = Math.Max(maxY, yR);
                }
                else if (coord is Aspose.Diagram.LineTo lineTo)
                {
                    xForArcPrev = lineTo.X.Value;
                    yForArcPrev = lineTo.Y.Value;
                    double xR = lineTo.X.Value;
                    double yR = lineTo.Y.Value;
                    minX = Math.Min(minX, xR);
                    minY = Math.Min(minY, yR);
                    maxX = Math.Max(maxX, xR);
                    maxY = Math.Max(maxY, yR);
                    validPoints = true;
                }
                else if (coord is Aspose.Diagram.ArcTo arcTo && xForArcPrev.HasValue && yForArcPrev.HasValue)
                {
                    // The arc is bounded as a circle of radius |A| centred on the midpoint of its
                    // chord. For example, from (0,0) to (2,0) with A = 1, the centre is (1,0), x
                    // spans 0 to 2 and y spans -1 to 1.
                    double radius = Math.Abs(arcTo.A.Value);
                    double x = arcTo.X.Value;
                    double y = arcTo.Y.Value;
                    double centerX = (xForArcPrev.Value + x) / 2;
                    double centerY = (yForArcPrev.Value + y) / 2;
                    minX = Math.Min(minX, centerX - radius);
                    maxX = Math.Max(maxX, centerX + radius);
                    minY = Math.Min(minY, centerY - radius);
                    maxY = Math.Max(maxY, centerY + radius);
                    xForArcPrev = x;
                    yForArcPrev = y;
                    hasArc = true;
                }
                else if (coord is Aspose.Diagram.EllipticalArcTo eArcTo)
                {
                    // For an elliptical arc, a box of half-size A by B around the end point is
                    // added.
                    double rx = eArcTo.A.Value;
                    double ry = eArcTo.B.Value;
                    double x = eArcTo.X.Value;
                    double y = eArcTo.Y.Value;
                    minX = Math.Min(minX, x - rx);
                    minY = Math.Min(minY, y - ry);
                    maxX = Math.Max(maxX, x + rx);
                    maxY = Math.Max(maxY, y + ry);
                }
            }
        }

        double dx = maxX >= minX ? maxX - minX : 0;
        double dy = maxY >= minY ? maxY - minY : 0;

        // The angle is used in radians. The rotated box is |dx·cos|+|dy·sin| wide and
        // |dx·sin|+|dy·cos| high. For example, dx = 4 and dy = 2 at 90° give width 2 and height 4.
        double angleRad = shape.XForm.Angle.Value;
        double cosValue = Math.Cos(angleRad);
        double sinValue = Math.Sin(angleRad);

        double width = Math.Abs(dx * cosValue) + Math.Abs(dy * sinValue);
        double height = Math.Abs(dx * sinValue) + Math.Abs(dy * cosValue);

        shape.Page.PageSheet.PageProps.PageWidth.Value = width;
        shape.Page.PageSheet.PageProps.PageHeight.Value = height;

        // A shape drawn only with arcs and no LineTo gets its local pin at 0,0. Any other shape is
        // pinned at its centre. Either way, the pin is placed at the page centre below.
        if (hasArc && !validPoints)
        {
            shape.XForm.LocPinX.Value = 0;
            shape.XForm.LocPinY.Value = 0;
        }
        else
        {
            shape.XForm.PinPos = Aspose.Diagram.PinPosValue.Center;
        }

        shape.XForm.PinX.Value = width / 2;
        shape.XForm.PinY.Value = height / 2;
    }

    /// <summary>
    /// Gathers geometry depth first: a shape's own geometries come first, then each child's,
    /// recursively, so group shapes are measured as a whole.
    /// </summary>
    private static List<Aspose.Diagram.Geom> CollectGeoms(Aspose.Diagram.Shape shape)
    {
        List<Aspose.Diagram.Geom> geoms = new List<Aspose.Diagram.Geom>();
        CollectGeoms(shape, geoms);
        return geoms;
    }

    private static void CollectGeoms(Aspose.Diagram.Shape shape, List<Aspose.Diagram.Geom> geoms)
    {
        if (shape.Geoms != null && shape.Geoms.Count > 0)
        {
            foreach (Aspose.Diagram.Geom geom in shape.Geoms)
            {
                geoms.Add(geom);
            }
        }

        if (shape.Shapes != null && shape.Shapes.Count > 0)
        {
            foreach (Aspose.Diagram.Shape child in shape.Shapes)
            {
                CollectGeoms(child, geoms);
            }
        }
    }
}
