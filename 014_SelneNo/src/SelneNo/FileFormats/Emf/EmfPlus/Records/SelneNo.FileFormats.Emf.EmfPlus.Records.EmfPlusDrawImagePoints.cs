using System.Drawing;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents "Draw Image Points" record
    /// </summary>
    public sealed class EmfPlusDrawImagePoints : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields


        private int _imageAttributesId;


        private EmfPlusUnitType _srcUnit;


        private RectangleF _srcRect;


        private PointF[] _pointData;
        #endregion

        // Emf Plus DrawImagePoints
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawImagePoints"/> class.
        /// </summary>
        public EmfPlusDrawImagePoints(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties
        /// <summary>
        /// Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // Bit 14 here uses the same bit position as Compressed in the other drawing
                // records.
                return this.CheckFlag(14);
            }
            set
            {
                this.SetFlag(14, value);
            }
        }


        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        public byte ObjectId
        {
            get
            {
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }


        /// <summary>
        /// Whether an effect is applied.
        /// </summary>
        public bool ApplyingAnEffect
        {
            get
            {
                // Flag bit 13 is used only by this record among those here. It marks that an
                // effect is applied to the image.
                return this.CheckFlag(13);
            }
            set
            {
                this.SetFlag(13, value);
            }
        }

        /// <summary>
        /// Whether the point data is relative.
        /// </summary>
        public bool Relative
        {
            get
            {
                // Flag bit 11 marks relative point data, so each point is an offset from the one
                // before it.
                return this.CheckFlag(11);
            }
            set
            {
                this.SetFlag(11, value);
            }
        }


        /// <summary>
        /// Gets or sets the image attributes id.
        /// </summary>
        /// <value>The image attributes id.</value>
        public int ImageAttributesId
        {
            get
            {
                return _imageAttributesId;
            }
            set
            {
                _imageAttributesId = value;
            }
        }


        /// <summary>
        /// Gets or sets the src unit.
        /// </summary>
        /// <value>The src unit.</value>
        public EmfPlusUnitType SrcUnit
        {
            get
            {
                return _srcUnit;
            }
            set
            {
                _srcUnit = value;
            }
        }


        /// <summary>
        /// Gets or sets the src rect.
        /// </summary>
        /// <value>The src rect.</value>
        public RectangleF SrcRect
        {
            get
            {
                return _srcRect;
            }
            set
            {
                _srcRect = value;
            }
        }


        /// <summary>
        /// Gets or sets the point data.
        /// </summary>
        /// <value>The point data.</value>
        public PointF[] PointData
        {
            get
            {
                // The destination points define how the image is mapped to the page.
                return _pointData;
            }
            set
            {
                _pointData = value;
            }
        }
        #endregion
    }
}
