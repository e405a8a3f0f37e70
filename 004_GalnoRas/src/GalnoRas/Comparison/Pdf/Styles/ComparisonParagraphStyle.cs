namespace GalnoRas.Comparison.Pdf.Styles
{
    using GalnoRas.Comparison.Pdf.Contracts;
    using GalnoRas.Comparison.Pdf.Contracts.Enum;

    /// <summary>
    /// ComparisonParagraphStyle class 
    /// </summary>
    internal class ComparisonParagraphStyle : IParagraphFormat2, ComparisonStateBase
    {
        #region Fields

        /// <summary>
        /// No constructor sets defaults: alignment starts at the enum's default value, both indents
        /// and line spacing at 0, and XForm at null.
        /// </summary>
        private ParagraphAlignment3 horizontalAlignment;

        /// <summary>
        /// Indents are in millimetres per the property docs; values are stored without unit
        /// conversion or range checks.
        /// </summary>
        private double leftIndent;

        private double firstLineIndent;

        /// <summary>
        /// Held in percent, so a value of 150 means 150 percent; the default 0 is not turned into
        /// 100 here.
        /// </summary>
        private double lineSpacing;

        private ITransformValues xForm;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the alignment of the paragraph text.  
        /// </summary>
        public ParagraphAlignment3 HorizontalAlignment
        {
            get
            {
                return this.horizontalAlignment;
            }

            set
            {
                this.horizontalAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the indent from left in millimeters.
        /// Indicates how far the line should be indented from the left.
        /// </summary>
        public double LeftIndent
        {
            get
            {
                return this.leftIndent;
            }

            set
            {
                this.leftIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the first line indent in millimeters
        /// Indicates how far the first line of paragraph should be indented.
        /// </summary>
        public double FirstLineIndent
        {
            get
            {
                return this.firstLineIndent;
            }

            set
            {
                this.firstLineIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the line spacing in percent.
        /// </summary>
        public double LineSpacing
        {
            get
            {
                return this.lineSpacing;
            }

            set
            {
                this.lineSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the form that surrounds the string. 
        /// </summary>
        public ITransformValues XForm
        {
            get
            {
                return this.xForm;
            }

            // The setter keeps the reference it is given and accepts null.
            set
            {
                this.xForm = value;
            }
        }
        
        #endregion

    }
}
