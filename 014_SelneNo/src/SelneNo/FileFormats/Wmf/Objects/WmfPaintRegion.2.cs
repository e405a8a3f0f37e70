using System;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfPaintRegion object.
    /// </summary>
    public class WmfPaintRegion:WmfObject
    {
        /// <summary>
        /// Region field
        /// </summary>
        private readonly WmfGraphicObject region;
        
        /// <summary>
        /// Region index backing field
        /// </summary>
        private int regionIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfPaintRegion"/> class.
        /// </summary>
        public WmfPaintRegion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfPaintRegion"/> class.
        /// </summary>
        /// <param name="region">WMF graphic object</param>
        public WmfPaintRegion(WmfGraphicObject region)
        {
            // The region cannot be changed after construction; without it, RegionIndex falls back
            // to the stored value.
            this.region = region;
        }

        /// <summary>
        /// Gets or sets region index
        /// </summary>
        /// <value>Region index</value>
        public int RegionIndex
        {
            get
            {
                // A linked region wins over a stored index, and its current Index is read on each
                // get.
                if (this.region != null)
                {
                    return this.region.Index;
                }

                return this.regionIndex;
            }

            set { this.regionIndex = value; }
        }
    }
}
