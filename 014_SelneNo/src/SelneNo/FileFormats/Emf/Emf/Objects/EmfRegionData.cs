using System;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    ///     Represents an EMF region (complex clipping) data structure.
    /// </summary>
    public sealed class EmfRegionData : EmfObject
    {
        private EmfRegionDataHeader regionDataHeader;
        private Rectangle[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfRegionData" /> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public EmfRegionData(Rectangle rectangle)
        {
            // Bounds equal the single rectangle, and the count matches the one-element Data array.
            RegionDataHeader = new EmfRegionDataHeader { Bounds = rectangle, CountRects = 1 };
            Data = new[] { rectangle };
        }

        /// <summary>
        /// Gets or sets the emf region data header.
        /// </summary>
        /// <value>
        /// The emf region data header.
        /// 
        /// </value>
        public EmfRegionDataHeader RegionDataHeader
        {
            get { return regionDataHeader; }
            set { regionDataHeader = value; }
        }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        /// <value>
        /// The region.
        /// </value>
        public Rectangle[] Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Call before saving so the header agrees with Data.
        /// </summary>
        internal void UpdateHeader()
        {
            EmfRegionDataHeader header = regionDataHeader;
            int num = 0;
            if (data != null)
            {
                Rectangle bounds = RegionDataHeader.Bounds;
                if (!bounds.IsEmpty)
                {
                    // The count stays zero when Data is null or the header bounds are empty, even
                    // if Data holds rectangles.
                    num = data.Length;
                }
            }
            header.CountRects = num;
            regionDataHeader.Size = 32; // region data header size
            if (data != null)
            {
                // Each rectangle takes 16 bytes, so three rectangles give 48. When Data is null,
                // the earlier RgnSize is kept.
                regionDataHeader.RgnSize = data.Length * 16; // rectangle size
            }
            regionDataHeader.Type = 1; // RDH_RECTANGLES
        }
    }
}
