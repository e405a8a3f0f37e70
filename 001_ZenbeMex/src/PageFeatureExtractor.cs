/*
 * Builds a fixed 29-value float feature vector for one bordered region on a page. It records size,
 * fill and outline item counts, edge widths and greyness, a background colour estimated from
 * solid-filled closed figures around the region, fill and outline stroke colours, whether exactly
 * one neighbour sits beside it, and statistics of the text runs inside it. Each feature has a
 * fixed slot given by the order of the writes, so inserting or moving one shifts every later
 * index. A final loop clamps all slots to 0..1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class PageFeatureExtractor
{
    public PageFeatureExtractor()
    {
    }

    internal Tensor<float> ExtractFeatures(ShapeBorderLayout borderLayout, EdgeItemList slidingWindows, EdgeItemList pileWindows, PageLayout2 page, float maxInflateSizeInMm)
    {
        int i;
        Tensor<float> weightVector = new Tensor<float>(29);
        Color textColor;
        int j;
        float height;
        RectangleF bitmapBounds = borderLayout.GetBounds();
        // One unit is added to each side length, and the first features use the ceiling of that.
        height = bitmapBounds.Height + 1f;
        bitmapBounds = borderLayout.GetBounds();
        Color white;
        Tuple<Color, float> tuple;
        float width = bitmapBounds.Width + 1f;
        i = 0;
        // Math.Max makes this at least 0.5: a height of 49.2 becomes 50.2, ceiling 51, 0.051,
        // raised to 0.5, so only heights above about 499 raise the feature.
        weightVector[i++] = Math.Max((float)Math.Ceiling(height) / 1000f, 0.5f);
        weightVector[i++] = height > 100f ? 1f : height / 100f;
        weightVector[i++] = Math.Max((float)Math.Ceiling(width) / 1000f, 0.5f);
        // The height-to-width ratio can exceed 1; the closing clamp caps it.
        weightVector[i++] = (float)Math.Ceiling(height) / (float)Math.Ceiling(width);
        weightVector[i++] = borderLayout.GetFillItems().Count / 20f;
        weightVector[i++] = borderLayout.GetOutlineItems().Count / 20f;
        // Slots 6 to 9 hold the average width of the top, bottom, left and right edges divided by
        // 20, with 0 for a missing edge.
        weightVector[i++] = (float)Math.Ceiling(borderLayout.GetTopEdge()?.GetAverageWidth() ?? 0f) / 20f;
        weightVector[i++] = (float)Math.Ceiling(borderLayout.GetBottomEdge()?.GetAverageWidth() ?? 0f) / 20f;
        weightVector[i++] = (float)Math.Ceiling(borderLayout.GetLeftEdge()?.GetAverageWidth() ?? 0f) / 20f;
        weightVector[i++] = (float)Math.Ceiling(borderLayout.GetRightEdge()?.GetAverageWidth() ?? 0f) / 20f;
        // Slots 10 to 13 hold each edge background's grey level over 256, with 1 for a missing
        // edge.
        weightVector[i++] = borderLayout.GetTopEdge() != null ? bucketAbsoluteBlackAndWhiteness(borderLayout.GetTopEdge().GetBackgroundColor()) / 256f : 1f;
        weightVector[i++] = borderLayout.GetBottomEdge() != null ? bucketAbsoluteBlackAndWhiteness(borderLayout.GetBottomEdge().GetBackgroundColor()) / 256f : 1f;
        weightVector[i++] = borderLayout.GetLeftEdge() != null ? bucketAbsoluteBlackAndWhiteness(borderLayout.GetLeftEdge().GetBackgroundColor()) / 256f : 1f;
        weightVector[i++] = borderLayout.GetRightEdge() != null ? bucketAbsoluteBlackAndWhiteness(borderLayout.GetRightEdge().GetBackgroundColor()) / 256f : 1f;
        white = Color.FromArgb(255, 255, 255);
        // White is the colour assumed outside the picture and the fallback when too little of the
        // surroundings is covered.
        tuple = CalculateBackgroundColor(page, borderLayout.GetBounds(), white, maxInflateSizeInMm);
        Tensor<float> weightVector1 = weightVector;
        int num = i;
        i = num + 1;
        float item2 = tuple.Item2;
        bitmapBounds = borderLayout.GetBounds();
        float single = (float)Math.Ceiling(bitmapBounds.Height);
        bitmapBounds = borderLayout.GetBounds();
        // Slot 14 divides the covered area by the uninflated bounds, while the area was gathered
        // inside inflated bounds, so the ratio can pass 1 before clamping; zero-size bounds with a
        // positive area give infinity, which clamps to 1.
        weightVector1[num] = item2 > 0f ? item2 / (single * (float)Math.Ceiling(bitmapBounds.Width)) : 0f;
        weightVector[i++] = bucketAbsoluteBlackAndWhiteness(tuple.Item1) / 256f;
        // Colour spread is divided by 64 for the background but by 128 for the fill and outline
        // strokes below.
        weightVector[i++] = bucketBlackAndWhiteColorDifference(tuple.Item1) / 64f;
        weightVector[i++] = borderLayout.GetFillItems().GetBlackAndWhiteness();
        textColor = borderLayout.GetFillItems().GetMainStroke(white);
        weightVector[i++] = bucketAbsoluteBlackAndWhiteness(textColor) / 256f;
        weightVector[i++] = bucketBlackAndWhiteColorDifference(textColor) / 128f;
        weightVector[i++] = borderLayout.GetOutlineItems().GetBlackAndWhiteness();
        textColor = borderLayout.GetOutlineItems().GetMainStroke(white);
        weightVector[i++] = bucketAbsoluteBlackAndWhiteness(textColor) / 256f;
        // The outline stroke's spread alone is capped at 0.5.
        weightVector[i++] = Math.Min(bucketBlackAndWhiteColorDifference(textColor) / 128f, 0.5f);
        weightVector[i++] = CalculateContainsElements(borderLayout, slidingWindows, pileWindows, maxInflateSizeInMm) ? 1f : 0f;
        // Slots 24 to 28 are written by CalculateGraphicsStructure starting at the current index.
        CalculateGraphicsStructure(borderLayout, page, weightVector, i);
        for (j = 0; j < weightVector.GetLength(); j++)
        {
            weightVector[j] = GetValueInBounds(weightVector[j], 0f, 1f);
        }
        return weightVector;
    }

    private static int CalculateNumberOfElementsNearbyBounds(ShapeBorderLayout borderLayout, EdgeItemList slidingWindows, EdgeItemList pileWindows, float maxInflateSizeInMm)
    {
        RectangleF bitmapBounds = borderLayout.GetBounds();
        bitmapBounds.Inflate(maxInflateSizeInMm, maxInflateSizeInMm);
        // Sums four GetElementsInRange counts around the inflated rectangle: two on slidingWindows
        // using its left and right sides, two on pileWindows using its top and bottom, each
        // reaching a further maxInflateSizeInMm out.
        return slidingWindows.GetElementsInRange(bitmapBounds.Top, bitmapBounds.Bottom, float.MinValue, bitmapBounds.Left - maxInflateSizeInMm, bitmapBounds.Left, bitmapBounds.Right, 0f).Count + slidingWindows.GetElementsInRange(bitmapBounds.Top, bitmapBounds.Bottom, bitmapBounds.Left, bitmapBounds.Right, bitmapBounds.Right + maxInflateSizeInMm, float.MaxValue, 0f).Count + pileWindows.GetElementsInRange(bitmapBounds.Left, bitmapBounds.Right, float.MinValue, bitmapBounds.Top - maxInflateSizeInMm, bitmapBounds.Top, bitmapBounds.Bottom, 0f).Count + pileWindows.GetElementsInRange(bitmapBounds.Left, bitmapBounds.Right, bitmapBounds.Top, bitmapBounds.Bottom, bitmapBounds.Bottom + maxInflateSizeInMm, float.MaxValue, 0f).Count;
    }

    private static int bucketAbsoluteBlackAndWhiteness(Color color)
    {
        // Integer mean of the channels, 0 to 255; (255, 128, 0) gives 383 / 3 = 127.
        return (color.R + color.G + color.B) / 3;
    }

    /// <summary>
    /// Returns the largest pairwise channel difference: for (200, 100, 150) the pairs give 100, 50
    /// and 50, so 100.
    /// </summary>
    private static int bucketBlackAndWhiteColorDifference(Color color)
    {
        int num = Math.Abs(color.R - color.G);
        int num1 = Math.Abs(color.G - color.B);
        int num2 = Math.Abs(color.R - color.B);
        if (num1 > num)
        {
            num = num1;
        }
        if (num <= num2)
        {
            return num2;
        }
        return num;
    }

    private static Tuple<Color, float> CalculateBackgroundColor(PageLayout2 page, RectangleF pictureBounds, Color pictureExteriorColor, float maxInflateSizeInMm)
    {
        float width;
        SolidFill solidFill;
        Color color = pictureExteriorColor;
        width = 0f;
        // RectangleF is a struct, so inflating this copy doesn't touch the caller's bounds; each
        // side moves out by maxInflateSizeInMm.
        pictureBounds.Inflate(maxInflateSizeInMm, maxInflateSizeInMm);
        foreach (ShapeItem value in page.GetImages())
        {
            solidFill = (object)value.GetShape().GetFill() as SolidFill;
            if (solidFill == null)
            {
                continue;
            }
            // Alpha is dropped, so the blended colour is opaque.
            Color color1 = Color.FromArgb(solidFill.GetColor().GetRed(), solidFill.GetColor().GetGreen(), solidFill.GetColor().GetBlue());
            foreach (PathFigure figure in value.GetShape().GetPath().GetFigures())
            {
                if (!figure.IsClosed())
                {
                    continue;
                }
                RectangleF bounds = GeometryHelpers.GetPathBounds(figure);
                float size = bounds.Width * bounds.Height;
                // Only closed figures with positive area lying wholly inside the inflated bounds
                // count; width accumulates their total area and serves as the weight of the colour
                // blended so far.
                if (size > 0f && pictureBounds.Contains(bounds))
                {
                    color = GeometryHelpers.BlendColors(color, (double)width, color1, (double)size);
                    width += size;
                }
            }
        }
        // Below 2% coverage the exterior colour is returned: inflated bounds of 100 by 50 need 100
        // units of area, so 80 gives back white, though the area is still reported.
        float single = 0.02f * ((float)Math.Ceiling(pictureBounds.Height) * (float)Math.Ceiling(pictureBounds.Width));
        return new Tuple<Color, float>((width < single ? pictureExteriorColor : color), width);
    }

    private static float GetValueInBounds(float value, float low, float high)
    {
        if (value < low)
        {
            return low;
        }
        if (value > high)
        {
            return high;
        }
        return value;
    }

    private static bool CalculateContainsElements(ShapeBorderLayout borderLayout, EdgeItemList slidingWindows, EdgeItemList pileWindows, float maxInflateSizeInMm)
    {
        // More than one fill and outline item in total rules the region out before any neighbour
        // is counted.
        if (borderLayout.GetFillItems().Count + borderLayout.GetOutlineItems().Count > 1)
        {
            return false;
        }
        // True only when exactly one nearby element is found.
        return PageFeatureExtractor.CalculateNumberOfElementsNearbyBounds(borderLayout, slidingWindows, pileWindows, maxInflateSizeInMm) == 1;
    }

    private void CalculateGraphicsStructure(ShapeBorderLayout borderLayout, PageLayout2 page, Tensor<float> weightVector, int startIndex)
    {
        List<RectangleF> rectangleFs;
        int num;
        float averageWidth;
        int num1;
        int num3 = 0;
        rectangleFs = new List<RectangleF>();
        averageWidth = 0f;
        foreach (Item2 textAtom in page.GetTextRuns())
        {
            RectangleF bounds = textAtom.GetBounds();
            // Runs with no height borrow it from their sum rectangle before being tested against
            // the region.
            if (bounds.Height <= 0f)
            {
                RectangleF sumRectangle = textAtom.GetSumRectangle();
                bounds.Height = sumRectangle.Height;
            }
            RectangleF rectangleF = RectangleF.Intersect(borderLayout.GetBounds(), bounds);
            if (rectangleF.IsEmpty)
            {
                continue;
            }
            // A run only partly inside the region is counted as crossing its border only when more
            // than 1 unit of its height lies outside; smaller overhangs are ignored.
            if (Math.Abs(bounds.Width * bounds.Height - rectangleF.Width * rectangleF.Height) >= 0.001f)
            {
                if (bounds.Height - rectangleF.Height <= 1f)
                {
                    continue;
                }
                num3++;
                continue;
            }
            // Runs wholly inside are kept for the pairwise checks, and their average widths are
            // summed.
            rectangleFs.Add(bounds);
            averageWidth += textAtom.GetBoundingMinimumTable().GetAverageWidth();
        }
        num = 0;
        num1 = 0;
        for (int i = 0; i < rectangleFs.Count; i++)
        {
            RectangleF item = rectangleFs[i];
            for (int j = i + 1; j < rectangleFs.Count; j++)
            {
                RectangleF rectangleF1 = rectangleFs[j];
                if (FloatComparer.RangesIntersect((double)item.Left, (double)item.Right, (double)rectangleF1.Left, (double)rectangleF1.Right))
                {
                    num++;
                }
                if (!FloatComparer.RangesIntersect((double)item.Top, (double)item.Bottom, (double)rectangleF1.Top, (double)rectangleF1.Bottom))
                {
                    continue;
                }
                num1++;
            }
        }
        // Each overlapping pair is counted for both of its runs, so the doubled counts divided by
        // the run count give average overlaps per run; with 3 runs and 2 horizontally overlapping
        // pairs, 4 / 3 = 1 in integer division.
        num = num * 2;
        num1 = num1 * 2;
        // With one run the sums need no division, and with none every value stays 0.
        if (rectangleFs.Count > 1)
        {
            averageWidth = averageWidth / (float)rectangleFs.Count;
            num = num / rectangleFs.Count;
            num1 = num1 / rectangleFs.Count;
        }
        weightVector[startIndex++] = averageWidth / 50f;
        weightVector[startIndex++] = (float)num3 / 10f;
        weightVector[startIndex++] = (float)rectangleFs.Count / 100f;
        // Vertical overlaps count only a quarter against horizontal ones in this slot.
        weightVector[startIndex++] = (float)Math.Max(num, num1 / 4) / 30f;
        // This last slot is index 28, so the vector's 29 entries are all written.
        weightVector[startIndex] = (float)num1 / 15f;
    }
}
