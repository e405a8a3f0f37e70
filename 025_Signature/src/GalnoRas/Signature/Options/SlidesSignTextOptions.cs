using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Defines the document settings are used during document processing.
    /// It is one of the base signing methods.
    /// The document gets a handwritten signature depends on a handwriting font.
    /// If the "HandwritingSignatureImplementation.TextStamp" option selected tetx signature is displayed in a bubble.
    /// </summary>
    public class SlidesSignTextOptions : SignTextOptions, IOpacity, ITextAlignment
    {
        private double _borderTransparency;
        private double _borderWeight;
        private double _backgroundTransparency;
        private SlidesTextSignatureImplementation _signatureImplementation;
        private SlidesTextShapeType _shapeType;
        private Brush _brushStyle;
        private TextHorizontalAlignment _horizontalAlignment;
        private TextVerticalAlignment _verticalAlignment;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignTextOptions" /> class.
        /// </summary>
        public SlidesSignTextOptions()
        {
            // Init runs after the base constructor, so its values replace any defaults the base
            // set.
            this.Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignTextOptions" /> class.
        /// </summary>
        /// <param name="text">The text content.</param>
        public SlidesSignTextOptions(string text)
            : base(text)
        {
            // The text comes from the base constructor, and Init then applies the Slides defaults
            // on top of it.
            this.Init();
        }

        /// <summary>
        /// Gets or sets the transparency of the border.
        /// </summary>
        public double BorderTransparency
        {
            get { return _borderTransparency; }
            set { _borderTransparency = value; }
        }

        /// <summary>
        /// Gets or sets the weight of the border.
        /// </summary>
        public double BorderWeight
        {
            get { return _borderWeight; }
            set { _borderWeight = value; }
        }

        /// <summary>
        /// Gets or sets the transparency of the visible image signature background image.
        /// </summary>
        public double BackgroundTransparency
        {
            get { return _backgroundTransparency; }
            set { _backgroundTransparency = value; }
        }

        /// <summary>
        /// The implementation type of a text signature for Slides documents
        /// Default is TextStamp.
        /// TextStamp:  A signature represents a cut of a stamp with a bounding box.
        /// TextOnImage: A signature represents plain text.
        /// </summary>
        public SlidesTextSignatureImplementation SignatureImplementation
        {
            get { return _signatureImplementation; }
            set { _signatureImplementation = value; }
        }

        /// <summary>
        /// Gets or sets the type of shape for the Signature.
        /// The actual shape used is independent of the Write method chosen for creating the Signature.
        /// For example, if ShapeType is set to Rectangle the shape for the Underline and TextStamp Write Methods will be a rectangle instead of the default for those types.
        /// The default for the TextStamp mode is a Rectangle.
        /// </summary>
        /// <value>
        /// The type of shape for the Signature.
        /// </value>
        /// <remarks>
        /// Setting this value to None will cause the Signature rendering to not troncate the signature field but instead shape it using the text.
        /// When ShapeType is set to None the following options are ignored: BorderWeight, BorderColor, BackgroundTransparency and BorderTransparency.
        /// </remarks>
        public SlidesTextShapeType ShapeType
        {
            get { return _shapeType; }
            set { _shapeType = value; }
        }

        /// <summary>
        /// Gets or sets the background Brush style of the image where the signature is placed.
        /// </summary>
        /// <value>
        /// The background Brush style.
        /// </value>
        public override Brush BackgroundBrushStyle 
        {
            get { return _brushStyle; }
            set { _brushStyle = value; }
        }

        /// <summary>
        /// Gets or sets the text horizontal alignment.
        /// </summary>
        /// <value>
        /// The text horizontal alignment.
        /// </value>
        public TextHorizontalAlignment TextHorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the text vertical alignment.
        /// </summary>
        /// <value>
        /// The text vertical alignment.
        /// </value>
        public TextVerticalAlignment TextVerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; }
        }

        #region private voids

        private void Init()
        {
            Top = 1;
            Left = 1;

            Height = 100;
            Width = 100;

            BorderWeight = 1.0;

            BorderColor = System.Drawing.Color.Black;
            BackgroundColor = System.Drawing.Color.Transparent;

            // New options draw a rectangular text stamp with a black 1-unit border on a
            // transparent background, and text aligned top-left.
            SignatureImplementation = SlidesTextSignatureImplementation.TextStamp;
            ShapeType = SlidesTextShapeType.Rectangle;
            TextHorizontalAlignment = TextHorizontalAlignment.Left;
            TextVerticalAlignment = TextVerticalAlignment.Top;
        }
        #endregion

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public double Opacity
        {
            get
            {
                // Opacity is stored as the complement of BackgroundTransparency. Transparency 0.25
                // reads as Opacity 0.75. Nothing clamps the value, so Opacity 1.5 stores -0.5.
                return 1 - BackgroundTransparency;
            }
            set
            {
                // Setting Opacity 0.4 stores BackgroundTransparency 0.6. With the default
                // transparency of 0, Opacity reads 1.
                BackgroundTransparency = 1 - value;
            }
        }

        #region internal voids
        internal override LineStyle GetRenderData()
        {
            // The line style is built once and reused while renderData is non-null. Changes to
            // BorderColor, BorderWeight or Appearance made after the first call are not picked up
            // until the field is cleared.
            if (this.renderData == null)
            {
                this.renderData = new LineStyle();
                // With an ImageAppearance, the appearance decides the line style, and BorderColor
                // and BorderWeight are not used.
                if (Appearance != null && Appearance is ImageAppearance)
                {
                    ImageConverter.ApplyAppearanceSettings(this.Appearance as ImageAppearance, this.renderData);
                }
                else
                {
                    this.renderData.SetColor(BorderColor);
                    // This branch always uses a solid dash pattern, whatever dash style is set
                    // elsewhere.
                    this.renderData.SetDashPattern(DashPatternProvider.GetDashArray(GalnoRas.Signature.Domain.DashStyle.Solid));
                    // The cast truncates, so a weight of 1.9 gives width 1 and 0.5 gives width 0.
                    this.renderData.SetWidth((int)BorderWeight);
                }
            }
            return this.renderData;
        }
        #endregion
    }
}
