using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfExtFloodFill object
    /// </summary>
    public class WmfExtFloodFill : WmfFloodFill
    {
        /// <summary>
        /// Mode field
        /// </summary>
        private WmfFloodFillMode mode;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfExtFloodFill"/> class.
        /// </summary>
        public WmfExtFloodFill()
        {
        }

        /// <summary>
        /// Gets or sets mode
        /// </summary>
        /// <value>Mode</value>
        public WmfFloodFillMode Mode
        {
            // This adds only the mode; the color and start point come from the flood-fill base
            // class.
            get { return this.mode; }
            set { this.mode = value; }
        }
    }
}
