using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Fill Ellipse
    /// </summary>
    public sealed class EmfPlusFillEllipse : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields

        private int _brushId;


        private RectangleF _rectData;
        #endregion

        // Emf Plus Fill Ellipse
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusFillEllipse" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusFillEllipse(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        /// <value><c>true</c> if this instance is color; otherwise, <c>false</c>.</value>
        public bool IsColor
        {
            get
            {
                // Flag bit 15 selects whether BrushId is read as a colour or as a brush object id.
                return this.CheckFlag(15);
            }
            set
            {
                this.SetFlag(15, value);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is compressed.
        /// </summary>
        /// <value><c>true</c> if this instance is compressed; otherwise, <c>false</c>.</value>
        public bool IsCompressed
        {
            get
            {
                // Bit 14 is the same compressed flag as Compressed in the other drawing records.
                return this.CheckFlag(14);
            }
            set
            {
                this.SetFlag(14, value);
            }
        }


        /// <summary>
        /// Gets or sets the brush id.
        /// </summary>
        /// <value>The brush id.</value>
        public int BrushId
        {
            get
            {
                return _brushId;
            }
            set
            {
                _brushId = value;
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
