namespace GalnoRas.Comparison.Pdf.Styles
{
    /// <summary>
    /// ComparisonTableStyle class 
    /// </summary>
    internal class ComparisonTableStyle : IShapeSize, ComparisonStateBase
    {
        #region Fields

        /// <summary>
        /// No constructor: width and height are 0 until set, and the setters accept any value,
        /// including zero or negative.
        /// </summary>
        private double width;

        private double height;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the width of the table. 
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the table.  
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
