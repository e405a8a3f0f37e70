using System.Collections.Generic;
using Brush = GalnoRas.Signature.Domain.Extensions.Brush;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesSignTextOptions : SignTextOptions, IOpacity, ITextAlignment
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSignTextOptions"/> class.
        /// </summary>
        public ImagesSignTextOptions()
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSignTextOptions"/> class.
        /// </summary>
        /// <param name="text">Text for signature.</param>
        public ImagesSignTextOptions(string text)
            : base(text)
        {
            InitializeDefaults();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets border dash style.
        /// </summary>
        public ExtendedDashStyle BorderDashStyle { get; set; }
        /// <summary>
        /// Opacity value that means fully opaque.
        /// </summary>
        internal static readonly double FullOpacity = 1.0;

        /// <summary>
        /// Gets or sets border transparency of signature. Valid range is 0 to 1. 1 is opaque. 0 is transparent.
        /// </summary>
        public double BorderTransparency { get; set; }

        /// <summary>
        /// Gets or sets border weight.
        /// </summary>
        public double BorderWeight { get; set; }

        /// <summary>
        /// Gets or sets background transparency of signature.
        /// </summary>
        public double BackgroundTransparency { get; set; }

        /// <summary>
        ///  Specific implementation of text as image signature.
        /// </summary>
        public ImagesTextSignatureImplementation SignatureImplementation { get; set; }

        /// <inheritdoc />
        public double Opacity
        {
            // Opacity is stored only as the complement of BackgroundTransparency. For example,
            // setting Opacity to 0.3 stores 0.7. Nothing is clamped here, and BorderTransparency
            // is unaffected.
            get { return 1.0 - BackgroundTransparency; }
            set { BackgroundTransparency = 1.0 - value; }
        }

        /// <summary>
        /// Gets or sets document page number for signature.
        /// </summary>
        public override int DocumentPageNumber { get; set; }

        /// <summary>
        /// Gets or sets pages setup to sign document.
        /// </summary>
        public PagesSetup PagesSetup { get; set; }

        /// <summary>
        /// Gets or sets value indicates whether need to sign all document pages.
        /// </summary>
        public bool SignAllPages { get; set; }

        /// <inheritdoc />
        public override Brush BackgroundBrushStyle { get; set; }

        /// <inheritdoc />
        public TextHorizontalAlignment TextHorizontalAlignment { get; set; }

        /// <inheritdoc />
        public TextVerticalAlignment TextVerticalAlignment { get; set; }
        #endregion

        internal void InitializeDefaults()
        {
            BorderDashStyle = ExtendedDashStyle.Default;
            // With both transparencies at 0, the border and background start fully opaque.
            BorderTransparency = 0.0;
            BorderWeight = 1.0;
            BackgroundTransparency = 0.0;
            SignatureImplementation = ImagesTextSignatureImplementation.TextAsImage;
            DocumentPageNumber = 1;
            // Each instance gets its own PagesSetup, so instances never share page settings.
            PagesSetup = new PagesSetup();
            SignAllPages = false;            
            TextHorizontalAlignment = TextHorizontalAlignment.Left;
            TextVerticalAlignment = TextVerticalAlignment.Top;
        }

        /// <summary>
        /// Built once and cached in renderData. Border or Appearance changes made after the first
        /// call do not reach the cached style. An ImageAppearance takes precedence over the border
        /// properties.
        /// </summary>
        internal override LineStyle GetRenderData()
        {
            if (renderData == null)
            {
                renderData = new LineStyle();
                if (Appearance != null && Appearance is ImageAppearance)
                {
                    ImageConverter.ApplyAppearance(Appearance as ImageAppearance, renderData);
                }
                else
                {
                    renderData.SetColor(this.BorderColor);
                    renderData.SetDashPattern(DashPatternProvider.GetDashArray(this.BorderDashStyle));
                    // BorderWeight is truncated to int, e.g. 1.9 becomes 1 and 0.5 becomes 0.
                    renderData.SetWidth((int)this.BorderWeight);
                }
            }
            return renderData;
        }

        internal double GetBorderOpacity()
        {
            // The transparency is inverted before normalising. For example, 0.25 becomes an
            // opacity of 0.75.
            return ImageConverter.NormalizeOpacity(1.0 - BorderTransparency);
        }

        internal double GetBackgroundOpacity()
        {
            return ImageConverter.NormalizeOpacity(1.0 - BackgroundTransparency);
        }

        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, documentPagesCount);
        }
    }
}
