namespace GalnoRas.Comparison.Pdf.Styles
{
    using System.Drawing;

    using GalnoRas.Comparison.Pdf.Contracts;

    /// <summary>
    /// ComparisonCellStyle class 
    /// </summary>
    internal class ComparisonCellStyle : ICellBorderFormat, ComparisonStateBase
    {
        #region Fields

        /// <summary>
        /// System.Drawing.Color is a struct, so each border and the fill start as Color.Empty,
        /// never null, until set.
        /// </summary>
        private Color topBorderColor;

        private Color bottomBorderColor;

        private Color leftBorderColor;

        private Color rightBorderColor;

        /// <summary>
        /// The fill is kept apart from the four borders; setting one never changes another.
        /// </summary>
        private Color cellFillColor;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets top border color.
        /// </summary>
        public Color TopBorderColor
        {
            // This class uses System.Drawing.Color, unlike the DraneZo.Color in
            // ComparisonAnnotationStyle; convert between them when mixing the two.
            get
            {
                return this.topBorderColor;
            }

            // Values are stored as given, with no checks.
            set
            {
                this.topBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets bottom border color.
        /// </summary>
        public Color BottomBorderColor
        {
            get
            {
                return this.bottomBorderColor;
            }

            set
            {
                this.bottomBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets left border color.
        /// </summary>
        public Color LeftBorderColor
        {
            get
            {
                return this.leftBorderColor;
            }

            set
            {
                this.leftBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets right border color.
        /// </summary>
        public Color RightBorderColor
        {
            get
            {
                return this.rightBorderColor;
            }

            set
            {
                this.rightBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets Cell fill color color.
        /// </summary>
        public Color CellFillColor
        {
            get
            {
                return this.cellFillColor;
            }

            set
            {
                this.cellFillColor = value;
            }
        }
        
        #endregion
    }
}
