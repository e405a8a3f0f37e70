using System;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfFrameRegion object.
    /// </summary>
    public class WmfFrameRegion : WmfObject
    {
        /// <summary>
        /// Brush field
        /// </summary>
        private readonly WmfGraphicObject brush;
       
        /// <summary>
        /// Brush index backing field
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
        /// Height backing field
        /// </summary>
        private short height;

        /// <summary>
        /// Width backing field
        /// </summary>
        private short width;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfFrameRegion"/> class.
        /// </summary>
        public WmfFrameRegion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfFrameRegion"/> class.
        /// </summary>
        /// <param name="region">WMF grahpic object</param>
        /// <param name="brush">WMF graphic object</param>
        public WmfFrameRegion(WmfGraphicObject region, WmfGraphicObject brush)
        {
            // The region and brush are fixed here; any index set later is ignored while these
            // objects are not null.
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
                // The linked object's Index is read on each get, so renumbering the object changes
                // the value returned here.
                if (this.region != null)
                {
                    return this.region.Index;
                }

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
                // If a brush object is linked, a value written through the setter is stored but
                // never returned.
                if (this.brush != null)
                {
                    return this.brush.Index;
                }

                return this.brushIndex;
            }

            set { this.brushIndex = value; }
        }

        /// <summary>
        /// Gets or sets height
        /// </summary>
        /// <value>Height</value>
        public short Height
        {
            // Height and width are 16-bit signed values, stored as given with no range check.
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets or sets width
        /// </summary>
        /// <value>Width</value>
        public short Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
    }
}
