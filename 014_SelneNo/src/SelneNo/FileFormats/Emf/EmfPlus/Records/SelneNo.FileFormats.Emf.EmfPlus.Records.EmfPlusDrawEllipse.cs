using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Draw Ellipse
    /// </summary>
    public sealed class EmfPlusDrawEllipse : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private RectangleF _rectData;
        #endregion

        // draw ellipse class
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawEllipse"/> class.
        /// </summary>
        public EmfPlusDrawEllipse(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>The object id.</value>
        public byte ObjectId
        {
            get
            {
                // The object id occupies bits in Flags, so setting it also changes the stored
                // flags.
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }

        /// <summary>
        /// Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // When bit 14 is set, the rectangle is stored in a compact integer form.
                return this.CheckFlag(14);
            }
            set
            {
                this.SetFlag(14, value);
            }
        }

        /// <summary>
        /// Gets or sets the rect data.
        /// </summary>
        /// <value>The rect data.</value>
        public RectangleF RectData
        {
            get
            {
                // RectangleF is a struct, so both the getter and the setter copy it by value.
                return _rectData;
            }
            set
            {
                _rectData = value;
            }
        }
        #endregion
    }
}
