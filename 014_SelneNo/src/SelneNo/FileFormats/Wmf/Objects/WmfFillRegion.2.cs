using System;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfFillRegion object.
    /// </summary>
    public class WmfFillRegion : WmfObject
    {
        /// <summary>
        /// Brush field
        /// </summary>
        private readonly WmfGraphicObject brush;
   
        /// <summary>
        /// Brash index backing filed
        /// </summary>
        private int brushIndex;

        /// <summary>
        /// Region field
        /// </summary>
        private readonly WmfGraphicObject region;
   
        /// <summary>
        /// Region index backing field
        /// </summary>
        private int regionIndex;
    
        /// <summary>
        ///Initializes a new instance of the <see cref="WmfFillRegion"/> class.
        /// </summary>
        public WmfFillRegion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfFillRegion"/> class.
        /// </summary>
        /// <param name="region">WMF graphic object</param>
        /// <param name="brush">WMF graphic object</param>
        public WmfFillRegion(WmfGraphicObject region, WmfGraphicObject brush)
        {
            // The region and brush are read-only after construction, so the object-backed indexes
            // cannot be changed later.
            this.region = region;
            this.brush = brush;
        }

        /// <summary>
        /// Gets or sets region index
        /// </summary>
        /// <value>Region index</value>
        public int RegionIndex
        {
            get
            {
                // A linked region object wins over the stored index, so its current Index is
                // returned even after a set.
                if (this.region != null)
                {
                    return this.region.Index;
                }

                // Used only when no region object was passed in, as with the parameterless
                // constructor.
                return this.regionIndex;
            }

            set { this.regionIndex = value; }
        }

        /// <summary>
        /// Gets or sets brush index
        /// </summary>
        /// <value>Brush index</value>
        public int BrushIndex
        {
            get
            {
                // The same rule holds as for the region: a linked brush makes a value set here
                // unreachable by the getter.
                if (this.brush != null)
                {
                    return this.brush.Index;
                }

                return this.brushIndex;
            }

            set { this.brushIndex = value; }
        }
    }
}
