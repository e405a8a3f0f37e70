/*
 * Orders rectangles by left edge and records the parts of a shape placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

internal static partial class LayoutHelpers
{
    private sealed class RectangleLeftComparer : IComparer<RectangleF>
    {
        public Int32 Compare(RectangleF first, RectangleF second) {
            // Only Left counts, so lefts 3 and 5 give a negative result, while equal lefts give 0
            // whatever the other edges are.
            Int32 result = first.Left.CompareTo(second.Left);
            if (result != 0) {
                return result;
            }
            return 0;
        }
    }
    private sealed partial class ShapePlacement {
        private Byte kind;
        private Shape shape;
        private ImageElement3 image;
        private CssDeclarationBlock declarations;
        internal ShapePlacement(Byte placementKind, Shape placedShape, ImageElement3 imageElement, CssDeclarationBlock declarationBlock) {
            // Each argument is passed to Track in parameter order.
            Track(placementKind);
            Track(placedShape);
            Track(imageElement);
            Track(declarationBlock);
        }
    }
}
