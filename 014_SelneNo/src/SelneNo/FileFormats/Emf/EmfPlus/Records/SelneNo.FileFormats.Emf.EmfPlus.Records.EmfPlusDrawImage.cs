using System.Drawing;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents "Draw Image" record
    /// </summary>
    public sealed class EmfPlusDrawImage : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields

        private int _imageAttributesId;


        private RectangleF _rectData;


        private RectangleF _srcRect;


        private EmfPlusUnitType _srcUnit;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawImage"/> class.
        /// </summary>
        public EmfPlusDrawImage(EmfPlusRecord source)
            : base(source)
        {
            // The record type is forced here, so the record is a DrawImage whatever type the
            // source record had.
            this.SetType(EmfPlusRecordType.EmfPlusDrawImage);
        }

        #region Properties
        /// <summary>
        /// Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // When bit 14 is set, the destination rectangle uses the compressed
                // representation.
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
        /// Gets or sets the image attributes id.
        /// </summary>
        /// <value>The image attributes id.</value>
        public int ImageAttributesId
        {
            get
            {
                // The image attributes id is stored as given and is not checked here.
                return _imageAttributesId;
            }
            set
            {
                _imageAttributesId = value;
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


        /// <summary>
        /// Gets or sets the src rect.
        /// </summary>
        /// <value>The src rect.</value>
        public RectangleF SrcRect
        {
            get
            {
                // SrcRect is in the units given by SrcUnit and selects the part of the image that
                // is drawn.
                return _srcRect;
            }
            set
            {
                _srcRect = value;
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
        #endregion
    }
}
