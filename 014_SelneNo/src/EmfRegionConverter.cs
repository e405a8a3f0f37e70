/*
 * Builds a System.Drawing Region as the union of an EMF region's rectangles, then applies the
 * transform when it is given and not identity. Null input and a rectangle count that disagrees
 * with the header both throw, and zero rectangles give null.
 */
using System;
using System.Drawing;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal static class EmfRegionConverter
{
    public static Region ToSystemRegion(EmfRegionData emfRegionData, TransformMatrix transform)
    {
        if (emfRegionData == null)
            throw new ArgumentOutOfRangeException("emfRegionData");

        SelneNo.Rectangle[] inputRects = emfRegionData.Data;

        int rectsCount = inputRects.Length;

        if (rectsCount != emfRegionData.RegionDataHeader.CountRects)
            throw new ArgumentException("RegionData.Data.Length", "RegionData.RegionDataHeader.CountRects");

        if (rectsCount == 0)
        {
            // An empty region is converted into NULL
            return null;
        }

        var res = new Region();
        res.MakeEmpty();

        Region partial;

        // Above 20 rectangles, the unions are built in batches of 20 in a scratch region that is
        // then merged into res; 45 rectangles, for example, give batches of 20, 20 and 5. At 20 or
        // fewer, partial is res itself. That works only because the loop then runs once, so the
        // two 20s must stay equal.
        bool combinePartialResults = inputRects.Length > 20;
        partial = combinePartialResults ? new Region() : res;

        for (int i = 0; i < rectsCount;)
        {
            partial.MakeEmpty();

            for (int j = Math.Min(rectsCount - i, 20); j > 0; --j)
            {
                partial.Union(GeometryConverter2.ToDrawing(inputRects[i++]));
            }

            if (combinePartialResults)
                res.Union(partial);
        }

        if (combinePartialResults)
            partial.Dispose();

        if (transform != null && !transform.IsIdentity())
        {
            res.Transform(GeometryConverter2.ToDrawingMatrix(transform));
        }

        return res;
    }
}
