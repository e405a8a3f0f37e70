using System;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfInvertRegion object.
    /// </summary>
    public class WmfInvertRegion : WmfObject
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
        /// Initializes a new instance of the <see cref="WmfInvertRegion"/> class.
        /// </summary>
        /// <param name="region">WMF graphic object</param>
        public WmfInvertRegion(WmfGraphicObject region)
        {
            // The region is read-only after construction; the parameterless constructor leaves it
            // null, so the stored index is used.
            this.region = region;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfInvertRegion"/> class.
        /// </summary>
        public WmfInvertRegion()
        {
        }

        /// <summary>
        /// Gets or sets region index
        /// </summary>
        /// <value>Region index</value>
        public int RegionIndex
        {
            get
            {
                // A linked region always takes precedence, so a value given to the setter is
                // unreachable while it exists.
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
