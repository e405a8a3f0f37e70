/*
 * Records whether something extends past a width, a height or both. States are built from a point
 * or from two border lines, and MergeWith ORs another state into this one, so a flag that is set
 * stays set.
 */
using System.Drawing;

namespace ZenbeMex
{
    internal sealed class OverflowState
    {
        private bool horizontalOverflow;

        private bool verticalOverflow;

        internal OverflowState()
            : this(false, false)
        {
        }

        internal OverflowState(bool horizontal, bool vertical)
        {
            horizontalOverflow = horizontal;
            verticalOverflow = vertical;
        }

        internal void MergeWith(OverflowState other)
        {
            horizontalOverflow |= other.HasHorizontalOverflow();
            verticalOverflow |= other.HasVerticalOverflow();
        }

        internal bool HasHorizontalOverflow()
        {
            return horizontalOverflow;
        }

        internal bool HasVerticalOverflow()
        {
            return verticalOverflow;
        }

        internal static OverflowState FromPoint(PointF point, int width, int height)
        {
            // The comparison is strict: an X of exactly 100 with width 100 is no overflow, while
            // 100.5 is.
            return new OverflowState(point.X > (float)width, point.Y > (float)height);
        }

        internal static OverflowState FromBounds(BorderLine2 horizontal, BorderLine2 vertical, int width, int height)
        {
            // A line counts only when dkyk() is false and its dkyl() is greater than the limit.
            bool wrongCoordsX = !horizontal.dkyk() && horizontal.dkyl() > width;
            bool wrongCoordsY = !vertical.dkyk() && vertical.dkyl() > height;
            return new OverflowState(wrongCoordsX, wrongCoordsY);
        }
    }
}
