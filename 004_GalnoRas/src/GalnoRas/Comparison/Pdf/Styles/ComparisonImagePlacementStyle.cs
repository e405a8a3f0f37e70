namespace GalnoRas.Comparison.Pdf.Styles
{
    /// <summary>
    /// ComparisonImagePlacementStyle class 
    /// </summary>
    internal class ComparisonImagePlacementStyle : IImageSize, ComparisonStateBase
    {
        #region Fields

        private double width;

        private double height;

        #endregion

        /// <summary>
        /// Sizes are stored exactly as passed, in whatever unit the caller uses; zero or negative
        /// values are not rejected here.
        /// </summary>
        internal ComparisonImagePlacementStyle(double width, double height) 
        {
            this.Width = width;
            this.Height = height;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets width of the image. 
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }

            // The size can still change after construction.
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets height of the image. 
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }

            set
            {
                this.height = value;
            }
        }

        #endregion
    }
}
