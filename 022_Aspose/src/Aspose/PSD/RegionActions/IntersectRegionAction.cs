/*
 * Wraps one RectangleF as a serializable action tagged Intersect.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class IntersectRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public IntersectRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        /// <summary>
        /// Returns the rectangle given to the constructor typed as object, and Intersect marks it
        /// as a rectangle.
        /// </summary>
        public override object GetData()
        {
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Intersect;
        }
    }
}
