/*
 * Describes framing a region with a brush, with the frame height and width stored as shorts.
 * Region and brush are given as linked objects or as plain indices. Each index getter returns the
 * linked object's live Index when one was passed to the constructor, and otherwise the last value
 * set.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents frame region.
    /// </summary>
    public class WmfFrameRegion : WmfObject
    {
        private readonly WmfGraphicObject fBrush;
        private int fBrushIndex;

        private readonly WmfGraphicObject fRegion;
        private int fRegionIndex;

        private short fHeight;

        private short fWidth;

        public WmfFrameRegion(WmfGraphicObject region, WmfGraphicObject brush)
        {
            this.fRegion = region;
            this.fBrush = brush;
        }

        public int RegionIndex
        {
            get { return (this.fRegion == null) ? fRegionIndex : this.fRegion.Index; }
            // With a null region this setter is the only source, and an index never set reads 0.
            set { this.fRegionIndex = value; }
        }

        public int BrushIndex
        {
            get { return (this.fBrush == null) ? fBrushIndex : this.fBrush.Index; }
            set { this.fBrushIndex = value; }
        }

        public short Height
        {
            get { return this.fHeight;  }
            set { this.fHeight = value; }
        }

        public short Width
        {
            get { return this.fWidth; }
            set { this.fWidth = value; }
        }
    }
}
