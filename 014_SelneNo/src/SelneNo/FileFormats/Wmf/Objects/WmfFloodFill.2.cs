using System.Drawing;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfFloodFill object;
    /// </summary>
    public class WmfFloodFill : WmfObject
    {
        /// <summary>
        /// Color field
        /// </summary>
        private int colorRef;

        /// <summary>
        /// Y start field
        /// </summary>
        private short yStart;

        /// <summary>
        /// X start field
        /// </summary>
        private short xStart;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfFloodFill"/> class.
        /// </summary>
        public WmfFloodFill()
        {
        }

        /// <summary>
        /// Gets or sets color reference
        /// </summary>
        /// <value>Color reference</value>
        public int ColorRef
        {
            // Kept as a raw int; no color conversion happens here.
            get { return this.colorRef; }
            set { this.colorRef = value; }
        }

        /// <summary>
        /// Gets or sets y start
        /// </summary>
        /// <value>Y start</value>
        public short YStart
        {
            // 16-bit signed start coordinates are stored as given, with no bounds check against
            // the drawing.
            get { return this.yStart; }
            set { this.yStart = value; }
        }

        /// <summary>
        /// Gets or sets x start
        /// </summary>
        /// <value>X start</value>
        public short XStart
        {
            get { return this.xStart; }
            set { this.xStart = value; }
        }
    }
}
