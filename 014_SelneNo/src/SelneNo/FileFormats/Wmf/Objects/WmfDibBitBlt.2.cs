using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfDibBitBlt object.
    /// </summary>
    public class WmfDibBitBlt : WmfObject
    {
        /// <summary>
        /// Raster operation field
        /// </summary>
        private WmfTernaryRasterOperation rasterOperation;

        /// <summary>
        /// Source point field
        /// </summary>
        private global::SelneNo.Point srcPos;

        /// <summary>
        /// Height field
        /// </summary>
        private short height;

        /// <summary>
        /// Width field
        /// </summary>
        private short width;

        /// <summary>
        /// Target point field
        /// </summary>
        private global::SelneNo.Point dstPos;
        
        /// <summary>
        /// Reserverd field
        /// </summary>
        private int reserved;

        /// <summary>
        /// Gen DIB object field
        /// </summary>
        private WmfDeviceIndependentBitmap source;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfDibBitBlt"/> class.
        /// </summary>
        public WmfDibBitBlt()
        {
        }

        /// <summary>
        /// Gets or sets raster operation
        /// </summary>
        /// <value>Raster operation</value>
        public WmfTernaryRasterOperation RasterOperation
        {
            // Stored without validation; any enum value, including undefined ones, is kept as is.
            get { return this.rasterOperation; }
            set { this.rasterOperation = value; }
        }

        /// <summary>
        /// Gets or sets source position
        /// </summary>
        /// <value>Source position</value>
        public global::SelneNo.Point SrcPos
        {
            // Source and destination positions are independent points; nothing here ties the
            // source point to the bounds of the source bitmap.
            get { return this.srcPos; }
            set { this.srcPos = value; }
        }

        /// <summary>
        /// Gets or sets height
        /// </summary>
        /// <value>Image height</value>
        public short Height
        {
            // Width and height are 16-bit signed, so values above 32767 cannot be held and
            // negative values are accepted as is.
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets or sets width
        /// </summary>
        /// <value>Image width</value>
        public short Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets destination position
        /// </summary>
        /// <value>Destination position</value>
        public global::SelneNo.Point DstPos
        {
            // The destination point is kept apart from the source point, so a copy may land at a
            // different place than where it was read.
            get { return this.dstPos; }
            set { this.dstPos = value; }
        }

        /// <summary>
        /// Gets or sets reserved field
        /// </summary>
        /// <value>Reserved field</value>
        public int Reserved
        {
            // Kept only so the value can be held in memory; nothing in this class reads it.
            get { return this.reserved; }
            set { this.reserved = value; }
        }

        /// <summary>
        /// Gets or sets source bitmpap object
        /// </summary>
        /// <value>Source bitmap</value>
        public WmfDeviceIndependentBitmap Source
        {
            // This field starts as null here, unlike the stretch copy record, which creates an
            // empty bitmap in its constructor.
            get { return this.source; }
            set { this.source = value; }
        }
    }
}
