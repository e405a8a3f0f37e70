/*
 * Describes painting a region, referred to by a linked object or by a stored index.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents paint region.
    /// </summary>
    public class WmfPaintRegion : WmfObject
    {
        private readonly WmfGraphicObject fRegion;
        private int fRegionIndex;

        public WmfPaintRegion(WmfGraphicObject region)
        {
            this.fRegion = region;
        }

        public int RegionIndex
        {
            // Reads the linked region's Index on each call, so renumbering that object after
            // construction changes what this record reports.
            get { return (this.fRegion == null) ? fRegionIndex : this.fRegion.Index; }
            set { this.fRegionIndex = value; }
        }
    }
}
