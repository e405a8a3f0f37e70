using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base class for signing document with string
    /// </summary>
    public abstract class SignTextOptions : SignOptions, IRectangle, IAlignment, IRotation
    {
        #region Fields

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
        private string mText;
        private bool mSignAllPages;
        private SignatureFont mFont;
        private Color mForeColor;
        private Color mBorderColor;
        private Color mBackgroundColor;
        /// <summary>
        /// The constructor does not set this, so it stays null unless assigned.
        /// </summary>
        private GalnoRas.Signature.Domain.Extensions.Brush mBackgroundBrushStyle;
        /// <summary>
        /// Miscellaneous
        /// </summary>
        internal static readonly Color DefaultForeColor = Color.Black;
        internal static readonly Color DefaultBackgroundColor = Color.Transparent;

        /// <summary>
        /// Caches the stream returned by CreateStream. ClearResources disposes it and sets it to
        /// null.
        /// </summary>
        private Stream mFontStream;
        #endregion

        #region Constructors

        /// <summary>
        /// Create(default) instance of SignTextOptions
        /// </summary>
        protected SignTextOptions()
        {
            // Defaults: position (1, 1), zero size, Left/Top alignment, black text, transparent
            // background and border, first page only.
            this.Left = 1;
            this.Top = 1;

            // Text starts at zero width and height, unlike image options, which start at 100 x
            // 100.
            this.Width = 0;
            this.Height = 0;
            this.LocationMeasureType = MeasureType.Pixels;
            this.SizeMeasureType = MeasureType.Pixels;
            // Alignment starts at explicit Left and Top rather than the Default values that image
            // options use.
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
            this.Margin = new Padding();
            this.MarginMeasureType = MeasureType.Pixels;
            this.SignAllPages = false;
            this.BackgroundColor = SignTextOptions.DefaultBackgroundColor;
            this.BorderColor = Color.Transparent;
            this.ForeColor = SignTextOptions.DefaultForeColor;
            // Font starts as a new SignatureFont, so Font is non-null unless reassigned.
            this.Font = new SignatureFont();
            this.Stretch = StretchMode.None;
        }

        /// <summary>
        /// Create instance of SignTextOptions
        /// </summary>
        /// <param name="text">Text of String</param>
        protected SignTextOptions(string text)
            : this()
        {
            // Text is not checked here; ValidateOptions rejects null or empty text later.
            this.Text = text;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Get or set left position on the page
        /// </summary>
        public virtual int Left
        {
            get { return this.mLeft; }
            set { this.mLeft = value; }
        }
        /// <summary>
        /// Get or set top position on the page
        /// </summary>
        public virtual int Top
        {
            get { return this.mTop; }
            set { this.mTop = value; }
        }
        /// <summary>
        /// Get or set width on the page
        /// </summary>
        public int Width
        {
            get { return this.mWidth; }
            set { this.mWidth = value; }
        }
        /// <summary>
        /// Get or set height on the page
        /// </summary>
        public int Height
        {
            get { return this.mHeight; }
            set { this.mHeight = value; }
        }
        /// <summary>
        /// Get or set MeasureType of text location on the page
        /// </summary>
        public MeasureType LocationMeasureType
        {
            get { return this.mLocationMeasureType; }
            set { this.mLocationMeasureType = value; }
        }
        /// <summary>
        /// Get or set of MeasureType of text size
        /// </summary>
        public MeasureType SizeMeasureType
        {
            get { return this.mSizeMeasureType; }
            set { this.mSizeMeasureType = value; }
        }
        /// <summary>
        /// Get or set StretchType of twxt on the page
        /// </summary>
        public StretchMode Stretch
        {
            get { return this.mStretch; }
            set { this.mStretch = value; }
        }
        /// <summary>
        /// Get or set rotation angle of the text on the page
        /// </summary>
        public int RotationAngle
        {
            get { return this.mRotationAngle; }
            set 
            { 
                // Only rotation marks these options as needing refresh.
                this.mRotationAngle = value; 
                this.SetNeedsRefresh(true);
            }
        }
        /// <summary>
        /// Get or set HorizontalAlignment of text in the margin
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.mHorizontalAlignment; }
            set { this.mHorizontalAlignment = value; }
        }
        /// <summary>
        /// Get or set VerticalAlignment of text in the margin
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return this.mVerticalAlignment; }
            set { this.mVerticalAlignment = value; }
        }
        /// <summary>
        /// Get or set margin of natext
        /// </summary>
        public virtual Padding Margin
        {
            get { return this.mMargin; }
            set { this.mMargin = value; }
        }
        /// <summary>
        /// Get or set image MeasureType of margin of the text
        /// </summary>
        public MeasureType MarginMeasureType
        {
            get { return this.mMarginMeasureType; }
            set { this.mMarginMeasureType = value; }
        }
        /// <summary>
        /// Get or set text of signature
        /// </summary>
        public string Text
        {
            get { return this.mText; }
            set { this.mText = value; }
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
        /// Get or set font settings
        /// </summary>
        public SignatureFont Font
        {
            get { return this.mFont; }
            set { this.mFont = value; }
        }
        /// <summary>
        /// Get or set text foreground color
        /// </summary>
        public virtual System.Drawing.Color ForeColor
        {
            get { return this.mForeColor; }
            set { this.mForeColor = value; }
        }
        /// <summary>
        /// Get or set border color
        /// </summary>
        public virtual System.Drawing.Color BorderColor
        {
            get { return this.mBorderColor; }
            set { this.mBorderColor = value; }
        }
        /// <summary>
        /// Get or set background color of text signature
        /// </summary>
        public virtual System.Drawing.Color BackgroundColor
        {
            get { return this.mBackgroundColor; }
            set { this.mBackgroundColor = value; }
        }
        /// <summary>
        /// Get or set instance of brush type style
        /// </summary>
        public virtual GalnoRas.Signature.Domain.Extensions.Brush BackgroundBrushStyle
        {
            get { return this.mBackgroundBrushStyle; }
            set { this.mBackgroundBrushStyle = value; }
        }
        
        #endregion

        /// <summary>
        /// Get cached stream of the signature
        /// </summary>
        internal Stream GetCachedStream()
        {
            Stream result = this.mFontStream;
            // The first call renders and caches the stream. Later calls return the same stream,
            // even after the options change, until ClearResources runs.
            if (result == null)
            {
                this.mFontStream = this.CreateStream();
                result = this.mFontStream;
            }
            return result;
        }
        /// <summary>
        /// Create stream of the signature
        /// </summary>
        internal virtual Stream CreateStream()
        {
            // Each call makes a fresh renderer through CreateState. No renderer state is kept
            // between calls.
            return this.CreateState().CreateClone(this);
        }

        /// <summary>
        /// Create renderer of signature
        /// </summary>
        internal virtual ImageConverter CreateState()
        {
            // Derived kinds override this to supply a different renderer.
            return new TextSignatureRenderer();
        }

        /// <summary>
        /// Check horizontal alignment of the text
        /// </summary>
        internal bool IsPlacementDefault()
        {
            return AlignmentMapper.HasHorizontalAlignment(this);
        }

        /// <summary>
        /// Check vertical alignment of the text
        /// </summary>
        internal bool IsAligned()
        {
            return AlignmentMapper.HasVerticalAlignment(this);
        }

        internal override void ClearResources()
        {
            if (mFontStream != null)
            {
                // The cached stream is disposed here, so any caller still holding it has a
                // disposed stream. The next GetCachedStream builds a new one.
                mFontStream.Dispose();
                mFontStream = null;
            }
        }

        /// <summary>
        /// Validate setted options
        /// </summary>
        internal override void ValidateOptions()
        {
            // Null and empty text are rejected; whitespace-only text passes.
            if (string.IsNullOrEmpty(this.Text))
            {
                base.ThrowError(SignatureConst.SignatureTextCanNotBeNull);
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
    }
}
