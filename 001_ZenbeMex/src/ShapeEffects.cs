/*
 * Builds soft-edge effects. Stacked copies of a shape's outline, with shrinking stroke width and
 * rising alpha, give a fade. BuildSoftEdgeShape rescales the fill shape's own transform and builds
 * that fade with opaque color. When the wanted alpha is below 255, it hands the group to
 * ScaleShape, which shrinks it, renders it to bytes through an alpha filter and places the image
 * back at full size. Several helpers change the transforms of the shapes they receive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;

internal static class ShapeEffects
{
    //Creates a border effect/shadow around a shape based on its outline.
    internal static ShapeGroup BuildDashedOutline(DrawingShape outlineEntry, double width, ColorValue2 color)
    {
        DrawingShape shadow;

        ShapeGroup group = new ShapeGroup(null);

        // Each step narrows the stroke by one pixel converted to points; with a lineWidth of 1 and
        // width 3 there are three steps, strokes of width 3, 2 and 1, and a colorIntervalStep of
        // 1/3.
        float lineWidth = UnitConverter.PixelToPoint(1);
        int numberOfSteps = (int)(width / lineWidth);
        // At least one line for tiny border.
        if (numberOfSteps == 0)
        {
            numberOfSteps++;
        }

        double colorIntervalStep = 1.0 / numberOfSteps;

        float currentWidth = (float)width;

        // Alphas are chosen so the stacked result reaches one step, two steps, and so on of the
        // color alpha. For alpha 255 and three steps the strokes get 85, 127 and about 255, so the
        // outer ring shows 85, the next 169 and the innermost full. The loop uses curStep + 2
        // because step 1 is computed here.
        int backgroundAlpha = 0;
        int currentAlpha = AdjustAlpha(colorIntervalStep, color.GetAlpha(), backgroundAlpha);
        backgroundAlpha = SumAlpha(backgroundAlpha, currentAlpha);

        for (int curStep = 0; curStep < numberOfSteps; curStep++)
        {
            // A zero alpha skips drawing, but the width still shrinks for the next step.
            if (currentAlpha != 0)
            {
                shadow = outlineEntry.Clone();
                shadow.SetFill(null);

                if (shadow.GetStroke() == null)
                    shadow.SetStroke(new NodeWriter2(new ColorValue2(currentAlpha, color), currentWidth));
                else
                {
                    shadow.GetStroke().SetFill(new SolidFill(new ColorValue2(currentAlpha, color)));
                    shadow.GetStroke().SetWidth(currentWidth);
                    // A cloned stroke keeps its dash pattern scaled by original width over current
                    // width: an original of 2 and a current of 4 halve each dash.
                    ScaleDashPattern(shadow.GetStroke(), outlineEntry.GetStroke().GetWidth() / currentWidth);
                }

                shadow.GetStroke().SetLineJoin(LineJoin.Round);

                group.AddChild(shadow);
            }

            currentWidth -= lineWidth;
            currentAlpha = AdjustAlpha(colorIntervalStep * (curStep + 2), color.GetAlpha(), backgroundAlpha);
            backgroundAlpha = SumAlpha(backgroundAlpha, currentAlpha);
        }

        return group;
    }

    /// <summary>
    /// Null or empty patterns are left as they are; otherwise every dash is multiplied by the
    /// factor and the style is set to Custom.
    /// </summary>
    private static void ScaleDashPattern(NodeWriter2 strokeObj, float stroGrafFactor)
    {
        if (strokeObj.GetDashPattern() == null || strokeObj.GetDashPattern().Length == 0)
            return;

        float[] newDashes = new float[strokeObj.GetDashPattern().Length];
        for (int i = 0; i < strokeObj.GetDashPattern().Length; i++)
        {
            newDashes[i] = strokeObj.GetDashPattern()[i] * stroGrafFactor;
        }
        strokeObj.SetDashPattern(newDashes);
        strokeObj.SetDashStyle(DashStyle.Custom);
    }

    //Creates a border effect/shadow around a shape based on its fill.
    internal static ShapeGroup BuildSoftEdgeShape(DrawingShape fillEntry, double width, ColorValue2 color, ContextOptions2 shadowEffectiveResolutionValue, bool outer,
        DocumentBase document)
    {
        // A negligible width returns the unchanged fill shape in its own group, with no effect
        // applied.
        if (MathUtil.IsNegligible(width))
        {
            ShapeGroup fillGroup = new ShapeGroup(null);
            fillGroup.AddChild(fillEntry);
            return fillGroup;
        }

        // AdjustFillWidth rescales fillEntry's transform and may shrink the width; alpha shrinks
        // in proportion, so alpha 200 with width 10 cut to 5 becomes 100.
        double recalcWidth = AdjustFillWidth(fillEntry, width, outer);

        int colorAlpha = color.GetAlpha();
        if (recalcWidth < width)
        {
            colorAlpha = (int)(colorAlpha * (recalcWidth / width));
            width = recalcWidth;
        }

        // The outline and fill copies are drawn at full alpha; the target alpha is applied
        // afterward by ScaleShape's raster filter, which runs only when the alpha is not 255.
        color = new ColorValue2(255, color);

        ShapeGroup mask = BuildDashedOutline(fillEntry, width, color);

        if (fillEntry.GetFillFormat().IsOn() && fillEntry.GetFill() != null && !fillEntry.GetFill().IsEmpty())
        {
            // The clone is taken after AdjustFillWidth changed the transform, so the solid copy
            // carries the scaled transform too.
            var line = fillEntry.Clone();

            line.SetStroke(null);

            line.SetFill(new SolidFill(color));

            mask.AddChild(line);
        }

        if (colorAlpha != 255)
            return ScaleShape(mask, colorAlpha, shadowEffectiveResolutionValue, document);
        return mask;
    }

    private static double AdjustFillWidth(DrawingShape fillEntry, double width, bool outer)
    {
        BoundsCalculator recorder = new BoundsCalculator();

        // Bounds come from a deep copy with the stroke removed, so stroke width does not widen
        // them.
        DrawingShape tmp = (DrawingShape)fillEntry.DeepClone(new Dictionary<object, object>());

        tmp.SetStroke(null);

        RectangleF entryRect = recorder.GetBounds(tmp);
        PointF center = GeometryHelper3.GetCenter(entryRect);

        // Maybe we don't have enough information to calculate the center (e.g. empty path)
        float termsDiff = (float)Math.Min(entryRect.Width, entryRect.Height);
        // A zero-size side returns the width unchanged and leaves the transform untouched.
        if (MathUtil.IsZero(termsDiff))
            return width;

        // A width reaching the smaller side is cut to 90% of it: a side of 10 and a width of 12
        // give 9.
        if (termsDiff <= width)
            width = termsDiff * 0.9;

        var halfWidth = (float)width / 2;

        bool fuzz = outer;

        float fuzzFactor = fuzz ? 1 : -1;
        // Outer grows and inner shrinks, by half the width relative to each side. With 100 by 50
        // and width 10, outer gives about 1.053 and 1.111 and inner about 0.947 and 0.889; Max
        // picks 1.111 or 0.947.
        float scaleX = 1 + fuzzFactor * halfWidth / (entryRect.Width - halfWidth);
        float scaleY = 1 + fuzzFactor * halfWidth / (entryRect.Height - halfWidth);

        float scale = Math.Max(scaleX, scaleY);

        TransformMatrix transform = new TransformMatrix();

        // Scales about the center: move it to the origin, scale, move it back, all appended after
        // any existing transform on fillEntry.
        transform.Translate(-center.X, -center.Y, MatrixOrder.Append);
        transform.Scale(scale, scale, MatrixOrder.Append);
        transform.Translate(center.X, center.Y, MatrixOrder.Append);

        if (fillEntry.GetTransform() == null)
            fillEntry.SetTransform(transform);
        else
            fillEntry.GetTransform().Multiply(transform, MatrixOrder.Append);

        return width;
    }

    internal static ShapeGroup ScaleShape(ShapeGroup mask, int alpha, ContextOptions2 shadowEffectiveResolutionValue, DocumentBase document)
    {
        // The factor is the reciprocal of the resolution value as an int: 4 gives 0.25, so the
        // mask renders at a quarter size and RasterizeShape scales the image back by 4.
        float factor = (float)(1.0 / (int)shadowEffectiveResolutionValue);

        if (mask.GetTransform() == null)
            mask.SetTransform(new TransformMatrix());

        mask.GetTransform().Scale(factor, factor, MatrixOrder.Append);

        return RasterizeShape(mask, alpha, 1 / factor, document);
    }

    private static ShapeGroup RasterizeShape(ShapeGroup mask, int alpha, float factor, DocumentBase document)
    {
        RectangleF sourceRect = new BoundsCalculator().GetBounds(mask);

        byte[] bmpData = RenderToBytes(sourceRect, mask, alpha, document);

        // Null bytes, from a zero pixel width or height, give an empty group.
        if (bmpData == null)
            return new ShapeGroup(null);

        ImageInfo2 image = ImageCodecHelper.LoadFromBytes(bmpData);

        SizeF fillSize = new SizeF(image.GetWidth(), image.GetHeight());
        // Centers the image on the source bounds, then multiplies position and size by factor to
        // return to unscaled space: X 10, width 20 and image width 24 give pinX = (10 - 2) *
        // factor.
        float pinX = (sourceRect.X - (fillSize.Width - sourceRect.Width) / 2) * factor;
        float pinY = (sourceRect.Y - (fillSize.Height - sourceRect.Height) / 2) * factor;

        SizeF imageSize = new SizeF(fillSize.Width * factor, fillSize.Height * factor);

        ShapeGroup container = new ShapeGroup(null);

        container.AddChild(new Border3(new PointF(pinX, pinY), imageSize, bmpData));

        return container;
    }

    private static byte[] RenderToBytes(RectangleF sourceRect, ShapeGroup mask, int alpha, DocumentBase document)
    {
        int renderWidth = UnitConverter.PointToPixel(sourceRect.Width);
        int renderHeight = UnitConverter.PointToPixel(sourceRect.Height);

        if (renderWidth == 0 || renderHeight == 0)
            return null;

        //to relocate points to the top left corner
        if (mask.GetTransform() == null)
            mask.SetTransform(new TransformMatrix());
        // Moves the bounds' top-left corner to the origin so the bitmap starting at (0, 0) covers
        // the shape; this also changes the mask's transform as the caller sees it.
        mask.GetTransform().Translate(-sourceRect.X, -sourceRect.Y, MatrixOrder.Append);

        using (Bitmap2 metaGraphics = new Bitmap2(renderWidth, renderHeight))
        {
            using (GraphicsCanvas graphics = new GraphicsCanvas(metaGraphics))
            {
                new GraphicsRenderer(document.GetLayoutSettings().GetFontSettings()).RenderNodeInContext(mask, graphics);
            }

            using (BlockNode imageCore = new BlockNode(metaGraphics))
            {
                imageCore.GetImage().ApplyFilter(ImageFilters.CreateAlphaFilter(alpha));
                imageCore.Commit();

                return imageCore.ToByteArray();
            }
        }
    }

    //Adjusts alpha to produce the desired visible alpha.
    private static int AdjustAlpha(double desiredVisibleAlpha, int sourceAlpha, int backgroundAlpha)
    {
        // Solves bg + a(1 - bg) = desired × source for the layer alpha a in 0 to 1 units, then
        // scales it to 0 to 255; a result below zero or above sourceAlpha is replaced by
        // sourceAlpha.
        double normalizedBackgroundAlpha = backgroundAlpha / 255.0;
        double normalizedSourceAlpha = sourceAlpha / 255.0;
        int result =
            (int)
            (((desiredVisibleAlpha*normalizedSourceAlpha - normalizedBackgroundAlpha) /
              (1.0 - normalizedBackgroundAlpha))*
             255.0);

        if (result < 0 || result > sourceAlpha)
        {
            return sourceAlpha;
        }
        return result;
    }

    //Sums two alpha.
    private static int SumAlpha(int alpha1, int alpha2)
    {
        // Over-compositing, a1 + a2(1 - a1), truncated; 85 and 127 give 169.
        double normalizedAlpha1 = alpha1 / 255.0;
        double normalizedAlpha2 = alpha2 / 255.0;
        return (int)((normalizedAlpha1 + normalizedAlpha2 * (1.0 - normalizedAlpha1)) * 255.0);
    }
}
