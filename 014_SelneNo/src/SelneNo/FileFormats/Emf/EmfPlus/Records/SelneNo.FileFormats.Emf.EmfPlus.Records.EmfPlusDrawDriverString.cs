using System.Drawing;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Class for drawing driver strings
    /// </summary>
    public sealed class EmfPlusDrawDriverString : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private int _brushId;


        /// <summary>
        /// These option flags change how the glyphs and positions are read.
        /// </summary>
        private EmfPlusDriverStringOptionsFlags _driverStringOptionsFlags;


        /// <summary>
        /// GlyphCount is stored on its own and is not derived from the Glyphs or GlyphPos arrays.
        /// Whoever writes it must keep all three in step.
        /// </summary>
        private int _glyphCount;


        private PointF[] _glyphPos;


        private short[] _glyphs;


        private int _matrixPresent;


        /// <summary>
        /// The transform is kept apart from MatrixPresent. Setting one does not update the other.
        /// </summary>
        private Matrix _transformMatrix;
        #endregion

        // Emf Plus Draw Driver String
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawDriverString"/> class.
        /// </summary>
        public EmfPlusDrawDriverString(EmfPlusRecord source)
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
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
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
                // The meaning of BrushId depends on IsColor: it is read either as a brush object
                // id or as a colour value.
                return _brushId;
            }
            set
            {
                _brushId = value;
            }
        }


        /// <summary>
        /// Gets or sets the driver string options flags.
        /// </summary>
        /// <value>The driver string options flags.</value>
        public EmfPlusDriverStringOptionsFlags DriverStringOptionsFlags
        {
            get
            {
                return _driverStringOptionsFlags;
            }
            set
            {
                _driverStringOptionsFlags = value;
            }
        }


        /// <summary>
        /// Gets or sets the glyph count.
        /// </summary>
        /// <value>The glyph count.</value>
        public int GlyphCount
        {
            get
            {
                return _glyphCount;
            }
            set
            {
                _glyphCount = value;
            }
        }


        /// <summary>
        /// Gets or sets the glyph pos.
        /// </summary>
        /// <value>The glyph pos.</value>
        public PointF[] GlyphPos
        {
            get
            {
                return _glyphPos;
            }
            set
            {
                _glyphPos = value;
            }
        }


        /// <summary>
        /// Gets or sets the glyphs.
        /// </summary>
        /// <value>The glyphs.</value>
        public short[] Glyphs
        {
            get
            {
                return _glyphs;
            }
            set
            {
                _glyphs = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        /// <value><c>true</c> if this instance is color; otherwise, <c>false</c>.</value>
        public bool IsColor
        {
            get
            {
                // Flag bit 15 selects that BrushId holds a colour instead of a brush object id.
                return this.CheckFlag(15);
            }
            set
            {
                this.SetFlag(15, value);
            }
        }


        /// <summary>
        /// Gets or sets the matrix present.
        /// </summary>
        /// <value>The matrix present.</value>
        public int MatrixPresent
        {
            get
            {
                // MatrixPresent is an int, not a bool, and its value is not checked here.
                return _matrixPresent;
            }
            set
            {
                _matrixPresent = value;
            }
        }


        /// <summary>
        /// Gets or sets the transform matrix.
        /// </summary>
        /// <value>The transform matrix.</value>
        public Matrix TransformMatrix
        {
            get
            {
                return _transformMatrix;
            }
            set
            {
                _transformMatrix = value;
            }
        }

        #endregion
    }
}
