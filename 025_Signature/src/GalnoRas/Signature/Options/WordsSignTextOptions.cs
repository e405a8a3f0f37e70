using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The text signature options for words documents
    /// </summary>
    public class WordsSignTextOptions : SignTextOptions, IOpacity, ITextAlignment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignTextOptions" /> class.
        /// </summary>
        public WordsSignTextOptions()
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignTextOptions"/> class.
        /// </summary>
        /// <param name="text">The signature text.</param>
        public WordsSignTextOptions(String text)
            : base(text)
        {
            Init();
        }

        /// <summary>
        /// Full opacity. Opacity and transparency are stored as complements of this value.
        /// </summary>
        internal static readonly double DefaultScale = 1;

        #region Properties

        /// <summary>
        /// Gets or sets the border dash style.
        /// </summary>
        /// <value>
        /// The border dash style.
        /// </value>
        public ExtendedDashStyle BorderDashStyle { get; set; }

        /// <summary>
        /// Gets or sets the border transparency.
        /// </summary>
        /// <value>
        /// The border transparency.
        /// </value>
        public double BorderTransparency { get; set; }

        /// <summary>
        /// Gets or sets the border weight.
        /// </summary>
        /// <value>
        /// The border weight.
        /// </value>
        public double BorderWeight { get; set; }

        /// <summary>
        /// Gets or sets the background transparency.
        /// </summary>
        /// <value>
        /// The background transparency.
        /// </value>
        public double BackgroundTransparency { get; set; }

        /// <summary>
        /// Gets or sets the signature implementation method.
        /// </summary>
        /// <value>
        /// The signature implementation.
        /// </value>
        public WordsTextSignatureImplementation SignatureImplementation { get; set; }

        /// <summary>
        /// Gets or sets the Content Control's or Form Field's title. This is the text of the control.
        /// </summary>
        public string FormTextFieldTitle { get; set; }

        /// <summary>
        /// Gets or sets the type of the field of Form Field or Structured Document Tag Control.
        /// </summary>
        public WordsFormTextFieldType FormTextFieldType { get; set; }

        /// <summary>
        /// Gets or sets the shape type.
        /// </summary>
        /// <value>
        /// The shape type.
        /// </value>
        public WordsTextShapeType ShapeType { get; set; }

        /// <summary>
        /// Gets or sets the background brush style.
        /// </summary>
        /// <value>
        /// The background brush style.
        /// </value>
        public override Brush BackgroundBrushStyle { get; set; }

        /// <summary>
        /// Gets or sets the text horizontal alignment.
        /// </summary>
        /// <value>
        /// The text horizontal alignment.
        /// </value>
        public TextHorizontalAlignment TextHorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the text vertical alignment.
        /// </summary>
        /// <value>
        /// The text vertical alignment.
        /// </value>
        public TextVerticalAlignment TextVerticalAlignment { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs after the base constructor, so these values override base defaults: a 100 by 100
        /// box at left 10, top 10, drawn as a text stamp with a border of weight 1.
        /// </summary>
        private void Init()
        {
            BorderDashStyle =  ExtendedDashStyle.Default;
            BorderTransparency = 0;
            BorderWeight = 1;
            BackgroundTransparency = 0;
            Left = 10;
            Top = 10;
            Height = 100;
            Width = 100;
            SignatureImplementation = WordsTextSignatureImplementation.TextStamp;
            FormTextFieldType = WordsFormTextFieldType.AllTextTypes;
            ShapeType = WordsTextShapeType.Rectangle;
            TextHorizontalAlignment = TextHorizontalAlignment.Left;
            TextVerticalAlignment = TextVerticalAlignment.Top;
        }

        #endregion Methods

        /// <summary>
        /// Stored as BackgroundTransparency. Example: Opacity 0.25 stores a transparency of 0.75.
        /// Values outside 0 to 1 are not clamped.
        /// </summary>
        public double Opacity
        {
            get
            {
                return DefaultScale - BackgroundTransparency;
            }
            set
            {
                BackgroundTransparency = DefaultScale - value;
            }
        }

        /// <summary>
        /// Built only while renderData is null. Property changes made after it is built are not
        /// picked up unless renderData is cleared.
        /// </summary>
        internal override LineStyle GetRenderData()
        {
            if (renderData == null)
            {
                renderData = new LineStyle();

                // An image appearance supplies the style, and the border properties are not used.
                if (Appearance != null && Appearance is ImageAppearance)
                {
                    ImageConverter.ManageStyle((ImageAppearance)Appearance, renderData);
                }
                else
                {
                    renderData.SetColor(BorderColor);
                    renderData.SetDashPattern(DashPatternProvider.GetDashArray(BorderDashStyle));
                    // The weight is truncated: 1.9 gives 1 and 0.5 gives 0.
                    renderData.SetWidth((int)BorderWeight);
                }
            }
            return renderData;
        }

        /// <summary>
        /// Complement of BorderTransparency, passed through ImageConverter.GetDoubleValue. Example:
        /// a transparency of 0.3 gives 0.7.
        /// </summary>
        internal double GetBorderOpacity()
        {
            return ImageConverter.GetDoubleValue(DefaultScale - BorderTransparency);
        }

        internal double GetBackgroundOpacity()
        {
            return ImageConverter.GetDoubleValue(DefaultScale - BackgroundTransparency);
        }
    }
}
