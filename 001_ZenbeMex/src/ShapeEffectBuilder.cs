/*
 * Renders an effect described by a ShadowFormat2 for a shape group. When aehz() is set, the whole
 * container goes to ImageEffects.RenderOffsetImage at the offset taken from the rotation matrix.
 * Otherwise each geometry shape is inverted against a shared bounding rectangle, drawn either as a
 * soft edge or as a stroke, and paired with a clip path built from its own outline. The color is
 * drawn fully opaque, and its original alpha is applied once to the whole output.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Layout;

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeEffectBuilder : ImageFilterBase
{
    private readonly ShadowFormat2 format;

    internal ShapeEffectBuilder(ShadowFormat2 shadowFormat, FilterContext context)
        : base(context)
    {
        format = shadowFormat;
    }

    #region ImageFilterBase Members

    public override ShapeGroup Filter(ShapeGroup container)
    {
        ColorValue2 color = format.GetFill().fbvb(copt().aehq(), null);
        RotationMatrix ent = new RotationMatrix(format, copt().aehq());

        if (copt().aehz())
        {
            System.Drawing.Point location = new System.Drawing.Point(
                cops(ent.dizv(0)),
                cops(ent.dizw(0)));

            return ImageEffects.RenderOffsetImage(copt(), cops(container),
                cops(format.GetDistance()), color, copu(), location);
        }

        bcu shapesConstructor = new bcu(ent);
        ICollection<DrawingShape> geometryShapes = shapesConstructor.aijr(container, false);

        TransformMatrix mat = new TransformMatrix();
        // The offsets from dizv(0) and dizw(0) become a translation. The bounding rectangle is
        // then grown to hold both the original bounds and the moved bounds.
        mat.elfp((float)ent.dizv(0), (float)ent.dizw(0), MatrixOrder.Prepend);

        RectangleF boundingRect = cops().dtwu(container);
        RectangleF shapeBounds = mat.elfp(boundingRect);
        boundingRect = RectangleF.Union(boundingRect, shapeBounds);

        if (copt().aeht() == NotationForm.FreeForm)
        {
            // FreeForm grows the rectangle by the distance on every side; e.g. a distance of 5
            // turns a 100 by 50 box into 110 by 60, starting 5 units up and to the left.
            float lineWidth = (float)format.GetDistance();
            boundingRect = new RectangleF(boundingRect.X - lineWidth, boundingRect.Y - lineWidth,
                boundingRect.Width + 2 * lineWidth, boundingRect.Height + 2 * lineWidth);
        }

        // Ignore the transparency for the outer shape.
        int wholeAlpha = color.dicf();
        color = new ColorValue2(255, color);

        ShapeGroup outputBase = new ShapeGroup(null);
        foreach (DrawingShape shape in geometryShapes)
        {
            // The clip path is built before the bounding rectangle is added, so it holds only the
            // shape's own figures. With Alternate fill, the added rectangle makes the area around
            // the shape the filled part.
            PathData clippedPath = BuildClipPath(shape, mat);
            PathFigure boundsPath = PathFigure.copg(boundingRect);
            shape.dbye().aeha().Add(boundsPath);
            shape.dbye().aegy(FillMode.Alternate);

            ShapeGroup resultShape;
            if (copt().aeht() == NotationForm.Solid)
            {
                resultShape = ShapeEffects.BuildSoftEdgeShape(shape, format.GetDistance(), color,
                    copt().aehw(), true, copt().aehu());
            }
            else
            {
                shape.dbyc(new SolidFill(color));

                ShapeGroup lineShape = new ShapeGroup(null);
                lineShape.ahsr(shape);

                WrapperNode2 strokedLineShape = new WrapperNode2();
                strokedLineShape.ewyc(cops(format.GetDistance()));
                // The stroke width is the effect distance, and the stroke color carries an alpha
                // of 1.
                strokedLineShape.ewyc(new ColorValue2(1, color));

                resultShape = ((IFilter)new BitmapOverlayFilter(strokedLineShape, copt())).Filter(lineShape);
            }

            ShapeGroup geomContainer = new ShapeGroup(null);
            geomContainer.bcgk(clippedPath);
            geomContainer.ahsr(resultShape);

            outputBase.ahsr(geomContainer);
        }

        // The original alpha is applied once to the combined result; at 255, the output is
        // returned as it is.
        return wholeAlpha != 255 ? ShapeEffects.ScaleShape(outputBase, wholeAlpha, copt().aehw(), copt().aehu()) : outputBase;
    }

    #endregion

    private static PathData BuildClipPath(DrawingShape geometry, TransformMatrix mat)
    {
        TransformMatrix scaleMat = mat.elfv();

        PathData result = new PathData();
        for (int i = 0; i < geometry.dbye().aehc(); i++)
        {
            PathFigure path = geometry.dbye().aeha()[i].copi();

            path.copg(scaleMat);
            result.aeha().Add(path);
        }

        return result;
    }
}
