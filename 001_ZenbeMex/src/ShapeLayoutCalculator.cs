using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Computes layout groups, bounds and contour polygons for shapes and registers them in a table
/// keyed by shape.
/// </summary>
internal sealed class ShapeLayoutCalculator : ShapeTrackerBase
{
    //==========================================
    private BoundsCalculator boundsCalculator;
    private readonly MeasureMode measureMode;
    private readonly ry palette;
    private readonly IFormatting formatting;

    //==========================================
    internal ShapeLayoutCalculator(IWarningCallback warningCallback, 
        IDictionary<ShapeBase, hxf> shapeToInfoTable) 
        : this(warningCallback, 0, 0, null, shapeToInfoTable) { }
    //++++++++++
    internal ShapeLayoutCalculator(IWarningCallback warningCallback, MeasureMode measureMode, ry palette, IFormatting formatting, 
        IDictionary<ShapeBase, hxf> shapeToInfoTable) : base(warningCallback, shapeToInfoTable)  
    { 
        this.measureMode = measureMode; this.palette = palette; this.formatting = formatting;
    }

    //------------------------------------------
    internal static GroupShape4 LayoutShape(taf shapeInfo)
    {
        ShapeBase shape = shapeInfo.ecyb();
        IDictionary<ShapeBase, hxf> shapeTable = new Dictionary<ShapeBase, hxf>();
        // The palette stays 0 when the shape does not belong to a Document.
        ry documentPalette = 0;
        if (shape.Document is Document document)
        {
            SaveContext context = document.fdbr(shape.fetu());

            if (context != null)
            {
                ShapeBase parentShape = shape.feue();

                // The flag is forced on only while yfq runs, then the previous value is restored.
                bool previousMode = document.fdcw().aspz();
                document.fdcw().aspy(true);

                context.yfq(parentShape);
                document.fdcw().aspy(previousMode);
            }

            // This is the document's own table, so registrations made here remain in it after the
            // call.
            shapeTable = document.fdcx();
            documentPalette = document.fdcw().asqy();
        }

        ShapeLayoutCalculator calculator = new ShapeLayoutCalculator(shape.Document.WarningCallback, 0, documentPalette, null, shapeTable);
        return calculator.LayoutShapeWithCheck(shapeInfo, true);
    }

    //==========================================
    internal GroupShape4 LayoutShapeWithCheck(taf shapeInfo, bool keepShape)
    {
        ShapeBase shape = shapeInfo.ecyb();
        if (shape == null)
            throw new ArgumentException(jqq.cgza(1247151495));

        // A registered result is returned as is. Measuring happens only on a miss, followed by a
        // second lookup.
        GroupShape4 group = esvi(shapeInfo, true);
        if (group != null)
            return group;

        MeasureShape(shape, shapeInfo);
        group = esvi(shapeInfo, true);
        // With keepShape false, the entry is removed after lookup, so the group is returned but
        // not kept.
        if (!keepShape)
            RemoveShape(shape);

        return group;
    }
    //--- 
    private void MeasureShape(ShapeBase shape, taf shapeInfo)
    {
        IDrawingContext context = CreateDrawingContext();
        hxf info = klf.cjdc(shape, context);

        if (info == null)
        {
            // A shape with no measured info still gets an empty group, so later lookups find an
            // entry.
            info = new hxf(new GroupShape4(null));
        }
        else
        {
            srq.ebdh(info.bvzd());
            info.bvzd(BuildContour(shapeInfo, shape, info));
        }

        // Child shapes met while drawing are registered separately, each with its own box.
        foreach (KeyValuePair<ShapeBase, LayoutNode2> entry in context.GetShapeMap())
        {
            RegisterChild(entry.Key, entry.Value);
        }

        Register(shape, info);
    }

    //-------------------------------
    private IDrawingContext CreateDrawingContext()
    {
        ShapeRenderContext context = new ShapeRenderContext();

        context.SetTheme(new WarningForwarder(warningCallback));
        context.SetLayout(measureMode);
        context.SetPalette(palette);
        context.SetStyleSheet(formatting);

        return context;
    }

    //-------------------------------
    private void RegisterChild(ShapeBase shape, LayoutNode2 box)
    {
        GroupShape4 group = new GroupShape4(null);
        group.bwow(box);

        RectangleF bounds = GetBoundsCalculator().ejfk(group);
        hxf info = new hxf(group);

        // The same rectangle fills both rectangle slots and then becomes the contour, so children
        // get box-shaped contours.
        info.bvzd(bounds);
        info.bvze(bounds);

        info.bvzd(new Polygon(bounds));

        Register(shape, info);
    }
    //-------------------------------
    private Polygon BuildContour(taf shapeInfo, ShapeBase shape, hxf info)
    {
        osi outline = null;
        Polygon contour = null;
        PointF[] points = GetTransformedPoints(shapeInfo, shape, info);

        // The outline is built only when there are no points and ecyf() holds. With neither, the
        // contour is null.
        if (points == null && shapeInfo.ecyf())
            outline = new osi(warningCallback);

        if (outline != null)
        {
            outline.dfmy(info.bvzd(), info.bvzf());
            contour = outline.dfmy();
        }
        else if (points != null)
        {
            contour = new Polygon(points);
        }

        return contour;
    }
    //-------------------------------
    private static PointF[] GetTransformedPoints(taf shapeInfo, ShapeBase shape, hxf info)
    {
        if (shape.fewi() == null)
            return null;

        PointF[] points = shape.fewi();
        RectangleF bounds = GeometryHelper2.PointsBounds(points);

        // Points with empty bounds fall back to the corners of the bvzf() rectangle.
        if (bounds.IsEmpty)
            return GeometryHelper2.RectangleCorners(info.bvzf());

        // The text-area path applies only to unrotated shapes. Filled or stroked shapes fall
        // through to the point transform.
        if (shape.fews() && shape.Rotation == 0)
        {
            BoundsCalculator calculator = new BoundsCalculator(false, true);
            RectangleF textBounds = calculator.ejfk(info.bvzd());
            if (shapeInfo.ecyf() && shape is Shape textShape && textShape.fews() && !textShape.Filled && !textShape.Stroked)
                return GeometryHelper2.RectangleCorners(GetTextArea(textShape, textBounds));
        }

        float width = shape.fevp().Width, height = shape.fevp().Height;
        GroupShape2 group = shape.fexf();
        if (group != null)
        {
            if (group.agyl())
            {
                bounds = group.agyk().czef();
                width = bounds.Width;
            }

            if (group.agyo())
            {
                bounds = group.agyk().czef();
                height = bounds.Height;
            }
        }

        // Points are in a 21600-unit space centered at 10800. With width 216 (scale 0.01) and no
        // rotation, (21600, 0) becomes (10800, −10800), then (108, −108), then (216, 0).
        AffineMatrix matrix = new AffineMatrix();
        const float center = 10800f;
        float scaleX = (float)width / 21600, scaleY = (float)height / 21600;
        matrix.Translate(-center, -center, MatrixOrder.Append);
        matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
        matrix.Rotate((float)shape.Rotation, MatrixOrder.Append);
        matrix.Translate(scaleX * center, scaleY * center, MatrixOrder.Append);
        matrix.TransformPoints(points);

        return points;
    }
    //---
    private static RectangleF GetTextArea(Shape shape, RectangleF textBounds)
    {
        bool isTextContainer = shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.Rectangle;
        float marginLeft = (float)shape.TextBox.InternalMarginLeft, marginTop = (float)shape.TextBox.InternalMarginTop;
        float marginRight = (float)shape.TextBox.InternalMarginRight, marginBottom = (float)shape.TextBox.InternalMarginBottom;

        // Each margin counts once, both here and in the returned width. Width 100, left 10,
        // right 5 gives a width of 85.
        bool marginsFit = marginTop + marginBottom < shape.Height && marginLeft + marginRight < shape.Width;
        if (isTextContainer & marginsFit)
        {
            float spaceBefore = shape.FirstParagraph == null ? 
                0 : (float)shape.FirstParagraph.ParagraphFormat.SpaceBefore;
            float spaceAfter = shape.LastParagraph == null ? 0 : (float)shape.LastParagraph.ParagraphFormat.SpaceAfter;
            // The height is MathUtil.adye of the content height and the space left inside the top
            // and bottom margins.
            float contentHeight = textBounds.Height + spaceBefore + spaceAfter, availableHeight = (float)(shape.Height - marginTop - marginBottom);

            return new RectangleF(
                (float)shape.feuk() + marginLeft, textBounds.Y - marginTop - spaceBefore, (float)(shape.Width - marginRight - marginLeft), 
                MathUtil.adye(contentHeight, availableHeight));
        }

        // Otherwise the whole shape rectangle is used.
        return new RectangleF((float)shape.feuk(), (float)shape.feut(), (float)shape.Width, (float)shape.Height);
    }
    //---

    private BoundsCalculator GetBoundsCalculator()
    {
        // Created on first use and reused for every later child.
        if (boundsCalculator == null)
            boundsCalculator = new BoundsCalculator();

        return boundsCalculator;
    }
}
