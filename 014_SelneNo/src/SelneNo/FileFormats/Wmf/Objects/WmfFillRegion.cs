/*
 * Describes a region fill that refers to a region and a brush, each either as a linked object or
 * as a plain index.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents fill region.
    /// </summary>
    public class WmfFillRegion : WmfObject
    {
        private readonly WmfGraphicObject fBrush;
        private int fBrushIndex;

        private readonly WmfGraphicObject fRegion;
        private int fRegionIndex;

        public WmfFillRegion(WmfGraphicObject region, WmfGraphicObject brush)
        {
            this.fRegion = region;
            this.fBrush = brush;
        }

        public int RegionIndex
        {
            // Prefers the linked region's current Index and uses the stored number only when the
            // constructor got null.
            get { return (this.fRegion == null) ? fRegionIndex : this.fRegion.Index; }
            // Ignored while a region is linked: with a linked Index of 3, setting 5 still reads 3.
            set { this.fRegionIndex = value; }
        }

        public int BrushIndex
        {
            get { return (this.fBrush == null) ? fBrushIndex : this.fBrush.Index; }
            set { this.fBrushIndex = value; }
        }
    }
}
