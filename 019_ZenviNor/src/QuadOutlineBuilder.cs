/*
 * Builds a closed four-segment outline centred on the profile's position. The origin is the
 * position minus half of __ncdefe0dcaf16ede5c0f2163f in x and minus half of GetY in y. The
 * segments rise from the origin to the top edge at x offset GetZ, run along the top for GetW, drop
 * back to the origin's y at offset __ncdefe0dcaf16ede5c0f2163f, then return to the origin.
 */
using System.Collections.Generic;

internal sealed class QuadOutlineBuilder : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition entity)
    {
        // The cast throws InvalidCastException unless the profile also implements
        // IIfcNumericEntity.
        IIfcNumericEntity ifcSheetSize = (IIfcNumericEntity)entity;
        List<IRelatedItems> segments = new List<IRelatedItems>();
        double xOrigin = ifcSheetSize.GetPositionX() - ifcSheetSize.__ncdefe0dcaf16ede5c0f2163f() / 2;
        double yOrigin = ifcSheetSize.GetPositionY() - ifcSheetSize.GetY() / 2;
        double xUpperLeftCorner = xOrigin;
        double yUpperLeftCorner = yOrigin;
        double heightUpperLeftPaperCorner = ifcSheetSize.GetY();
        double upperLeftPaperCorerWidth = ifcSheetSize.GetZ();
        double cornerHeight = ifcSheetSize.GetW();
        double widthBottomPaperLeftCorner = ifcSheetSize.__ncdefe0dcaf16ede5c0f2163f();

        // Example: position (0,0), __ncdefe0dcaf16ede5c0f2163f 10, GetY 4, GetZ 2, GetW 6. The
        // origin is (−5,−2) and the path runs (−5,−2), (−3,2), (3,2), (5,−2), back to (−5,−2).
        segments.Add(new LineSegment4(xUpperLeftCorner, yUpperLeftCorner, xUpperLeftCorner + upperLeftPaperCorerWidth, yUpperLeftCorner + heightUpperLeftPaperCorner));
        segments.Add(new LineSegment4(xUpperLeftCorner + upperLeftPaperCorerWidth, yUpperLeftCorner + heightUpperLeftPaperCorner, xUpperLeftCorner + upperLeftPaperCorerWidth + cornerHeight, yUpperLeftCorner + heightUpperLeftPaperCorner));
        segments.Add(new LineSegment4(xUpperLeftCorner + upperLeftPaperCorerWidth + cornerHeight, yUpperLeftCorner + heightUpperLeftPaperCorner, xUpperLeftCorner + widthBottomPaperLeftCorner, yUpperLeftCorner));
        segments.Add(new LineSegment4(xUpperLeftCorner + widthBottomPaperLeftCorner, yUpperLeftCorner, xUpperLeftCorner, yUpperLeftCorner));

        ItemCollections mediaSize = new ItemCollections(segments);
        return mediaSize;
    }
}
