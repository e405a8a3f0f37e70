/*
 * Describes inverting a region that is referred to by a linked object or by a stored index.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfInvertRegion : WmfObject
    {
        private readonly WmfGraphicObject fRegion;
        private int fRegionIndex;

        public WmfInvertRegion(WmfGraphicObject region)
        {
            this.fRegion = region;
        }

        public int RegionIndex
        {
            get { return (this.fRegion == null) ? fRegionIndex : this.fRegion.Index; }
            // With a linked region this value is kept but never returned.
            set { this.fRegionIndex = value; }
        }
    }
}
