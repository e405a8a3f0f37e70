/*
 * Holds the rectangle to intersect with the current clip area as one settable value.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents clip region.
    /// </summary>
    public class WmfIntersectClipRect : WmfObject
    {
        private Rectangle fRectangle;

        public Rectangle Rectangle
        {
            get { return this.fRectangle; }
            set { this.fRectangle = value; }
        }
    }
}
