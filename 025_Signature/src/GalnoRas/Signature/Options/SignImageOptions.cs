using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base class for signing document with image
    /// </summary>
    public abstract class SignImageOptions : SignOptions, IRectangle, IAlignment, IRotation, IOpacity
    {
        #region Fields

        /// <summary>
        /// mImageStream caches the stream built by EnsureImageStream. It is separate from the
        /// ImageStream property, whose value is held in the ImageConverter state.
        /// </summary>
        private int mLeft;
        private int mTop;
        private int mWidth;
        private int mHeight;
        private MeasureType mLocationMeasureType;
        private MeasureType mSizeMeasureType;
        private StretchMode mStretch;
        private int mRotationAngle;
        private HorizontalAlignment mHorizontalAlignment;
        private VerticalAlignment mVerticalAlignment;
        private Padding mMargin;
        private MeasureType mMarginMeasureType;
        private bool mSignAllPages;
        private ImageConverter mImageConverter;
        private Stream mImageStream;

        #endregion

        #region Constructors

        /// <summary>
        /// Create(default) instance of SignImageOptions
        /// </summary>
        protected SignImageOptions()
        {
            // Defaults place a 100 x 100 pixel image at (1, 1) on the first page only, with no
            // margin and full opacity.
            Left = 1;
            Top = 1;
            Width = 100;
            Height = 100;
            SignAllPages = false;
            VerticalAlignment = VerticalAlignment.Default;
            HorizontalAlignment = HorizontalAlignment.Default;
            SizeMeasureType = MeasureType.Pixels;
            LocationMeasureType = MeasureType.Pixels;
            MarginMeasureType = MeasureType.Pixels;

            // Margin starts as an empty Padding, so the default state has a margin object to read.
            Margin = new Padding();
            // Opacity is stored in the converter state, so this line triggers GetOptionsState and
            // thus CreateState. A CreateState override runs here, before any derived constructor
            // body, and must not rely on derived fields.
            Opacity = 1.0;
            Stretch = StretchMode.None;
        }

        /// <summary>
        /// Create instance of SignImageOptions
        /// </summary>
        /// <param name="imageGuid">Guid of image</param>
        protected SignImageOptions(string imageGuid)
            : this()
        {
            // The guid goes into the converter state, not into a field of this class.
            ImageGuid = imageGuid;
        }

        /// <summary>
        /// Create instance of SignImageOptions
        /// </summary>
        /// <param name="imageStream">Stream of image</param>
        protected SignImageOptions(Stream imageStream)
            : this()
        {
            // The stream passed in is stored in the converter state. It is not the cached stream
            // that EnsureImageStream returns.
            ImageStream = imageStream;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets Guid of the image
        /// </summary>
        public string ImageGuid
        {
            get { return this.GetOptionsState().ImageGuid; }
            set { this.GetOptionsState().ImageGuid = value; }
        }
        /// <summary>
        /// Gets or sets Stream of the image
        /// </summary>
        public Stream ImageStream
        {
            get { return this.GetOptionsState().ImageStream; }
            set { this.GetOptionsState().ImageStream = value; }
        }
        /// <summary>
        /// Get or set left position of image on the page
        /// </summary>
        public virtual int Left
        {
            get { return this.mLeft; }
            set { this.mLeft = value; }
        }
        /// <summary>
        /// Get or set top position of image on the page
        /// </summary>
        public virtual int Top
        {
            get { return this.mTop; }
            set { this.mTop = value; }
        }
        /// <summary>
        /// Get or set width of image on the page
        /// </summary>
        public int Width
        {
            get { return this.mWidth; }
            set { this.mWidth = value; }
        }
        /// <summary>
        /// Get or set height of image on the page
        /// </summary>
        public int Height
        {
            get { return this.mHeight; }
            set { this.mHeight = value; }
        }
        /// <summary>
        /// Get or set MeasureType of image location on the page
        /// </summary>
        public MeasureType LocationMeasureType
        {
            get { return this.mLocationMeasureType; }
            set { this.mLocationMeasureType = value; }
        }
        /// <summary>
        /// Get or set of MeasureType of image size
        /// </summary>
        public MeasureType SizeMeasureType
        {
            get { return this.mSizeMeasureType; }
            set { this.mSizeMeasureType = value; }
        }
        /// <summary>
        /// Get or set StretchType of image on the page
        /// </summary>
        public StretchMode Stretch
        {
            get { return this.mStretch; }
            set { this.mStretch = value; }
        }
        /// <summary>
        /// Get or set rotation angle of image on the page
        /// </summary>
        public int RotationAngle
        {
            get { return this.mRotationAngle; }
            set 
            { 
                // Only rotation marks the options as needing refresh; the other setters leave the
                // flag alone.
                this.mRotationAngle = value;
                this.SetNeedsRefresh(true);
            }
        }
        /// <summary>
        /// Get or set HorizontalAlignment of image in the margin
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.mHorizontalAlignment; }
            set { this.mHorizontalAlignment = value; }
        }
        /// <summary>
        /// Get or set VerticalAlignment of image in the margin
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return this.mVerticalAlignment; }
            set { this.mVerticalAlignment = value; }
        }
        /// <summary>
        /// Get or set margin of image
        /// </summary>
        public virtual Padding Margin
        {
            get { return this.mMargin; }
            set { this.mMargin = value; }
        }
        /// <summary>
        /// Get or set image MeasureType of margin of the image
        /// </summary>
        public MeasureType MarginMeasureType
        {
            get { return this.mMarginMeasureType; }
            set { this.mMarginMeasureType = value; }
        }
        /// <summary>
        /// Get or set opacity(1.0 = opaque, 0.0 = transparent)
        /// </summary>
        public double Opacity
        {
            get { return this.GetOptionsState().Opacity; }
            set { this.GetOptionsState().Opacity = value; }
        }
        /// <summary>
        /// Get or set sign only first page or all pages of document 
        /// </summary>
        public bool SignAllPages
        {
            get { return this.mSignAllPages; }
            set { this.mSignAllPages = value; }
        }
        /// <summary>
        /// Get rectangle of the image based on Left, Top, Width and Height
        /// </summary>
        public Rectangle Rectangle
        {
            // A new Rectangle is built on each read from the raw values, with no unit conversion.
            // Its units are whatever LocationMeasureType and SizeMeasureType say.
            get { return new Rectangle(this.Left, this.Top, this.Width, this.Height); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get image signature state
        /// </summary>
        internal ImageConverter GetOptionsState()
        {
            // The state is created once on first use and reused afterwards. The constructor's
            // Opacity assignment is normally that first use.
            ImageConverter result = this.mImageConverter ?? this.CreateState();
            this.mImageConverter = result;//lazy init
            return result; 
        }

        /// <summary>
        /// Derived option kinds override this to supply their own converter type.
        /// </summary>
        internal virtual ImageConverter CreateState()
        {
            return new ImageConverter();
        }

        #endregion

        /// <summary>
        /// Get stream of image signature
        /// </summary>
        internal virtual Stream EnsureImageStream()
        {
            // The stream is built once from the options as they are now. Later property changes
            // are not reflected until ClearResources sets it back to null.
            if (this.mImageStream == null)
            {
                this.mImageStream = this.GetOptionsState().CreateClone(this);
            }
            return this.mImageStream;
        }

        /// <summary>
        /// Check horizontal alignment of the image
        /// </summary>
        internal bool IsPlacementDefault()
        {
            // The result is AlignmentMapper's horizontal-alignment check for these options.
            return AlignmentMapper.HasHorizontalAlignment(this);
        }

        /// <summary>
        /// Check vertical alignment of the image
        /// </summary>
        internal bool IsAligned()
        {
            return AlignmentMapper.HasVerticalAlignment(this);
        }

        /// <summary>
        /// Reset image signature state
        /// </summary>
        internal void ResetState()
        {
            this.GetOptionsState().Reset();
        }

        /// <summary>
        /// Both the state and the cached stream are dropped, so the next EnsureImageStream rebuilds
        /// from the current options. SetCropArea calls this whenever the crop area changes.
        /// </summary>
        internal override void ClearResources()
        {
            this.ResetState();
            this.mImageStream = null;
        }

        /// <summary>
        /// Validate setted options
        /// </summary>
        internal override void ValidateOptions()
        {
            // A non-empty guid or a non-null stream is enough; having both is allowed.
            if (string.IsNullOrEmpty(this.ImageGuid) && this.ImageStream == null)
            {
                base.ThrowError(SignatureConst.SignatureImageCanNotBeNull);
            }
        }

        /// <summary>
        /// Get numbers of pages to sign
        /// </summary>
        /// <param name="imagesCount">Count of images</param>
        internal override List<int> GetPageNumbers(int imagesCount)
        {
            return PageNumberResolver.ResolvePages(this.SignAllPages, base.PagesSetup, base.DocumentPageNumber, imagesCount);
        }
        /// <summary>
        /// Check whether image state holds data
        /// </summary>
        internal bool HasDigitalData()
        {
            return this.GetOptionsState().IsPathValid();
        }
        /// <summary>
        /// Check whether current image rappesent Digital signature appearance
        /// </summary>
        internal bool HasDigitalAppearance()
        {
            // This is false when Appearance is null.
            return (this.Appearance is DigitalSignatureAppearance);
        }

        /// <summary>
        /// Get signature render data
        /// </summary>
        internal override LineStyle GetRenderData()
        {
            // Render data is built once and kept. Changing Appearance afterwards does not change
            // the returned LineStyle.
            if (this.renderData == null)
            {
                this.renderData = new LineStyle();
                // Only an ImageAppearance copies its properties in; any other appearance leaves a
                // default LineStyle.
                if (this.Appearance != null && this.Appearance is ImageAppearance)
                {
                    ImageConverter.SetProperties(this.Appearance as ImageAppearance, this.renderData);
                }
            }
            return this.renderData;
        }
    }
}
