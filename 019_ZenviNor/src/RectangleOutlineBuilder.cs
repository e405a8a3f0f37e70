/*
 * Builds a rectangle profile's outline as four line segments. The X and Y sizes are swapped when
 * the reference direction's second ratio is nonzero, and the rectangle is offset by half its size
 * from GetMinimum and GetMaximum.
 */
using System;
using System.Collections.Generic;
internal sealed class RectangleOutlineBuilder : IPrimitiveVisitor {
    public ItemCollections Visit(IProfileDefinition profile) {
        double left, bottom;
        IRectangleProfileParameters parameters = (IRectangleProfileParameters)(object)profile;
        double xDim = parameters.GetXDim();
        double yDim = parameters.GetYDim();
        if (parameters.GetChoice().GetRefDirection() != null) {
            // The ratio is converted to an integer first, so a value that rounds to 0 leaves the
            // sizes unswapped.
            if (global::System.Convert.ToInt32(parameters.GetChoice().GetRefDirection().GetDirectionRatios()[1]) != 0) {
                Swap(ref xDim, ref yDim);
            }
        }
        left = parameters.GetMinimum() - xDim / 2d;
        bottom = parameters.GetMaximum() - yDim / 2d;
        // With xDim 4, yDim 2 and both bounds 0, the corners are (-2,-1), (-2,1), (2,1) and
        // (2,-1), walked in that order.
        return new ItemCollections(new List<IRelatedItems>() {
            (IRelatedItems)new LineSegment4(left, bottom, left, bottom + yDim),
            (IRelatedItems)new LineSegment4(left, bottom + yDim, left + xDim, bottom + yDim),
            (IRelatedItems)new LineSegment4(left + xDim, bottom + yDim, left + xDim, bottom),
            (IRelatedItems)new LineSegment4(left + xDim, bottom, left, bottom)});
    }
    private static void Swap(ref double first, ref double second) {
        double temp = first;
        first = second;
        second = temp;
    }
}
