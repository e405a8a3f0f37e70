using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.System.IO;


namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Terminal Server Graphics record.
    /// This record performs the same function as the EMF records EMR_EXTSELECTCLIPRGN, EMR_SETICMMODE, and EMR_MODIFYWORLDTRANSFORM.
    /// </summary>
    public sealed class EmfPlusSetTsGraphics : EmfPlusTerminalServerRecordType
    {
        #region Fields

        /// <summary>
        /// Each setting here has its own field. Only BasicVgaColors (bit 1) and HavePalette (bit 0)
        /// come from Flags. The enum fields hold their zero value until set.
        /// </summary>
        private EmfPlusSmoothingMode mAntiAliasMode;

        private EmfPlusTextRenderingHint mTextRenderHint;

        private EmfPlusCompositingMode mCompositingMode;

        private EmfPlusCompositingQuality mCompositingQuality;

        /// <summary>
        /// This is a short, so its range is -32768 to 32767, narrower than the int origin of
        /// EmfPlusSetRenderingOrigin.
        /// </summary>
        private short mRenderOriginX;

        private short mRenderOriginY;

        /// <summary>
        /// The contrast is stored as given, and no range is enforced.
        /// </summary>
        private short mTextContrast;

        private EmfPlusFilterType mFilterType;

        private EmfPlusPixelOffsetMode mPixelOffset;

        /// <summary>
        /// The matrix is kept as given. This record does not combine it with any other transform.
        /// </summary>
        private Matrix mWorldToDevice;

        /// <summary>
        /// This is null until assigned. HavePalette is read from Flags and does not follow this
        /// field, so a palette can be set while bit 0 is clear, or the reverse.
        /// </summary>
        private EmfPlusPalette mPalette;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether the basic 16 color palette is available.
        /// </summary>
        public bool BasicVgaColors => GetBit(1);

        /// <summary>
        /// Indicates whether a palette follows, Palette.
        /// </summary>
        public bool HavePalette => GetBit(0);

        /// <summary>
        /// Gets or sets a value of the EmfPlusSmoothingMode enumeration that specifies whether to apply smoothing (antialiasing) to lines and the edges of filled areas.
        /// </summary>
        public EmfPlusSmoothingMode AntiAliasMode
        {
            // Any value cast to the enumeration is accepted, including values it does not define.
            get => mAntiAliasMode;
            set => mAntiAliasMode = value;
        }

        /// <summary>
        /// Gets or sets a value of the EmfPlusTextRenderingHint. This value specifies the nonclient text anti-aliasing method to use for glass.
        /// </summary>
        public EmfPlusTextRenderingHint TextRenderHint
        {
            get => mTextRenderHint;
            set => mTextRenderHint = value;
        }

        /// <summary>
        /// Gets or sets a value of the EmfPlusCompositingMode enumeration that determines whether alpha compositing is enabled.
        /// </summary>
        public EmfPlusCompositingMode CompositingMode
        {
            get => mCompositingMode;
            set => mCompositingMode = value;
        }

        /// <summary>
        /// Gets or sets a value of the EmfPlusCompositingQuality enumeration that specifies the compositing quality.
        /// </summary>
        public EmfPlusCompositingQuality CompositingQuality
        {
            get => mCompositingQuality;
            set => mCompositingQuality = value;
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the origin for half-toning and dithering.
        /// </summary>
        public short RenderOriginX
        {
            get => mRenderOriginX;
            set => mRenderOriginX = value;
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the origin for half-toning and dithering.
        /// </summary>
        public short RenderOriginY
        {
            get => mRenderOriginY;
            set => mRenderOriginY = value;
        }

        /// <summary>
        /// Gets or sets the contrast setting of the glass text.
        /// </summary>
        public short TextContrast
        {
            get => mTextContrast;
            set => mTextContrast = value;
        }

        /// <summary>
        /// Gets or sets a value of the EmfPlusFilterType enumeration that specifies the resampling filter to use for the play record.
        /// </summary>
        public EmfPlusFilterType FilterType
        {
            get => mFilterType;
            set => mFilterType = value;
        }

        /// <summary>
        /// Gets or sets a value of the EmfPlusPixelOffsetMode enumeration that specifies how pixels are mapped relative to line endpoints.
        /// </summary>
        public EmfPlusPixelOffsetMode PixelOffset
        {
            get => mPixelOffset;
            set => mPixelOffset = value;
        }

        /// <summary>
        /// Gets or sets a value that contains a six-element array that specifies a world space to device space matrix.
        /// It cannot include a projection element.
        /// </summary>
        public Matrix WorldToDevice
        {
            get => mWorldToDevice;
            set => mWorldToDevice = value;
        }

        /// <summary>
        /// Gets or sets an optional EmfPlus Palette object.
        /// </summary>
        public EmfPlusPalette Palette
        {
            get => mPalette;
            set => mPalette = value;
        }

        #endregion
    }
}
