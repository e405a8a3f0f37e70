/*
 * Reads a byte array into a glyph model and replaces each glyph's curved contours with flattened
 * ones. It then recomputes each glyph's values from its bounds, fixes some model-wide entries and
 * writes the model back to bytes. ConvertPath runs these steps; NormalizeModel does the per-glyph
 * pass through FlattenContours, which drops empty contours.
 */
using System;
using System.Collections.Generic;

internal static class OutlineConverter
{
    public static byte[] ConvertPath(byte[] image)
    {
        DocumentReader2 reader = new DocumentReader2();
        FontModel obj = OutlineConverter.NormalizeModel(reader.Read(image));
        OpenTypeFontWriter writer = new OpenTypeFontWriter();
        return writer.Build(obj);
    }

    private static FontModel NormalizeModel(FontModel imageRaster)
    {
        foreach (PolylineSettings glyph in imageRaster.GetGlyphs())
        {
            glyph.SetSegments(OutlineConverter.FlattenContours(glyph.GetSegments()));
            Margins3? bounds = BoundsCalculator6.UnionBounds(glyph.GetSegments());
            if (bounds != null)
            {
                // Each value is rounded to 5 decimals: left, left + right, top and top + bottom.
                // The ratio copies the rounded left.
                glyph.SetTolerance(Math.Round(bounds.Value.GetLeft(), 5));
                glyph.SetSpacing(Math.Round(bounds.Value.GetLeft() + bounds.Value.GetRight(), 5));
                glyph.SetOffset(Math.Round(bounds.Value.GetTop(), 5));
                glyph.SetWeight(Math.Round(bounds.Value.GetTop() + bounds.Value.GetBottom(), 5));
                glyph.SetRatio(glyph.GetTolerance());
            }
            else
            {
                glyph.SetTolerance(0.0);
                glyph.SetSpacing(0.0);
                glyph.SetOffset(0.0);
                glyph.SetWeight(0.0);
                glyph.SetRatio(0L);
            }
        }
        imageRaster.SetScale(1.0);
        imageRaster[ResourceStrings2.GetString(-923530721)][ResourceStrings2.GetString(-923391652)] = 1.0;
        // The stored value is unboxed as ushort, so any other stored type throws
        // InvalidCastException. Above 1 gives 2, otherwise 1.
        imageRaster[ResourceStrings2.GetString(-923530721)][ResourceStrings2.GetString(-923525833)] = (ushort)imageRaster[ResourceStrings2.GetString(-923530721)][ResourceStrings2.GetString(-923525832)] > 1 ? (ushort)2 : (ushort)1;
        return imageRaster;
    }

    private static List<ItemCollection3> FlattenContours(List<ItemCollection3> tokenList)
    {
        List<ItemCollection3> list = new List<ItemCollection3>();
        for (int i = 0; i < tokenList.Count; i++)
        {
            // Dropping empty contours matters because FlattenContour always reads item 0.
            if (tokenList[i].ItemCount() > 0)
            {
                list.Add(OutlineConverter.FlattenContour(tokenList[i]));
            }
        }
        return list;
    }

    private static ItemCollection3 FlattenContour(ItemCollection3 contour)
    {
        ItemCollection3 result = new ItemCollection3();
        SnapPoint previous = contour.GetItems()[0];
        result.AddItem(previous);
        int num = contour.ItemCount();
        for (int i = 1; i < num; i++)
        {
            SnapPoint current = contour.GetItems()[i];
            // Flagged points are copied as they are. An unflagged point and the item after it act
            // as the controls of a curve to the item two ahead, wrapping to item 0 at the
            // contour's end. For example, with A, B, C and B unflagged, A, B, C, A is flattened.
            if (current.IsSnapEnabled())
            {
                result.AddItem(current);
                previous = current;
            }
            else
            {
                int num2;
                if (i == num - 2)
                {
                    num2 = 0;
                }
                else
                {
                    num2 = i + 2;
                }
                SnapPoint next = contour.GetItems()[num2];
                // Only entries 1 and 2 of each piece are added, since the start point is already
                // in the result. Entry 2 is flagged as a kept point.
                SnapPoint[][] array = BezierFlattener.Flatten(previous, current, contour.GetItems()[i + 1], next);
                array[0][2].SetSnapEnabled(true);
                result.AddItem(array[0][1]);
                result.AddItem(array[0][2]);
                if (array.Length > 1)
                {
                    array[1][2].SetSnapEnabled(true);
                    result.AddItem(array[1][1]);
                    result.AddItem(array[1][2]);
                }
                previous = next;
                // Skips the control point and end point just consumed.
                i += 2;
            }
        }
        // Snapping runs after flattening, so the curves are computed from unsnapped coordinates.
        foreach (SnapPoint point in result.GetItems())
        {
            point.SnapToGrid();
        }
        return result;
    }
}
