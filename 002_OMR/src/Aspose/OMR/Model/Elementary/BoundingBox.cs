/*
 * Holds the four corners of a possibly skewed quadrilateral, such as a template rectangle mapped
 * through a homography.
 */
using System.Drawing;

namespace Aspose.OMR.Model.Elementary
{
    internal struct BoundingBox
    {
        internal BoundingBox(Point topLeft, Point bottomLeft, Point bottomRight, Point topRight)
        {
            TopLeft = topLeft;
            BottomLeft = bottomLeft;
            BottomRight = bottomRight;
            TopRight = topRight;
        }

        public Point TopLeft { get; set; }
        public Point BottomLeft { get; set; }
        public Point BottomRight { get; set; }
        public Point TopRight { get; set; }

        /// <summary>
        /// True only when all four corners equal the target's corresponding corners.
        /// </summary>
        public bool Compare(BoundingBox target)
        {
            if (TopLeft != target.TopLeft || BottomLeft != target.BottomLeft || BottomRight != target.BottomRight ||
                TopRight != target.TopRight)
            {
                return false;
            }

            return true;
        }

        public Rectangle ToRectangle()
        {
            // Only TopLeft and BottomRight are used, and the differences are cast to int, so a
            // width of 39.5 becomes 39.
            var width = (int) (BottomRight.X - TopLeft.X);
            var height = (int) (BottomRight.Y - TopLeft.Y);
            return new Rectangle(TopLeft.ToPoint(), new Size(width, height));
        }
    }
}
