namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// The options for search image area.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class ImageAreaSearchOptions
    {
        #region Fields

        /// <summary>
        /// Gets or sets the rectangle.
        /// </summary>
        private Rectangle rectangle;
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            // Plain storage with no validation of the rectangle.
            get
            {
                return this.rectangle;
            }

            set
            {
                this.rectangle = value;
            }
        }
        
        #endregion
    }
}
