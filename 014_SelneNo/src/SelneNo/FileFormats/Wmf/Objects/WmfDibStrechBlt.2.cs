using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfDibStrechBlt object.
    /// </summary>
    public class WmfDibStrechBlt:WmfObject
    {
        /// <summary>
        /// Raster operation field
        /// </summary>
        private WmfTernaryRasterOperation rasterOperation;

        /// <summary>
        /// Source height field
        /// </summary>
        private short srcHeight;

        /// <summary>
        /// Source width field
        /// </summary>
        private short srcWidth;

        /// <summary>
        /// Y source position field
        /// </summary>
        private short ySrc;

        /// <summary>
        /// X source position field
        /// </summary>
        private short xSrc;

        /// <summary>
        /// Destination height field
        /// </summary>
        private short destHeight;

        /// <summary>
        /// Destination width field
        /// </summary>
        private short destWidth;

        /// <summary>
        /// Y destination position field
        /// </summary>
        private short yDest;

        /// <summary>
        /// X destination position field
        /// </summary>
        private short xDest;

        /// <summary>
        /// Source bitmap field
        /// </summary>
        private WmfDeviceIndependentBitmap sourceBitmap;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfDibStrechBlt"/> class.
        /// </summary>
        public WmfDibStrechBlt()
        {
            // An empty bitmap is created here so SourceBitmap is not null after construction; a
            // later set may still replace it with null.
            this.SourceBitmap = new WmfDeviceIndependentBitmap();
        }

        /// <summary>
        /// Gets or sets raster operation
        /// </summary>
        /// <value>Raster operation</value>
        public WmfTernaryRasterOperation RasterOperation
        {
            get { return this.rasterOperation; }
            set { this.rasterOperation = value; }
        }

        /// <summary>
        /// Gets or sets source height
        /// </summary>
        /// <value>Source height</value>
        public short SrcHeight
        {
            // Source and destination sizes are separate; when they differ, the copy is scaled. For
            // example, a 10 by 10 source drawn into 20 by 20 doubles each side.
            get { return this.srcHeight; }
            set { this.srcHeight = value; }
        }

        /// <summary>
        /// Gets or sets source width
        /// </summary>
        /// <value>Source width</value>
        public short SrcWidth
        {
            get { return this.srcWidth; }
            set { this.srcWidth = value; }
        }

        /// <summary>
        /// Gets or sets y source position field
        /// </summary>
        /// <value>Y source position</value>
        public short YSrc
        {
            // Coordinates are 16-bit signed, so they are limited to the range -32768 to 32767.
            get { return this.ySrc; }
            set { this.ySrc = value; }
        }

        /// <summary>
        /// Gets or sets x source position field
        /// </summary>
        /// <value>X source position</value>
        public short XSrc
        {
            get { return this.xSrc; }
            set { this.xSrc = value; }
        }

        /// <summary>
        /// Gets or sets destination height
        /// </summary>
        /// <value>Destination height</value>
        public short DestHeight
        {
            // Zero or negative sizes are accepted here without any check.
            get { return this.destHeight; }
            set { this.destHeight = value; }
        }

        /// <summary>
        /// Gets or sets destination width
        /// </summary>
        /// <value>Destination width</value>
        public short DestWidth
        {
            get { return this.destWidth; }
            set { this.destWidth = value; }
        }

        /// <summary>
        /// Gets or sets y destination position
        /// </summary>
        /// <value>Y destination position</value>
        public short YDest
        {
            // The destination origin is kept apart from the source origin, so the scaled copy can
            // be placed anywhere.
            get { return this.yDest; }
            set { this.yDest = value; }
        }

        /// <summary>
        /// Gets or sets x destination position
        /// </summary>
        /// <value>X destination position</value>
        public short XDest
        {
            get { return this.xDest; }
            set { this.xDest = value; }
        }
        
        /// <summary>
        /// Gets or sets source bitmap
        /// </summary>
        /// <value>Source bitmap</value>
        public WmfDeviceIndependentBitmap SourceBitmap
        {
            // Setting null replaces the empty bitmap created in the constructor, so code that
            // reads this property cannot count on a non-null value.
            get { return this.sourceBitmap; }
            set { this.sourceBitmap = value; }
        }
    }
}
