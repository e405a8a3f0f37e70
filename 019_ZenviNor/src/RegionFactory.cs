/*
 * Builds a store handle from a layout writer's rectangles, passing each one to Remove either
 * converted directly or, under a non-identity transform, as a transformed polygon.
 */
using System;

internal static class RegionFactory
{
    public static StoreHandle CreateRegionSet(LayoutWriter a, Transform2 b)
    {
        if (a == null)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688499));
        ZenviNor.Rectangle[] rectangleArray = a.GetBounds();
        // The rectangle count must equal the layout's item count, otherwise ArgumentException is
        // thrown.
        if (rectangleArray.Length != a.GetLayout().GetCount())
            throw new ArgumentException(ResourceStrings2.GetString(-923688494), ResourceStrings2.GetString(-923688532));
        // No rectangles yields null rather than an empty handle, so callers must handle null.
        if (rectangleArray.Length == 0)
            return (StoreHandle)null;
        StoreHandle storeHandle = new StoreHandle();
        storeHandle.Commit();
        if (b == (Transform2)null || b.IsIdentity())
        {
            for (int index = 0; index < rectangleArray.Length; ++index)
                storeHandle.Remove(GeometryConverter3.ToInternal(rectangleArray[index]));
        }
        else
        {
            for (int index = 0; index < rectangleArray.Length; ++index)
                storeHandle.Remove(RectangleConversion.ToPolygon(rectangleArray[index], b));
        }
        return storeHandle;
    }
}
