namespace GalnoRas.Comparison.Pdf.Styles
{
    using DraneZo;

    /// <summary>
    /// ComparisonPageStyle class 
    /// </summary>
    internal class ComparisonPageStyle : IObjectSize, ComparisonStateBase
    {
        #region Fields

        private double height;

        private double width;

        #endregion

        /// <summary>
        /// Copies the height and width once, so later changes to pageInfo do not reach this object;
        /// a null pageInfo throws NullReferenceException.
        /// </summary>
        internal ComparisonPageStyle(PageInfo pageInfo)
        {
            this.Height = pageInfo.Height;
            this.Width = pageInfo.Width;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets height of the page.  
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

        /// <summary>
        /// Gets or sets width of the page.  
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
        
        #endregion
    }
}
