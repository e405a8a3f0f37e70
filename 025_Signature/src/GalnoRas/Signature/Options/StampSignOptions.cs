using GalnoRas.Signature.Domain;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Defines the document settings are used during document processing.
    /// It is one of the base signing methods.
    /// </summary>
    public abstract class StampSignOptions : SignImageOptions
    {
        private StampType _stampType;
        private List<StampLine> _outerLines;
        private List<StampLine> _innerLines;
        private Color _backgroundColor;
        /// <summary>
        /// The brush style is not set by InitializeDefaults, so it starts null.
        /// </summary>
        private GalnoRas.Signature.Domain.Extensions.Brush _brushStyle;
        private StampBackgroundCropType _colorCropType;
        private StampBackgroundCropType _imageCropType;

        /// <summary>
        /// Initializes a new instance of the <see cref="StampSignOptions" /> class.
        /// </summary>
        public StampSignOptions()
        {
            this.InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StampSignOptions" /> class.
        /// </summary>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public StampSignOptions(int left, int top, int width, int height) : this()
        {
            // this() has already run InitializeDefaults. Position and size are applied afterwards,
            // so they override any defaults.
            Left = left;
            Top = top;

            Width = width;
            Height = height;
        }

        #region Stamp options

        /// <summary>
        /// The type of the stamp to be painted.
        /// Use constant fields to define <see cref="StampLine" />size and type.
        /// </summary>
        public StampType StampType
        {
            get { return _stampType; }
            set { _stampType = value; }
        }

        /// <summary>
        /// Gets the list of StampLines to represent the external (outer) border of the Stamp.
        /// </summary>
        /// <value>
        /// The external outer of the Stamp.
        /// </value>
        public List<StampLine> OuterLines { get { return _outerLines; } private set { _outerLines = value; } }

        /// <summary>
        /// Gets the list of StampLines to represent the internal (inner) border of the Stamp.
        /// </summary>
        /// <value>
        /// The internalStampLine of the internal.
        /// </value>
        public List<StampLine> InnerLines { get { return _innerLines; } private set { _innerLines = value; } }

        /// <summary>
        /// Gets or sets the color of the background visible image signature.
        /// </summary>
        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the background Brush style of the image where the signature is placed.
        /// </summary>
        /// <value>
        /// The background Brush style.
        /// </value>
        public GalnoRas.Signature.Domain.Extensions.Brush BackgroundBrushStyle
        {
            get { return _brushStyle; }
            set { _brushStyle = value; }
        }

        /// <summary>
        /// Gets or sets the type of the color crop of the background color by the form of the stamp.
        /// AroundArea - background color stamped in an area without inner image. Inner image holes are used.
        /// InnerArea - background color stamped in the inner image area. Inner image is displayed as is.
        /// Default is StampBackgroundCropType.InnerArea.
        /// </summary>
        /// <value>
        /// The type of the background crop color.
        /// </value>
        public StampBackgroundCropType BackgroundColorCropType
        {
            get { return _colorCropType; }
            set { _colorCropType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the background image crop by the form of the stamp.
        /// AroundArea - background image stamped in an area without inner image. Inner image holes are used.
        /// InnerArea - background image stamped in the inner image area. Inner image is displayed as is.
        /// Default is StampBackgroundCropType.InnerArea.
        /// </summary>
        /// <value>
        /// The type of the background image crop.
        /// </value>
        public StampBackgroundCropType BackgroundImageCropType
        {
            get { return _imageCropType; }
            set { _imageCropType = value; }
        }
        #endregion
        #region private voids
        internal void InitializeDefaults()
        {
            this.StampType = StampTypes.Round;
            // The line lists are created here and their setters are private, so they are never
            // null after construction. Callers fill them through Add.
            this.OuterLines = new List<StampLine>();
            // Inner lines share the rule for outer lines: at least one of the two lists must be
            // non-empty before validation.
            this.InnerLines = new List<StampLine>();
            // A transparent background means the stamp paints no fill unless a color is set.
            this.BackgroundColor = Color.Transparent;
            // Both crop types default to InnerArea, as their property docs state.
            this.BackgroundColorCropType = StampBackgroundCropType.InnerArea;
            this.BackgroundImageCropType = StampBackgroundCropType.InnerArea;
        }
        #endregion

        #region internal voids
        internal override ImageConverter CreateState()
        {
            // Each call returns a new StampRenderer, which renders this stamp.
            return new StampRenderer();
        }

        internal override void ValidateOptions()
        {
            // Options left at their defaults fail here, because both line lists start empty.
            if (this.OuterLines.Count == 0 && this.InnerLines.Count == 0)
            {
                this.ThrowError(StringDecryptor.GetString(-2029200078), new string[0]);
            }
        }

        /// <summary>
        /// Adds nothing beyond the base cleanup.
        /// </summary>
        internal override void ClearResources()
        {
            base.ClearResources();
        }
        #endregion
    }
}
